using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Native;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using UnityEngine;
using Xunit;
using MissionState = global::Mission.EMissionState;

namespace Acier.Tests.Mission
{
	/// <summary>
	/// The game as Player runs it (Main on the engine loop, the host's scenes and prefabs, a user tapping popups) against the
	/// in-process server: a new player's boot loads the tutorial mission and the mission manager starts it.
	/// </summary>
	public abstract class TutorialMission : Boot.BootedGame
	{
		protected TutorialMission() : base("tutorial")
		{
			Singleton<MissionManager>.Shutdown();
			new GameObject("__Main") { tag = "Main" }.AddComponent<Main>();
		}

		public override void Dispose()
		{
			// The logic's part of the mission unload (MissionManager.DeInitMissionSystem), then the game's objects go.
			MissionManager.Instance.CharacterManager?.OnMissionUnloaded();
			LogicMain.OnMissionUnloaded();
			base.Dispose();
		}

		/// <summary>Frames at the clock's pace, popups tapped after a second as Player does, until done (false after 30 s).</summary>
		protected static bool Run(Func<bool> _done)
		{
			var clock = Stopwatch.StartNew();
			for (int frame = 0; !_done(); frame++)
			{
				if (clock.ElapsedMilliseconds > 30000) return false;
				EngineHost.Step();
				if (frame % 30 == 29) Player.Program.TapPopup();
				Thread.Sleep(1);
			}
			return true;
		}

		/// <summary>The new player's boot loads the tutorial; the user taps the download screen that covers the load, and the mission starts.</summary>
		protected static MissionPhase Start()
		{
			Assert.True(Run(() => MissionManager.IsAvailable && MissionManager.Instance.MissionState == MissionState.WaitingForGo));
			typeof(UIDownloadScreen).GetMethod("OnTapScreen", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(UIDownloadScreen.Instance, null);
			Assert.Equal(MissionState.InProgress, MissionManager.Instance.MissionState);
			return MissionManager.Instance.Phase;
		}

		protected static T Entity<T>(MissionPhase _phase, string _node) where T : class
		{
			return _phase.Root.GetComponentsInChildren<MissionNpcSpawn>().Single(s => s.name == _node).EntityID.GameEntity as T;
		}

		/// <summary>The profile's amount of that currency.</summary>
		protected static long Wallet(global::AcierProtocol.EResourceType _type) => StateManager.Instance.ProfileManager.Profile.resources.resources.Where(r => r.type == _type).Sum(r => r.amount);

		protected static Assets.Scripts.UI.Screens.Popup.UIPopup Popup => (Assets.Scripts.UI.Screens.Popup.UIPopup)Assets.Scripts.UI.ScreenManager.UIScreenManager.Instance.CurrentModalScreen;

		/// <summary>The user taps a button of the popup's button bar.</summary>
		protected static void Tap(int _button) => EventDelegate.Execute(Popup.GetButton(_button).onClick);

		/// <summary>
		/// The target killed, the user taps the ground at the tower (the move interpreter's tap on the point the ground's raycast gives)
		/// and the player walks there; the objective's own range check fulfils it.
		/// </summary>
		protected static ObjectiveGetInRangeStatic WalkToTheTower(MissionPhase _phase)
		{
			Entity<EnemyCharacter>(_phase, "Target").KillCharacter(EKillType.AssassinationStealth);
			Assert.True(Run(() => _phase.MissionObjectives.OfType<ObjectiveGetInRangeStatic>().Any()));
			ObjectiveGetInRangeStatic tower = _phase.MissionObjectives.OfType<ObjectiveGetInRangeStatic>().Single();
			Assert.True(AcierInputHandler.Instance.MoveInterpreter.MoveToTargetTapPosition(tower.Target.Position, Vector3.up, Vector3.zero, true));
			Assert.True(Run(() => tower.Result == global::Mission.EObjectiveResult.Fulfilled));
			return tower;
		}
	}

	[Collection("Engine")]
	public class TutorialMissionTests : TutorialMission
	{
		[Fact]
		public void TheTutorialLoadsAndCreatesItsPlayerAndNpcs()
		{
			MissionPhase phase = Start();
			Assert.False(LogicMain.PlayerEntity.GetIsDead());
			Assert.NotNull(LogicMain.PlayerEntity.GameObject);
			Assert.NotNull(Entity<EnemyCharacter>(phase, "Guard"));
			Assert.NotNull(Entity<EnemyCharacter>(phase, "Target"));
			// The kill objective is the phase's; reaching the tower waits for its success.
			Assert.Single(phase.MissionObjectives.OfType<ObjectiveKill>());
			Assert.Empty(phase.MissionObjectives.OfType<ObjectiveGetInRangeStatic>());
		}
	}

	[Collection("Engine")]
	public class KillObjectiveTests : TutorialMission
	{
		/// <summary>The target killed as a stealth assassination ends (PlayerMain's exit of the assassination state).</summary>
		[Fact]
		public void TheTargetsDeathFulfilsTheKillObjectiveAndLeadsToTheTower()
		{
			MissionPhase phase = Start();
			ObjectiveKill kill = phase.MissionObjectives.OfType<ObjectiveKill>().Single();
			Entity<EnemyCharacter>(phase, "Target").KillCharacter(EKillType.AssassinationStealth);
			Assert.True(Run(() => phase.MissionObjectives.OfType<ObjectiveGetInRangeStatic>().Any()));
			Assert.Equal(global::Mission.EObjectiveResult.Fulfilled, kill.Result);
			Assert.DoesNotContain(kill, phase.MissionObjectives);
			Assert.Equal(MissionState.InProgress, MissionManager.Instance.MissionState);
		}
	}
}
