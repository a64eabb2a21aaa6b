using System.Linq;
using AcierProtocol;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Network;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.RevivePlayer;
using Assets.Scripts.UI.State;
using UnityEngine;
using Xunit;
using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;
using MissionState = global::Mission.EMissionState;

namespace Acier.Tests.Mission
{
	/// <summary>
	/// The player dies in the tutorial and the stay-alive objective every mission gets fails; with the revive entitlement (the statics
	/// grant it with the intro) and a revive cost the profile can pay, the revive popup shows with its countdown (the statics' revive settings); with an ad video, the video's offer.
	/// </summary>
	[Collection("Engine")]
	public class RevivePlayerTests : TutorialMission
	{
		/// <summary>The tutorial picked with its server ticket, the intro finished, _coins hard currency from the cheat page's request; the mission starts.</summary>
		static void Prepare(int _coins)
		{
			MissionScreenTests.OpenTutorial();
			var profile = StateManager.Instance.ProfileManager;
			bool paid = false;
			profile.UserProfileCheat(CheatRequest.CheatType.ADD_RESOURCES, profile.CurrentAssassinId, new CheatParameters { Param1 = _coins, Param2 = (int)EResourceType.HardCurrency }, _ar => paid = true);
			Assert.True(Run(() => paid));
			Start();
		}

		/// <summary>A guard's blow kills the player; the frames run (no tap) until the revive is offered or the mission ends.</summary>
		static void Die()
		{
			LogicMain.PlayerEntity.KillCharacter(EKillType.Combat);
			Assert.True(EngineHost.RunUntil(() => UIScreenManager.Instance.IsPopupOpen() || MissionManager.Instance.MissionState == MissionState.Failed, 300));
		}

		/// <summary>The player alive again, no longer awaited, with full health.</summary>
		static void AssertRevived()
		{
			var player = LogicMain.PlayerEntity;
			Assert.True(Run(() => !player.GetIsDead()));
			Assert.False(MissionManager.Instance.WaitForRevive);
			Assert.Equal(player.EntityStats.Get_float(EStat.Character_Conflict_ActualMaxHealth), player.EntityStats.Get_float(EStat.Character_Conflict_Health));
		}

		/// <summary>The debug page's two switches, set before Main's boot starts the ad manager, and a video the ad stand-in has.</summary>
		static void VideoAvailable()
		{
			AdColonyManager.OverrideAdColonyAvailability = true;
			AdColonyManager.EnableAdColonyOverride = true;
			Prepare(10);
			AdColony.SetVideoAvailable("Revive", 1);
		}

		public override void Dispose()
		{
			UI.AdTests.NoAds();
			base.Dispose();
		}

		[Fact]
		public void PayingTheReviveCostRevivesThePlayer()
		{
			Prepare(10);
			Die();
			Assert.True(MissionManager.Instance.OfferingRevive);
			Assert.NotNull(Popup.GetComponentInChildren<RevivePlayerContent>());
			Assert.Equal("10", Popup.GetComponentInChildren<Assets.Scripts.UI.Widget.PopupTimerHandler>().GetComponentInChildren<UILabel>().text);
			Tap(0);
			AssertRevived();
			Assert.Equal(global::Mission.EObjectiveResult.Fulfilled, MissionManager.Instance.Phase.MissionObjectives.OfType<ObjectiveStayAlive>().Single().Result);
			Assert.Equal(MissionState.InProgress, MissionManager.Instance.MissionState);
			Assert.Equal(0, Wallet(EResourceType.HardCurrency));
			// The revive effect's event ends the revive: the body back in its idle, the HUD shown again.
			Assert.True(Run(() => !Assets.Scripts.Mission.UI.Combat.HealthBar.ForceInvisible));
		}

		[Fact]
		public void TheCountdownRunningOutFailsTheMission()
		{
			Prepare(10);
			Die();
			Assert.True(EngineHost.RunUntil(() => MissionManager.Instance.MissionState == MissionState.Failed, 400));
			Assert.False(UIScreenManager.Instance.IsPopupOpen());
			Assert.True(LogicMain.PlayerEntity.GetIsDead());
			Assert.Equal(10, Wallet(EResourceType.HardCurrency));
		}

		/// <summary>With a video, its offer takes the place of the paid one; the video watched revives the player at once, with no request
		/// (the wallet keeps its currency), and counts as a revive by ad.</summary>
		[Fact]
		public void WatchingTheVideoRevivesThePlayerWithoutARequest()
		{
			VideoAvailable();
			Die();
			Assert.NotNull(Popup.GetComponentInChildren<RevivePlayerWithVideoContent>());
			Tap(0);
			AssertRevived();
			Assert.Equal(MissionState.InProgress, MissionManager.Instance.MissionState);
			Assert.Equal(1, LogicMain.MissionResult.ReviveWithAdColonyCount);
			Assert.Equal(10, Wallet(EResourceType.HardCurrency));
		}

		/// <summary>The video's offer declined: no video plays and the mission fails.</summary>
		[Fact]
		public void DecliningTheVideoFailsTheMission()
		{
			VideoAvailable();
			Die();
			Tap(1);
			Assert.True(EngineHost.RunUntil(() => MissionManager.Instance.MissionState == MissionState.Failed, 30));
			Assert.False(UIScreenManager.Instance.IsPopupOpen());
			Assert.True(LogicMain.PlayerEntity.GetIsDead());
			Assert.Equal(0, LogicMain.MissionResult.ReviveWithAdColonyCount);
		}

		/// <summary>No revive cost the wallet can pay: no popup, the mission fails at once.</summary>
		[Fact]
		public void WithoutTheCurrencyNoReviveIsOffered()
		{
			Prepare(0);
			Die();
			Assert.Equal(MissionState.Failed, MissionManager.Instance.MissionState);
			Assert.False(UIScreenManager.Instance.IsPopupOpen());
		}

		/// <summary>The client's copy of the wallet shows hard currency the server's has not (a stale profile): the server refuses the revive,
		/// the error popup shows, and its OK gives the revive up: the mission fails.</summary>
		[Fact]
		public void TheServerRefusesAReviveThePlayerCannotPay()
		{
			Prepare(0);
			StateManager.Instance.ProfileManager.Profile.resources.resources.Single(r => r.type == EResourceType.HardCurrency).amount = 10;
			Die();
			Tap(0);
			Assert.True(Run(() => UIScreenManager.Instance.IsPopupOpen() && Popup.CurrentContentType == UIPopup.EContentType.ErrorMessage));
			Tap(0);
			Assert.True(EngineHost.RunUntil(() => MissionManager.Instance.MissionState == MissionState.Failed, 30));
			Assert.True(LogicMain.PlayerEntity.GetIsDead());
		}
	}
}
