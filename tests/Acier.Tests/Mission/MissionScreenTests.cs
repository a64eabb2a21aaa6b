using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AcierProtocol;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;
using MissionState = global::Mission.EMissionState;

namespace Acier.Tests.Mission
{
	[Collection("Engine")]
	public class MissionScreenTests : TutorialMission
	{
		/// <summary>A player who has finished the intro plays the tutorial as a campaign mission: picked as the mission screen picks it.</summary>
		internal static void FinishIntroAndPick()
		{
			bool finished = false;
			UiMain.Instance.TutorialManager.FinishCategory(ETutorialCategory.TutCatIntroMission, _ar => finished = true);
			Assert.True(Run(() => finished));
			CampaignCatalog.Campaign campaign = StateManager.Instance.TemplateManager.CampaignCatalog.GetCampaignByMissionId("tutorial_0001");
			StateManager.Instance.MissionSelectionManager.CampaignMission = campaign.missions.SelectMany(m => m.missions).Single(m => m.baseName == "tutorial_0001");
		}

		/// <summary>The pause button opens the options menu; its tabs shown, a tap on one of its buttons (restart or back to the Animus).</summary>
		static void PauseAndTap(string _button)
		{
			Assert.True(Run(() => !UIDownloadScreen.IsLoadedAndFullyVisible));
			UiMain.Instance.GetSubSystemByType<UIPause>().OnTapPause();
			UIScreen options = UIScreenManager.Instance.GetScreen(EScreenID.OptionsMenu);
			
			Assert.True(options.Active);
			var navigation = options.GetComponentInChildren<OptionsMenuNavigation>();
			var tab = new GameObject("Tab").AddComponent<GenericOptionsTab>();
			tab.m_tabTrigger = new GameObject("Trigger").AddComponent<UIEventTrigger>();
			navigation.GetActivated(new List<GenericOptionsTab> { tab }, null);
			EventDelegate.Execute(((UIButton)typeof(OptionsMenuNavigation).GetField(_button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(navigation)).onClick);
		}

		static long SoftCurrency() => StateManager.Instance.ProfileManager.Profile.resources.resources.Where(r => r.type == EResourceType.SoftCurrency).Sum(r => r.amount);

		/// <summary>The user taps the popup's first button in its button bar (its OK; the close button stands beside the bar).</summary>
		static void TapOk()
		{
			UIScreen popup = UIScreenManager.Instance.CurrentModalScreen;
			EventDelegate.Execute(popup.GetComponentsInChildren<UIExtendedButton>().First(b => b.transform.parent.name == "ButtonBar").onClick);
		}

		/// <summary>J12: pause opens the options menu over the paused mission; its restart, confirmed, asks the server for the mission again and the new ticket lands in the profile manager.</summary>
		[Fact]
		public void PauseOpensTheOptionsMenuAndItsRestartReopensTheMission()
		{
			Start();
			FinishIntroAndPick();
			PauseAndTap("m_restartMission");
			Assert.Equal(SolraDor.Utils.Timer.EPauseState.e_Options, SolraDor.Utils.Singleton<SolraDor.Utils.Timer>.Instance.PauseState);
			TapOk();
			Assert.True(Run(() => StateManager.Instance.ProfileManager.MissionTicket != null));
			Assert.True(StateManager.Instance.ProfileManager.MissionTicket.Valid);
			Assert.Equal("tutorial_0001", StateManager.Instance.ProfileManager.MissionToken.missionId);
		}

		/// <summary>J12: the menu's back to the Animus, confirmed, tells the server the mission is left (RemoveHirelingAndMission) and the game turns to loading the Animus.</summary>
		[Fact]
		public void AbortingFromThePauseMenuReturnsToTheAnimus()
		{
			Start();
			FinishIntroAndPick();
			PauseAndTap("m_backToAnimus");
			TapOk();
			Assert.True(Run(() => Main.Instance.SceneLoader.InAnimus));
		}

		/// <summary>J12: the restart popup closed with its close button: no request, the mission goes on.</summary>
		[Fact]
		public void ClosingTheRestartQuestionKeepsTheMission()
		{
			Start();
			FinishIntroAndPick();
			PauseAndTap("m_restartMission");
			EventDelegate.Execute(UIScreenManager.Instance.CurrentModalScreen.GetComponentsInChildren<UIExtendedButton>().First(b => b.transform.parent.name == "m_closeButton").onClick);
			EngineHost.RunFrames(30);
			Assert.Null(UIScreenManager.Instance.CurrentModalScreen);
			Assert.Null(StateManager.Instance.ProfileManager.MissionTicket);
			Assert.Equal(MissionState.InProgress, MissionManager.Instance.MissionState);
		}

		/// <summary>J11: the tutorial won (its target killed, the tower reached) sends EndMission with the server's ticket; the reward comes back and the tutorial's result screen shows.</summary>
		[Fact]
		public void WinningTheTutorialEndsTheMissionAndShowsItsResult()
		{
			// The server's ticket for the picked tutorial, asked as the mission screen asks it, before the mission starts (opening mutes the mission until its go).
			Assert.True(Run(() => MissionManager.IsAvailable && MissionManager.Instance.MissionState == MissionState.WaitingForGo));
			FinishIntroAndPick();
			var selection = StateManager.Instance.MissionSelectionManager;
			var profile = StateManager.Instance.ProfileManager;
			bool opened = false;
			long coins = SoftCurrency();
			profile.OpenMission(selection.MissionId, profile.CurrentAssassinId, profile.LastSelectedHirelingId, selection.CurrentSelectedMissionCampaignId, selection.HeroicMissionRank, false, _ar => opened = true);
			Assert.True(Run(() => opened && profile.MissionTicket != null));
			WalkToTheTower(Start());
			Assert.True(Run(() => MissionManager.Instance.MissionState == MissionState.Success));
			Assert.True(Run(() => UiMain.Instance.MissionEnded));
			// MissionEnded is set only on the server's reply to EndMission; then the tutorial's own result screen shows.
			Component result = UiMain.Instance.GetSubSystemByType<UIMissionResult>().Details;
			Assert.Equal("UITutorialResultBehaviour", result.GetType().Name);
			Assert.True(Run(() => result.gameObject.activeInHierarchy));
			// The statics' completion reward of the tutorial (50 soft currency) is in the profile.
			Assert.Equal(coins + 50, SoftCurrency());
		}
	}
}
