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
	/// <summary>Back from a mission, the flow handler's popup queue: the app rating popup, then the rest of the queue up to the mission animation.</summary>
	public class PostMissionPopupTests : UITestBase
	{
		public PostMissionPopupTests()
		{
			BottomBar(OpenUI());
			EngineHost.RunFrames(2);
		}

		/// <summary>Gives the player an entitlement on the server; the next reply brings it.</summary>
		private void Grant(string _entitlement)
		{
			Entitle(_entitlement);
			Call(_cb => Profiles.SetTutorialFinished(ETutorialCategory.TutCatIntroMission, _cb));
		}

		[Fact]
		public void TheRatingPopupAsksThenTheQueueGoesOnToTheMissionAnimation()
		{
			Grant(StaticEntitlementIds.AppRatingEntitlementGUID);
			Set(Main.Instance.BuildDefinition, "ChangeList", "1"); // the build's change list, which a dismissal is kept against

			UiMain.Instance.FlowHandler.OnEnterAnimusAfterMission();
			Pump(() => UIScreenManager.Instance.IsPopupOpen());
			Assert.Equal("Rate us", PopupHeader());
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
