using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AcierProtocol;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Ingame.Behaviours.MissionResult;
using UnityEngine;
using Xunit;
using MissionState = global::Mission.EMissionState;
using Header = Assets.Scripts.UI.Behaviours.Buttons.UIButtonHeader.EHeaderType;

namespace Acier.Tests.Mission
{
	[Collection("Engine")]
	public class MissionScreenTests : TutorialMission
	{
		/// <summary>A player who has finished the intro plays a campaign mission (the tutorial unless named): picked as the mission screen picks it.</summary>
		internal static void FinishIntroAndPick(string _mission = "tutorial_0001")
		{
			bool finished = false;
			UiMain.Instance.TutorialManager.FinishCategory(ETutorialCategory.TutCatIntroMission, _ar => finished = true);
			Assert.True(Run(() => finished));
			CampaignCatalog.Campaign campaign = StateManager.Instance.TemplateManager.CampaignCatalog.GetCampaignByMissionId(_mission);
			StateManager.Instance.MissionSelectionManager.CampaignMission = campaign.missions.SelectMany(m => m.missions).Single(m => m.baseName == _mission);
		}

		/// <summary>
		/// After the intro, the campaign's next mission (Missions/mission_0001.json: a guard, a chest 3 m ahead of the player, a crowd) started
		/// as the mission screen starts it (OpenMission, then the load) and the user's tap on the loading screen.
		/// </summary>
		internal static Assets.Scripts.Mission.MissionPhase PlayCampaignMission()
		{
			Start();
			FinishIntroAndPick("mission_0001");
			Assets.Scripts.UI.Helpers.UIMissionHelper.StartCurrentSelectedMission();
			Assert.True(Run(() => UILoadingScreen.Instance.State == UILoadingScreen.EState.WaitForTap));
			typeof(UILoadingScreen).GetMethod("OnTapScreen", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(UILoadingScreen.Instance, null);
			return MissionManager.Instance.Phase;
		}

		/// <summary>
		/// The campaign mission played, then won: its chest looted first (unless the challenge is left), as the chest's icon asks the player's
		/// interaction (the optional loot objective, the mission's challenge, fulfilled, the mission goes on), then its guard killed. Returns
		/// the result screen the mission's end shows.
		/// </summary>
		static Component WinCampaignMission(bool _lootTheChest = true)
		{
			var phase = PlayCampaignMission();
			if (_lootTheChest)
			{
				var chest = (InteractableMissionObject)phase.Root.GetComponentsInChildren<MissionSpawnObject>().Single().GameEntity;
				Assert.True(PlayerHelper.AssassinInteraction.EnterObjectInteraction(chest.Id, null));
				ObjectiveLoot loot = phase.MissionObjectives.OfType<ObjectiveLoot>().Single();
				Assert.True(Run(() => loot.Result == global::Mission.EObjectiveResult.Fulfilled));
				EngineHost.RunFrames(30);
				Assert.Equal(MissionState.InProgress, MissionManager.Instance.MissionState);
			}
			Entity<EnemyCharacter>(phase, "Guard").KillCharacter(EKillType.AssassinationStealth);
			Assert.True(Run(() => UiMain.Instance.MissionEnded));
			Component result = UiMain.Instance.GetSubSystemByType<UIMissionResult>().Details;
			Assert.True(Run(() => result.gameObject.activeInHierarchy));
			return result;
		}

		/// <summary>The server's ticket for the picked tutorial (the intro finished), asked as the mission screen asks it, before the mission starts (opening mutes the mission until its go).</summary>
		internal static void OpenTutorial()
		{
			Assert.True(Run(() => MissionManager.IsAvailable && MissionManager.Instance.MissionState == MissionState.WaitingForGo));
			FinishIntroAndPick();
			var selection = StateManager.Instance.MissionSelectionManager;
			var profile = StateManager.Instance.ProfileManager;
			bool opened = false;
			profile.OpenMission(selection.MissionId, profile.CurrentAssassinId, profile.LastSelectedHirelingId, selection.CurrentSelectedMissionCampaignId, selection.HeroicMissionRank, false, _ar => opened = true);
			Assert.True(Run(() => opened && profile.MissionTicket != null));
		}

		static T Field<T>(object _o, string _name) => (T)_o.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_o);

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

		/// <summary>Pause opens the options menu over the paused mission; its restart, confirmed, asks the server for the mission again, the new ticket lands in the profile manager and the mission is loaded again, waiting for its go.</summary>
		[Fact]
		public void PauseOpensTheOptionsMenuAndItsRestartReopensTheMission()
		{
			Start();
			FinishIntroAndPick();
			MissionManager played = MissionManager.Instance;
			PauseAndTap("m_restartMission");
			Assert.Equal(SolraDor.Utils.Timer.EPauseState.e_Options, SolraDor.Utils.Singleton<SolraDor.Utils.Timer>.Instance.PauseState);
			Tap(0);	// its OK
			Assert.True(Run(() => StateManager.Instance.ProfileManager.MissionTicket != null));
			Assert.True(StateManager.Instance.ProfileManager.MissionTicket.Valid);
			Assert.Equal("tutorial_0001", StateManager.Instance.ProfileManager.MissionToken.missionId);
			// The quick restart (UILoadingScreen.RetryMission) shuts the played mission down and loads the same one again.
			Assert.True(Run(() => MissionManager.Instance != played && MissionManager.Instance.MissionState == MissionState.WaitingForGo));
			Assert.Equal("TutorialScene_01", Application.loadedLevelName);
		}

