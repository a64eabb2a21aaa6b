using System.Linq;
using AcierProtocol;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Behaviours.Buttons.Headers;
using Assets.Scripts.UI.MVC.Controllers.DailyQuest;
using Assets.Scripts.UI.MVC.Controllers.Events;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.UIView.Events;
using Assets.Scripts.UI.Progression;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;
using Quest = AcierProtocol.ProgressionQuests.RankQuests.Quest;

namespace Acier.Tests.UI
{
	/// <summary>The rank quests the server makes from its quest generation mapping advance with won missions; the events screen shows them and claims a finished one. The server's weekly event shows on the weekly tab, its challenges finish by their counters.</summary>
	public class EventTests : UITestBase
	{
		private Quest[] Chain { get { return Profiles.Profile.progressionQuests.rankQuests.Single(_r => _r.rankIdx == 0).questChain; } }

		/// <summary>The events screen as its scene holds it: the two tab buttons with their headers, two quest rows.</summary>
		private UIEventItemController[] OpenEvents()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.EventProgressionScreen);
			GameObject go = new GameObject("Events");
			go.SetActive(false);
			go.transform.parent = screen.transform;
			UIEventScreenChild child = go.AddComponent<UIEventScreenChild>();
			UIEventItemController[] rows = { Row(go, "Quest0"), Row(go, "Quest1") };
			Set(child, "m_itemController", rows);
			Set(child, "m_dailyHeaderTabButtons", Tab<UIDailyQuestHeaderController, UIEventHeaderViewPresenter>(go, "Daily"));
			Set(child, "m_weaklyHeaderTabButtons", Tab<UIEventHeaderWeeklyController, UIEventHeaderWeeklyViewPresenter>(go, "Weekly"));
			Wire(child, 1);
			go.SetActive(true);
			EventDelegate.Add(screen.onInit, child.ScreenInit);
			OpenScreens(screen);
			UIScreenManager.Instance.ChangeScreen(EScreenID.EventProgressionScreen);
			Pump(() => rows[0].IsInitialized);
			return rows;
		}

		/// <summary>A view of the scene on its widget (its view root), linked back to its controller, its parts in place.</summary>
		private static TView View<TView>(Component _controller) where TView : Assets.Scripts.UI.MVC.UIView.UIViewPresenterBase
		{
			GameObject go = new GameObject(typeof(TView).Name);
			go.transform.parent = _controller.transform;
			go.AddComponent<UIWidget>();
			TView view = go.AddComponent<TView>();
			var link = typeof(TView).GetField("m_controller", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if (link != null)
				link.SetValue(view, _controller);
			return Wire(view, 1);
		}

		private static T Controller<T>(GameObject _parent, string _name) where T : Component
		{
			GameObject go = new GameObject(_name);
			go.SetActive(false);
			go.transform.parent = _parent.transform;
			return go.AddComponent<T>();
		}

		private UISceneData OpenScreens(params UIScreen[] _screens)
		{
			UISceneData sceneData = OpenUI(_screens);
			Set(sceneData, "m_recivedItemMgr", Child<UIRecivedItemManager>(sceneData.gameObject, "RecivedItems", 2)); // its flying item with its texture
			return sceneData;
		}

		private static UIEventItemController Row(GameObject _parent, string _name)
		{
			UIEventItemController row = Controller<UIEventItemController>(_parent, _name);
			Set(row, "m_itemView", View<UIEventItemViewPresenter>(row));
			Set(row, "m_rewardItemsController", new[] { RewardItem(row.gameObject, "Loot"), RewardItem(row.gameObject, "Score") });
			Wire(row).gameObject.SetActive(true);
			return row;
		}

		/// <summary>A reward item with its view (no info popup: the scene may leave it out).</summary>
		private static Assets.Scripts.UI.MVC.Controllers.Misc.UIRewardItemController RewardItem(GameObject _parent, string _name)
		{
			var reward = Controller<Assets.Scripts.UI.MVC.Controllers.Misc.UIRewardItemController>(_parent, _name);
			Set(reward, "m_rewardItemView", View<Assets.Scripts.UI.MVC.UIView.Misc.UIRewardItemViewPresenter>(reward));
			reward.gameObject.SetActive(true);
			return reward;
		}

		private static UITabButtonController Tab<THeader, THeaderView>(GameObject _parent, string _name) where THeader : UITabButtonHeaderController where THeaderView : Assets.Scripts.UI.MVC.UIView.UIViewPresenterBase
		{
			UITabButtonController tab = Controller<UITabButtonController>(_parent, _name);
			Set(tab, "m_viewPresenter", View<Assets.Scripts.UI.MVC.UIView.Misc.UITabButtonViewPresenter>(tab));
			THeader header = Controller<THeader>(tab.gameObject, "Header");
			Set(header, "m_headerView", View<THeaderView>(header));
			if (header is UIEventHeaderWeeklyController)
				Set(header, "m_rewardItemController", RewardItem(header.gameObject, "Reward")); // the event's next reward; its progress bar below
			Set(tab, "m_headerController", Wire(header, 2));
			header.gameObject.SetActive(true);
			tab.gameObject.SetActive(true);
			return tab;
		}

		/// <summary>The player plays a mission at rank 0 (a campaign's, or one of his contracts: no campaign) and wins it, as the game opens and ends a mission.</summary>
		private void WinMission(string _campaignId, string _missionId)
		{
			Call(_cb => Profiles.OpenMission(_missionId, Profiles.Profile.assassins.assassins[0].id, null, _campaignId, 0, false, _cb));
			Call(_cb => Profiles.EndMission(new MissionResult(), Profiles.MissionTicket.Value, true, _cb));
		}

		[Fact]
		public void AWonMissionFinishesTheOpenQuestWhoseRewardIsClaimedOnTheEventsScreen()
		{
			UIEventItemController[] rows = OpenEvents();
			Assert.Equal(0, rows[0].Model.CurrentValue);
			Assert.True(rows[1].Model.IsLocked);
			int items = Profiles.Profile.Inventory.elements.Length;

			WinMission("campaign_01", "mission_0001");
			Pump(() => rows[0].IsClaimable);

			rows[0].OnClaimClick(); // what the row's claim button calls
			Pump(() => rows[0].IsClaimed && !UIEventScreenChild.IsWaitingForItemClaim && !rows[1].Model.IsLocked);
			Assert.Equal(items + 1, Profiles.Profile.Inventory.elements.Length); // the quest's reward, an item
			Assert.Equal(EQuestStatus.InProgress, Chain[1].status);
		}

		[Fact]
		public void TheNextQuestCountsOnlyMissionsOfItsKind()
		{
			UIEventItemController[] rows = OpenEvents();
			WinMission("campaign_01", "mission_0001");
			Call(_cb => Profiles.ClaimQuestReward(0, _cb));
			UIProgressBar bar = Get<UIProgressBar>(Get<UIEventItemViewPresenter>(rows[1], "m_itemView"), "m_eventProgress");

			WinMission("campaign_01", "mission_0001"); // a campaign mission, not a kill contract
			Assert.Equal(0u, Chain[1].progress);
			WinMission(null, Profiles.Profile.missionCollection.assassinMissions[0].rankMissions.Single(_r => _r.rankIdx == 0).missions[0].id);
			Pump(() => bar.value == 0.5f); // one of two contracts, on the screen
			Assert.Equal(1u, Chain[1].progress);
		}

		/// <summary>The Events button's badge (new quest work) stays on once a quest is claimed: the next one is in progress.</summary>
		[Fact]
		public void TheEventsBadgeFollowsTheNextQuestAfterAClaim()
		{
			OpenScreens();
			var badge = new Assets.Scripts.UI.Notifications.UIEventChallengesEvaluator();
			badge.Init(); // as the badge on the Events button makes it
			badge.Update();
			Assert.True(badge.Value);
			WinMission("campaign_01", "mission_0001");
			Call(_cb => Profiles.ClaimQuestReward(0, _cb));
			Assert.True(badge.Value);
		}

		/// <summary>Back in the Animus after a mission that advanced a quest, the flow handler queues the quest's notification with its progress.</summary>
		[Fact]
		public void BackFromAMissionTheQuestsProgressIsNotified()
		{
			BottomBar(OpenScreens());
			Entitle(StaticEntitlementIds.DailyQuestsEntitlementGUID); // the daily quests' feature
			Call(_cb => Profiles.UpdateUserProfile(_cb));

			Profiles.SaveLastProfileDateBeforeMission(); // as the mission's start does
			WinMission("campaign_01", "mission_0001");
			UiMain.Instance.FlowHandler.OnEnterAnimusAfterMission();
			Pump(() => UIFlowHandler.CanStartMissionProgressionAnimation);

			object note = Get<System.Collections.IEnumerable>(UiMain.Instance.GetSubSystemByType<UINotificationPopup>(), "m_notificatioQueue").Cast<object>().Single();
			Assert.Equal("Italian journey", Get<string>(note, "HeaderText"));
			Assert.Equal(1L, Get<long>(note, "ProgressValue"));
		}

		/// <summary>The weekly events feature (an entitlement the player is given here), the events the login reply brought processed as Main's boot does.</summary>
		private void WeeklyEventsFeature()
		{
			Entitle(StaticEntitlementIds.FeatureAvailableWeeklyEventsGUID);
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			StateManager.Instance.EventManager.ForceUpdate();
		}

		/// <summary>
		/// The server's weekly event (Server/Events.json) reaches the events screen through the replies: its tab opens with the event's
		/// challenges (Server/EventsProgress.json); one more finished mission completes the first, whose row shows the progress and claims it:
		/// its score passes the event's first reward marker.
		/// </summary>
		[Fact]
		public void TheWeeklyTabShowsTheServersEventAndAChallengeIsClaimed()
		{
			WeeklyEventsFeature();
			UIEventItemController[] rows = OpenEvents();
			UITabButtonController tab = Get<UITabButtonController>(rows[0].transform.parent.GetComponent<UIEventScreenChild>(), "m_weaklyHeaderTabButtons");
			Assert.True(tab.IsSelected);
			Assert.Equal("Festival week", Get<UILabel>(Get<Assets.Scripts.UI.MVC.UIView.Misc.UITabButtonViewPresenter>(tab, "m_viewPresenter"), "m_titleText").text);
			Assert.Equal(new[] { "missions", "coins" }, rows.Select(_r => ((Assets.Scripts.UI.MVC.Models.Events.UIEventItemModel)_r.Model).EventChallengeId));
			Assert.Equal("Mission runner", Get<UILabel>(Get<UIEventItemViewPresenter>(rows[0], "m_itemView"), "m_headerLabel").text);
			Assert.Equal(0, rows[0].Model.CurrentValue);

			WinMission("campaign_01", "mission_0001");
			Pump(() => rows[0].IsClaimable);
			Assert.Equal(1, rows[0].Model.CurrentValue);
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);
			rows[0].OnClaimClick(); // what the row's claim button calls
			Pump(() => rows[0].IsClaimed && !UIEventScreenChild.IsWaitingForItemClaim);
			Assert.Equal(25, Profiles.Profile.eventsProgress.score);
			Assert.Equal(coins + 10 + 40, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency)); // the challenge's loot, the event's reward at score 20
		}

		/// <summary>The weekly tab counts down to the event's end by the server's clock, which each reply hands on (here the last week's Wednesday 12:30, days behind the device's, whose own clock would find the event over).</summary>
		[Fact]
		public void TheWeeklyTabsTimeLeftFollowsTheServersClock()
		{
			System.DateTime now = System.DateTime.UtcNow;
			Server.ClockOffset = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7) - 7).AddHours(2 * 24 + 12.5) - now;
			WeeklyEventsFeature();
			UIEventItemController[] rows = OpenEvents();
			UITabButtonController tab = Get<UITabButtonController>(rows[0].transform.parent.GetComponent<UIEventScreenChild>(), "m_weaklyHeaderTabButtons");
			EngineHost.Step();
			Assert.Equal("4d 11h", Get<UILabel>(Get<Assets.Scripts.UI.MVC.UIView.Misc.UITabButtonViewPresenter>(tab, "m_viewPresenter"), "m_timer").text); // to Monday 00:00
		}
	}
}
