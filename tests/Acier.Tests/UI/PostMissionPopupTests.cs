using System.Linq;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Behaviours.Buttons.Headers;
using Assets.Scripts.UI.Progression;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>J36: back from a mission, the flow handler's popup queue: the app rating popup, then the rest of the queue up to the mission animation.</summary>
	public class PostMissionPopupTests : UITestBase
	{
		public PostMissionPopupTests()
		{
			UISceneData sceneData = OpenUI();
			// The bars' tab buttons (one here, the shop's, unlocked), each with its unlock evaluator, and the full-screen blocker.
			UIMenubars bars = sceneData.UIMenuBars;
			UIButtonHeaderManager headers = Child<UIButtonHeaderManager>(bars.gameObject, "Headers", 0);
			GameObject tab = new GameObject("ShopTab");
			tab.SetActive(false);
			tab.transform.parent = headers.transform;
			UIButtonHeaderButton button = Wire(tab.AddComponent<UIButtonHeaderButton>());
			Set(button, "m_eHeaderType", UIButtonHeader.EHeaderType.Shop);
			Set(tab.AddComponent<UIButtonHeaderEvaluator>(), "m_buttonHeader", button);
			tab.SetActive(true);
			Set(headers, "m_bottomBarButtons", new UIButtonHeader[] { button });
			Set(bars, "m_buttonHeaderManager", headers);
			Set(sceneData, "m_fullScreenBlocker", new GameObject("FullScreenBlocker"));
			EngineHost.RunFrames(2);
		}

		/// <summary>Gives the player an entitlement on the server; the next reply brings it.</summary>
		private void Grant(string _entitlement)
		{
			UserProfile mine = Me.Profile;
			mine.entitlementInventory.entries = mine.entitlementInventory.entries.Append(new EntitlementInventory.Entry { gameIdGuid = _entitlement }).ToArray();
			Call(_cb => Profiles.SetTutorialFinished(ETutorialCategory.TutCatIntroMission, _cb));
		}

		[Fact]
		public void TheRatingPopupAsksThenTheQueueGoesOnToTheMissionAnimation()
		{
			Grant(StaticEntitlementIds.AppRatingEntitlementGUID);
			Set(Main.Instance.BuildDefinition, "ChangeList", "1"); // the build's change list, which a dismissal is kept against

			UiMain.Instance.FlowHandler.OnEnterAnimusAfterMission();
			Pump(() => UIScreenManager.Instance.IsPopupOpen());
			Assert.Equal("Rate us", Get<UILabel>(UIScreenManager.Instance.GetScreen(EScreenID.UIPopUp), "Header").text);
			Assert.False(UIFlowHandler.CanStartMissionProgressionAnimation);

			TapPopupButton(1); // remind me later
			Pump(() => UIFlowHandler.CanStartMissionProgressionAnimation);

			Assert.False(UIScreenManager.Instance.IsPopupOpen());
			Assert.True(UiMain.Instance.FlowHandler.HasCompleted());
		}

		[Fact]
		public void APlayerWithoutTheRatingEntitlementIsNotAsked()
		{
			UiMain.Instance.FlowHandler.OnEnterAnimusAfterMission();
			Pump(() => UIFlowHandler.CanStartMissionProgressionAnimation);

			Assert.False(UIScreenManager.Instance.IsPopupOpen());
		}
	}
}
