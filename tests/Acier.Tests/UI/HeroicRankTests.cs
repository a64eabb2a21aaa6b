using Assets.Scripts.UI;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The globe's heroic rank drop-down (MissionScreenBase's rank display) and the heroic rank bought on the shop screen.</summary>
	public class HeroicRankTests : MissionScreenBase
	{
		private UIShopDetails m_shop;
		private UIShopItemDetails m_card;

		/// <summary>
		/// The shop screen's details as its scene has them: the scrollers (AdTests'), the item scroller with its rank-unlock overlay,
		/// and the heroic rank card the item scroller shows, whose buy button the card's prefab wires to its buy.
		/// </summary>
		protected override UIScreen[] OtherScreens()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("UIShopScreen"), EScreenID.ShopScreen);
			GameObject shop = new GameObject("Shop"); // shown: the screen's content, not its (inactive) screen object
			shop.SetActive(false);
			m_shop = shop.AddComponent<UIShopDetails>();
			UIShopScrollers scrollers = AdTests.Scrollers(shop);
			UIShopItemScroller items = Child<UIShopItemScroller>(shop, "Items", 0);
			GameObject overlay = new GameObject("HeroicRankUnlock"); // hidden until a rank is bought
			overlay.SetActive(false);
			overlay.transform.parent = items.transform;
			Set(items, "m_heroicRankUnlockOverlay", Wire(overlay.AddComponent<UIHeroicRankUnlock>()));
			Set(items, "m_parent", scrollers);
			Set(items, "m_scrollArea", Child<UIWidget>(items.gameObject, "ScrollArea", 0));
			GameObject row = EngineHost.Prefab("ShopRow");
			row.AddComponent<UIWidget>();
			Set(items, "m_itemWrapContainer", ScrollList(items, row));
			Wire(items);
			Set(scrollers, "m_itemScroller", items);
			Set(scrollers, "m_shopDetails", m_shop);
			Wire(scrollers);
			Set(m_shop, "m_shopScrollers", scrollers);
			Wire(m_shop);
			GameObject card = new GameObject("HeroicRankCard");
			card.SetActive(false);
			card.transform.parent = shop.transform;
			m_card = card.AddComponent<UIShopItemDetails>();
			Set(m_card, "m_pressedTween", Child<BBTweenAlpha>(card, "PressedTween", 0));
			Set(m_card, "m_toggleItemInfoTween", Child<BBTweenAlpha>(card, "ToggleTween", 0));
			Wire(m_card, 2);
			m_card.ShopItemsScrollParent = items;
			shop.SetActive(true);
			EventDelegate.Add(screen.onInit, m_shop.ScreenInit);
			return new[] { screen };
		}

		/// <summary>The user's tap on the rank drop-down's item of that heroic rank (a disabled item's button takes no tap).</summary>
		private void PickRank(int _rank)
		{
			var dropDown = Get<Assets.Scripts.UI.Behaviours.UIDropDown>(UIScreenManager.Instance.SceneData.AssassinContainer.Display, "m_rankDropDown");
			var items = Get<System.Collections.Generic.List<Assets.Scripts.UI.Behaviours.UIDropDownItem>>(dropDown, "m_items");
			Pump(() => items.Count > _rank);
			Get<UIExtendedButton>(items[_rank], "m_button").gameObject.SendMessage("OnClick");
		}

		/// <summary>A new player's rank drop-down: the granted rank 0 shows no disabled shade, rank 1 (its entitlement not bought) does.</summary>
		[Fact]
		public void OnlyTheRanksNotYetGrantedAreShadedInTheRankDropDown()
		{
			var dropDown = Get<Assets.Scripts.UI.Behaviours.UIDropDown>(UIScreenManager.Instance.SceneData.AssassinContainer.Display, "m_rankDropDown");
			var items = Get<System.Collections.Generic.List<Assets.Scripts.UI.Behaviours.UIDropDownItem>>(dropDown, "m_items");
			Pump(() => items.Count > 1);
			Assert.False(Get<UISprite>(items[0], "m_disabledShadow").gameObject.activeSelf);
			Assert.True(Get<UISprite>(items[1], "m_disabledShadow").gameObject.activeSelf);
		}

		/// <summary>
		/// The shop shows the heroic rank bundle's card (as its item scroller fills it); the user taps it (it turns to its info side), then
		/// its buy button; the server pays the rank's entitlement.
		/// </summary>
		private void BuyRank(string _bundle, int _rank)
		{
			m_card.gameObject.SetActive(true);
			m_card.UpdateData(m_shop.CategoryRootNode.GetShopItemById(_bundle));
			PumpFrames(2);
			m_card.gameObject.SendMessage("OnPress", true);
			m_card.gameObject.SendMessage("OnPress", false);
			UIButton buy = m_card.BuyButton.GetComponent<Assets.Scripts.UI.Utils.UIButtonProxy>().Button;
			EventDelegate.Add(buy.onClick, m_card.OnTapBuyItem);
			Pump(() => buy.gameObject.activeInHierarchy); // the card's turn
			buy.gameObject.SendMessage("OnClick");
			Pump(() => EntitlementExtensions.IsHeroicRankGranted(_rank));
			PumpFrames(2);
		}

		/// <summary>
		/// The globe's rank drop-down: the new player's rank 0 (the statics' default entitlement) is picked, rank 1 (its entitlement
		/// not yet bought) refuses the tap; bought on the shop's heroic card (the statics' Shopcat_Heroic bundle, its entitlement paid
		/// by the server), rank 1 is picked, then rank 2 once bought the same way. Each rank bought raises the profile's highest rank.
		/// </summary>
		[Fact]
		public void TheRankDropDownPicksAGrantedRankAndRanksOneAndTwoOnceBought()
		{
			Selection.SubMenuType = MissionSelectionManager.EMissionMenu.ContractMissions; // the rank the contract list reads
			PickRank(1);
			Assert.Equal(0, Selection.HeroicMissionRank);

			BuyRank(Assets.Scripts.UI.State.StateManager.Instance.TemplateManager.Globals.tutorialShopHeroicRank1GuidStr, 1);
			Assert.Equal(1, Profiles.Profile.maxRankIdx);
			PickRank(1);
			Assert.Equal(1, Selection.HeroicMissionRank);
			PickRank(0);
			Assert.Equal(0, Selection.HeroicMissionRank);
			PickRank(2);
			Assert.Equal(0, Selection.HeroicMissionRank);

			BuyRank("shop_heroic_rank_02", 2);
			Assert.Equal(2, Profiles.Profile.maxRankIdx);
			PickRank(2);
			Assert.Equal(2, Selection.HeroicMissionRank);
		}
	}
}