		/// <summary>The menu's back to the Animus, confirmed, tells the server the mission is left (RemoveHirelingAndMission) and the game turns to loading the Animus.</summary>
		[Fact]
		public void AbortingFromThePauseMenuReturnsToTheAnimus()
		{
			Start();
			FinishIntroAndPick();
			PauseAndTap("m_backToAnimus");
			Tap(0);	// its OK
			Assert.True(Run(() => Main.Instance.SceneLoader.InAnimus));
		}

		/// <summary>The restart popup closed with its close button: no request, the mission goes on.</summary>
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

		/// <summary>The tutorial won (its target killed, the tower reached) sends EndMission with the server's ticket; the reward comes back and the tutorial's result screen shows.</summary>
		[Fact]
		public void WinningTheTutorialEndsTheMissionAndShowsItsResult()
		{
			OpenTutorial();
			long coins = Wallet(EResourceType.SoftCurrency);
			WalkToTheTower(Start());
			Assert.True(Run(() => MissionManager.Instance.MissionState == MissionState.Success));
			Assert.True(Run(() => UiMain.Instance.MissionEnded));
			// MissionEnded is set only on the server's reply to EndMission; then the tutorial's own result screen shows.
			Component result = UiMain.Instance.GetSubSystemByType<UIMissionResult>().Details;
			Assert.Equal("UITutorialResultBehaviour", result.GetType().Name);
			Assert.True(Run(() => result.gameObject.activeInHierarchy));
			// The statics' completion reward of the tutorial (50 soft currency) is in the profile.
			Assert.Equal(coins + 50, Wallet(EResourceType.SoftCurrency));
		}

		/// <summary>
		/// A campaign mission won sends EndMission with the challenges the game judged met; its full result screen shows the server's
		/// reply: the XP of the statics' completion reward (150) and its soft currency (120) in the first main reward slot, and the
		/// challenge's XP (the statics' 50) only when its challenge (the chest looted) is met. The profile is paid as much (the challenge's
		/// 50 XP and 30 soft currency only then).
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void WinningACampaignMissionShowsTheServersRewardOnTheResultScreen(bool _challengeMet)
		{
			Component result = WinCampaignMission(_challengeMet);
			Assert.Equal(MissionState.Success, MissionManager.Instance.MissionState);
			Assert.IsType<UIMissionResultBehaviour>(result);
			Assert.Equal("+150", Field<UIExtendedLabel>(result, "m_xpFromMainGoalReceived").text);
			UIMissionRewardItemBehaviour slot = Field<UIMissionRewardItemBehaviour[]>(result, "m_mainRewardItems")[0];
			Assert.True(slot.gameObject.activeSelf);
			Assert.Equal(EResourceType.SoftCurrency, slot.Resource.type);
			Assert.Equal(120, slot.Resource.amount);
			UIExtendedLabel challengeXp = Field<UIExtendedLabel>(result, "m_xpFromChallengesReceived");
			Assert.Equal(_challengeMet, challengeXp.transform.parent.gameObject.activeSelf);
			Assert.Equal(_challengeMet ? "+50" : "", challengeXp.text);
			Assert.Equal(_challengeMet ? 200 : 150, StateManager.Instance.ProfileManager.CurrentAssassin.xp);
			Assert.Equal(StateManager.Instance.TemplateManager.Globals.initialSoftCurrency + (_challengeMet ? 150 : 120), Wallet(EResourceType.SoftCurrency));
			// The challenge reward's entitlement, from which the list and the details read the challenge done.
			Assert.Equal(_challengeMet, StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlements(new[] { "c4d2e8a1-0051-4f6b-9a3c-1e5d00000051" }));
		}

		/// <summary>
		/// A new player, the intro finished, wins the story mission: the server pays its normal reward's loot templates (the statics'
		/// storyMissionRewardMapping), and the tabs and features the screens check are granted; the mission counts as completed.
		/// </summary>
		[Fact]
		public void WinningTheStoryMissionGrantsTheTabsAndFeatures()
		{
			var tabs = new[] { Header.Shop, Header.Assassin, Header.Codex, Header.MissionsContracts, Header.Social };
			string[] features = { StaticEntitlementIds.HirelingEntitlementGUID, StaticEntitlementIds.DailyQuestsEntitlementGUID, StaticEntitlementIds.FeatureAvailableWeeklyEventsGUID, StaticEntitlementIds.EquipSlotModuleEntitlementGUID };
			WinCampaignMission();
			Assert.True(Run(() => tabs.All(Assets.Scripts.UI.Utils.UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked)));
			Assert.True(StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlements(features));
			Assert.True(StateManager.Instance.TemplateManager.CampaignCatalog.GetMissionById("mission_0001").HasCompletedMission());
		}

		/// <summary>The result screen's retry asks the server for the mission again (OpenMission, retry); the new ticket comes, the screen hides and the mission loads again, waiting for its go.</summary>
		[Fact]
		public void TheResultScreensRetryReopensTheMission()
		{
			Component result = WinCampaignMission();
			MissionManager played = MissionManager.Instance;
			string ticket = StateManager.Instance.ProfileManager.MissionTicket.Value;
			UIExtendedButton retry = Field<UIExtendedButton>(result, "m_retryButton");
			Assert.True(retry.isEnabled);
			EventDelegate.Execute(retry.onClick);
			Assert.True(Run(() => MissionManager.Instance != played && MissionManager.Instance.MissionState == MissionState.WaitingForGo));
			Assert.NotEqual(ticket, StateManager.Instance.ProfileManager.MissionTicket.Value);
			Assert.Equal("mission_0001", StateManager.Instance.ProfileManager.MissionToken.missionId);
			Assert.False(result.gameObject.activeInHierarchy);
			Assert.Equal("MonteRiggioni_DayTime", Application.loadedLevelName);
		}
	}
}
