using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.NewsFeedScreen;
using Assets.Scripts.UI.State;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The start's news feed screen shows the server's timeline, newest first.</summary>
	public class NewsFeedTests : UITestBase
	{
		private readonly List<UIExtendedLabel> m_texts;

		public NewsFeedTests()
		{
			// As Main's boot does it: the timeline fetched with the discovery's store, then processed.
			var feeds = StateManager.Instance.NewsFeedManager;
			feeds.FetchNewDataFromServer(Store);
			Pump(() => feeds.HasFinishedLoading());
			feeds.ProcessFetchedData();

			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.NewsFeedScreen);
			screen.gameObject.SetActive(false);
			// The row the list copies for each entry.
			GameObject row = new GameObject("NewsFeedItem");
			Wire(row.AddComponent<UINewsFeedItemDetails>(), 1);
			UINewsFeedDetails details = new GameObject("NewsFeed").AddComponent<UINewsFeedDetails>();
			details.transform.parent = screen.transform;
			// The feed's and the banners' areas, and the banners' templates, are widgets.
			foreach (string area in new[] { "m_shopBannerArea", "m_newsFeedArea" })
				Set(details, area, Child<UIWidget>(details.gameObject, area, 0));
			GameObject bannersObject = new GameObject("Banners");
			bannersObject.transform.parent = details.transform;
			bannersObject.SetActive(false); // wakes with its templates in place, as in the scene
			UINewsFeedShopBanners banners = bannersObject.AddComponent<UINewsFeedShopBanners>();
			foreach (string template in new[] { "m_shopBanner1X1Templet", "m_shopBanner1X2Templet", "m_eventBanner1X1Templet", "m_eventBanner1X2Templet" })
				Set(banners, template, Child<UIWidget>(banners.gameObject, template, 0).gameObject);
			Set(details, "m_newsFeedBanners", Wire(banners));
			bannersObject.SetActive(true);
			Wire(details, 1);
			Set(details, "m_newsFeedItemTemplet", row);
			EventDelegate.Add(screen.onInit, details.ScreenInit);
			OpenUI(screen);
			UIScreenManager.Instance.ChangeScreen(EScreenID.NewsFeedScreen);
			var items = Get<List<UINewsFeedItemDetails>>(details, "m_newsFeedItems");
			Pump(() => screen.IsActivated && items.Count == 2);
			m_texts = items.Select(_i => Get<UIExtendedLabel>(_i, "m_feedText")).ToList();
		}

		[Fact]
		public void TheTimelineIsShownNewestFirstWithItsLinks()
		{
			Assert.StartsWith("Server maintenance tonight, see [08A1EF][url=https://status.example/maintenance]status.example/maintenance[/url][-]", m_texts[0].text);
			Assert.EndsWith("[url=https://twitter.com/hashtag/news]#news[/url][-]", m_texts[0].text);
		}

		[Fact]
		public void ALinkTheTimelineGivesNoEntityForStaysPlainText()
		{
			Assert.Equal("A new contract is out: https://t.co/xyz", m_texts[1].text);
		}
	}
}
