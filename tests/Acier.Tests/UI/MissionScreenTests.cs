using System.Linq;
using Assets.Scripts.UI;
using Assets.Scripts.UI.MissionDetailsScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The mission screen on the Animus globe (the host's globe scene), opened with the other screens a test needs.</summary>
	public abstract class MissionScreenBase : UITestBase
	{
		protected readonly UIMissionManager m_manager;

		protected MissionScreenBase()
		{
			AnimusGlobe();
			UIScreen screen = Screen<UIScreen>(new GameObject("UIMissionsScreen"), EScreenID.Mission);
			m_manager = Child<UIMissionManager>(screen.gameObject, "Missions", 4);
			// The details' labels that show or hide with their row sit in a row of their own.
			var details = Get<MissionDetailsData>(m_manager, "m_missionDetailsData");
			foreach (string label in new[] { "m_LongDescription", "m_missionXPReward", "m_challengeXPReward" })
				Get<UILabel>(details, label).transform.parent = Child<Transform>(details.gameObject, label + "Row");
			GameObject pin = EngineHost.Prefab("EarthPin");
			Wire(pin.AddComponent<EarthPinBase>());
			Set(Get<Component>(m_manager, "m_earthPinManager"), "m_earthPinPrefab", pin);
			List<UIMissionItemCampaigns>("m_missionListCampaigns");
			List<UIMissionItemCampaign>("m_missionListCampaignMissions");
			List<UIMissionItemContract>("m_missionListContractMissions");
			EventDelegate.Add(screen.onInit, m_manager.ScreenInit);
			UISceneData data = OpenUI(new[] { screen }.Concat(OtherScreens()).ToArray());
			// The rank display over the screen, its heroic rank drop-down a panel of its own.
			var display = new GameObject("RankDisplay");
			display.transform.parent = data.AssassinContainer.transform;
			display.SetActive(false);
			var rank = display.AddComponent<Assets.Scripts.UI.Behaviours.UIAssassinRankDisplay>();
			var dropDown = new GameObject("RankDropDown");
			dropDown.transform.parent = display.transform;
			dropDown.SetActive(false);
			dropDown.AddComponent<UIPanel>();
			GameObject item = EngineHost.Prefab("RankItem");
			item.AddComponent<UIWidget>();
			Wire(item.AddComponent<Assets.Scripts.UI.Behaviours.UIDropDownItem>());
			var rankDropDown = dropDown.AddComponent<Assets.Scripts.UI.Behaviours.UIDropDown>();
			Set(rankDropDown, "m_listItem", item);
			Set(rank, "m_rankDropDown", Wire(rankDropDown));
			Wire(rank);
			dropDown.SetActive(true);
			display.SetActive(true);
			Set(data.AssassinContainer, "m_display", rank);
			Set(data, "m_backButton", Child<GenericBackButton>(data.gameObject, "BackButton"));
			Set(data, "m_loadAnimationManager", Assets.Scripts.UI.Loading.LoadAnimationManager.CreateNewInstance(data.transform)); // the pins' images load with it
		}

		/// <summary>A list's scroll view and its row prefab.</summary>
		private void List<TRow>(string _field) where TRow : UIMissionItemBase
		{
			var list = Get<UIMissionListBase>(m_manager, _field);
			var row = EngineHost.Prefab("Row");
			row.AddComponent<UIWidget>();
			var content = ScrollList(list, Wire(row.AddComponent<TRow>(), 1).gameObject);
			content.gameObject.AddComponent<Assets.Scripts.UI.Utils.UIFocusChildInScrollView>();
			Set(list, "m_wrapperContainer", content);
			Set(list, "m_itemAnchorTarget", Child<UIWidget>(list.gameObject, "AnchorTarget", 0));
		}

		/// <summary>The screens opened beside the mission screen.</summary>
		protected virtual UIScreen[] OtherScreens() => new UIScreen[0];

		protected static MissionSelectionManager Selection { get { return StateManager.Instance.MissionSelectionManager; } }

		/// <summary>A tap on one of the list's action buttons (the primary unless named), as its click handler passes it on.</summary>
		protected void TapAction(string _list, UIMissionActionButtonBar.EButtonType _type = UIMissionActionButtonBar.EButtonType.Primary)
		{
			Tap(Get<UIMissionActionButtonBar>(Get<UIMissionSubMenuBase>(m_manager, _list), "m_actionButtonBar").GetButtonByType(_type));
		}

	}

	/// <summary>The campaign list, a campaign's missions, a mission's details.</summary>
	public class MissionScreenTests : MissionScreenBase
	{
		[Fact]
		public void TheCampaignListLeadsToTheChosenCampaignsMissionsAndTheirDetails()
		{
			Selection.SubMenuType = MissionSelectionManager.EMissionMenu.Campaigns;
			UIScreenManager.Instance.ChangeScreen(EScreenID.Mission);
			var campaigns = Get<UIMissionListCampaigns>(m_manager, "m_missionListCampaigns");
			Pump(() => campaigns.CurrentSelected != null);
			Assert.Equal(1, Get<Assets.Scripts.UI.Interaction.UIExtendedWrapContent>(campaigns, "m_wrapperContainer").ItemCount);

			TapAction("m_missionListCampaigns");
			Assert.Equal(MissionSelectionManager.EMissionMenu.CampaignMissions, Selection.SubMenuType);
			Assert.Equal("campaign_01", Selection.CampaignId);
			var missions = Get<UIMissionListCampaignMissions>(m_manager, "m_missionListCampaignMissions");
			Pump(() => missions.CurrentSelected != null);
			Assert.Equal(2, Get<Assets.Scripts.UI.Interaction.UIExtendedWrapContent>(missions, "m_wrapperContainer").ItemCount);

			TapAction("m_missionListCampaignMissions");
			Assert.Equal(MissionSelectionManager.EMissionMenu.CampaignDetails, Selection.SubMenuType);
			Assert.Equal(missions.CurrentSelectedId, Selection.MissionId);
		}

		[Fact]
		public void AMissionThePlayerHasNotUnlockedOpensNoDetails()
		{
			// mission_0001 asks for the finished intro, which this new player lacks.
			Selection.CampaignId = "campaign_01";
			Selection.SubMenuType = MissionSelectionManager.EMissionMenu.CampaignMissions;
			UIScreenManager.Instance.ChangeScreen(EScreenID.Mission);
			var missions = Get<UIMissionListCampaignMissions>(m_manager, "m_missionListCampaignMissions");
			Pump(() => missions.CurrentSelected != null);
			Assert.Equal("tutorial_0001", missions.CurrentSelectedId); // the list opens on the unlocked mission

			TapRowAndAction(missions, "mission_0001");

			Assert.Equal(MissionSelectionManager.EMissionMenu.CampaignMissions, Selection.SubMenuType);
			Assert.Null(Selection.CampaignMission);
		}

		/// <summary>The user taps the mission's row in the campaign's list, then the list's primary button.</summary>
		private void TapRowAndAction(UIMissionListCampaignMissions _missions, string _mission)
		{
			foreach (Transform row in Get<Assets.Scripts.UI.Interaction.UIExtendedWrapContent>(_missions, "m_wrapperContainer").Children)
				if (row.GetComponent<UIMissionItemBase>().ItemId == _mission)
					row.GetComponent<UIMissionItemBase>().OnItemClickedCallback(row.GetComponent<UIMissionItemBase>());
			TapAction("m_missionListCampaignMissions");
		}

		/// <summary>A player who finished the intro opens the campaign's list and taps the intro's row, then the primary button.</summary>
		private UIMissionListCampaignMissions OpenIntroDetails()
		{
			Call(_cb => Profiles.SetTutorialFinished(global::AcierProtocol.ETutorialCategory.TutCatIntroMission, _cb));
			Selection.CampaignId = "campaign_01";
			Selection.SubMenuType = MissionSelectionManager.EMissionMenu.CampaignMissions;
			UIScreenManager.Instance.ChangeScreen(EScreenID.Mission);
			var missions = Get<UIMissionListCampaignMissions>(m_manager, "m_missionListCampaignMissions");
			Pump(() => missions.CurrentSelected != null);
			TapRowAndAction(missions, "tutorial_0001");
			return missions;
		}

		/// <summary>
		/// A player who finished the intro taps the intro's row in the campaign's list, then the primary button: its details show the
		/// server's goals (the mission file's objective active from the start) and its reward (the statics' 100 XP). The scene's back button
		/// shows the campaign's list again, whose row and button open mission_0001's details: its reward with its challenge's part (the
		/// statics' 150 and 50 XP).
		/// </summary>
		[Fact]
		public void AMissionsDetailsOpenedByTapsShowItsObjectiveAndRewardFromTheServerAndBackShowsTheListAgain()
		{
			var missions = OpenIntroDetails();
			Assert.Equal(MissionSelectionManager.EMissionMenu.CampaignDetails, Selection.SubMenuType);
			var details = Get<MissionDetailsData>(m_manager, "m_missionDetailsData");
			UILabel xp = Get<UILabel>(details, "m_missionXPReward");
			Pump(() => xp.text == "100");
			Assert.Equal("Kill the guard", Get<UILabel>(details, "m_MainGoal").text);
			PumpFrames(15); // the user reads them (the details ask the server at most once in 0.3 s)

			UIScreenManager.Instance.SceneData.BackButton.gameObject.SendMessage("OnClick");
			Assert.True(missions.gameObject.activeSelf);
			Assert.False(details.gameObject.activeSelf);
			TapRowAndAction(missions, "mission_0001");
			Pump(() => xp.text == "150");
			UILabel challengeXp = Get<UILabel>(details, "m_challengeXPReward");
			Assert.Equal("50", challengeXp.text);
			Assert.True(challengeXp.transform.parent.gameObject.activeSelf);
			Assert.False(details.HasCompletedMissionChallenge); // its reward's entitlement not yet paid
		}

		/// <summary>Back and another mission's details at once, within 0.3 s of the first request: the details still ask the server and show its reward.</summary>
		[Fact]
		public void AnotherMissionsDetailsOpenedRightAfterTheFirstStillAskTheServer()
		{
			var missions = OpenIntroDetails();

			UIScreenManager.Instance.SceneData.BackButton.gameObject.SendMessage("OnClick");
			TapRowAndAction(missions, "mission_0001");
			UILabel xp = Get<UILabel>(Get<MissionDetailsData>(m_manager, "m_missionDetailsData"), "m_missionXPReward");
			Pump(() => xp.text == "150");
		}
	}
}
