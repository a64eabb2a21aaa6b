using System.Linq;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Notifications;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.CodexScreen;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The codex screen lists the era's entries the player's entitlements unlock, and an entry tapped shows its text and is read.</summary>
	public class CodexTests : UITestBase
	{
		private readonly CodexData m_codex;
		private readonly CodexNavigation m_navigation;

		public CodexTests()
		{
			// Main's boot: the local storage's indices and the codex manager, which unlocks an entry once the profile owns its entitlement.
			Singleton<LocalStorage>.Shutdown();
			LocalStorage.Instance.BuildIndices();
			StateManager.Instance.CodexManager.Initialize();
			// A mission gave the mentor's entry (its entitlement on the server); the next reply brings it.
			Entitle("c4d2e8a1-0031-4f6b-9a3c-1e5d00000031");
			Call(_cb => Profiles.SetTutorialFinished(ETutorialCategory.TutCatIntroMission, _cb));

			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.CodexScreen);
			screen.gameObject.SetActive(false);
			GameObject codex = new GameObject("Codex");
			codex.transform.parent = screen.transform;
			m_codex = codex.AddComponent<CodexData>();
			Set(m_codex, "RootContainer", Child<UITable>(codex, "Tabs", 0));
			// The three tab prefabs: a tab with its sub-tab table, labels, markers, tweens and collider.
			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			foreach (string prefab in new[] { "EraTabPrefab", "CategoryTabPrefab", "EntryTabPrefab" })
			{
				GenericTab tab = Wire(Child<GenericTab>(prefabs, prefab, 0));
				tab.gameObject.AddComponent<BoxCollider>();
				Set(m_codex, prefab, tab);
			}
			m_navigation = Wire(codex.AddComponent<CodexNavigation>(), 1);
			foreach (string view in new[] { "m_scrollViewTable", "m_scrollViewContent" })
				Get<UIScrollView>(m_navigation, view).gameObject.AddComponent<UIPanel>(); // a scroll view clips through its panel
			EventDelegate.Add(screen.onInit, m_codex.ScreenInit);
			UISceneData sceneData = OpenUI(screen);
			// The codex tab's badge on the bars, which follows the entries read.
			GameObject badge = new GameObject("CodexBadge");
			badge.SetActive(false);
			badge.transform.parent = sceneData.UIMenuBars.transform;
			Set(Wire(badge.AddComponent<UINewsDisplay>()), "m_type", ENewsType.Codex);
			badge.SetActive(true);
			EngineHost.RunFrames(1);
			UIScreenManager.Instance.ChangeScreen(EScreenID.CodexScreen);
			Pump(() => screen.IsActivated);
			EngineHost.RunFrames(1); // the tabs made before the new entry's unlock are gone at the frame's end
		}

		public override void Dispose()
		{
			base.Dispose();
			Singleton<LocalStorage>.Shutdown();
		}

		private GenericTab Tab(string _name)
		{
			return m_codex.GetComponentsInChildren<GenericTab>(true).Single(_t => _t.data.Name == _name);
		}

		[Fact]
		public void AnUnlockedEntryTappedShowsItsTextAndIsRead()
		{
			GenericTab mentor = Tab("codex_mentor");
			Assert.True(mentor.gameObject.activeSelf);
			Assert.Equal("The mentor", mentor.Header.text);
			Assert.Equal("2 / 3", Tab("codex_italy_characters").numberOfEntries.text);

			Tap(mentor.GetComponent<UIButton>());

			Assert.Equal("He taught the order's ways to a new generation.", Get<CodexLayout>(m_navigation, "m_plainText").text.text);
			Assert.True(LocalStorage.Instance.CodexEntryIsUnlocked(mentor.GameId, out bool read) && read);
		}

		[Fact]
		public void AnEntryWhoseEntitlementThePlayerLacksStaysHidden()
		{
			Assert.False(Tab("codex_rival").gameObject.activeSelf);
			Assert.False(LocalStorage.Instance.CodexEntryIsUnlocked(Tab("codex_rival").GameId));
		}
	}
}
