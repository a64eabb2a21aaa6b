using Acier.Tests.MissionLogic;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;
using Xunit;
using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;

namespace Acier.Tests.Mission
{
	/// <summary>A guard's sight of the player, turn by turn through the logic's turn loop, and the player's alert level it raises.</summary>
	[Collection("Engine")]
	public class DetectionTests : Acier.Tests.Motion.HumanoidScene
	{
		// Per ENotorietyNpcContinuous (walk/run in low/high awareness, restricted area, combat) and per EInteractionReason.
		private const string Guard = "CharacterDetection_NotoritiesContinuous=0.6|0.7|0.8|0.9|0.9|1;"
			+ "CharacterDetection_NotoritiesInteractions=1|1|1|1|0.5|0.5|0.5|0.5|0.5|1|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5;CharacterDetection_StayAlarmedMinTime=5;Character_Conflict_BaseHealth=60";

		/// <summary>On the scene's bodies, the guard 6 m from the fighter along z, turned by _yaw (180: facing the player).</summary>
		private static MissionLogicFixture GuardAt6m(float _yaw)
		{
			var f = new MissionLogicFixture(CombatSceneTests.Fighter, Guard, _yaw, CombatSceneTests.At(Vector3.zero), CombatSceneTests.At(Vector3.zero));
			CombatSceneTests.HeadIcons();
			f.Frames(90);
			return f;
		}

		private static EStateType State(Assets.Scripts.Mission.Logic.Entities.Character _e, EStateMachineType _type) => _e.StateMachines.GetStateMachine(_type).CurrentStateType;

		[Fact]
		public void AGuardWhoSeesThePlayerRaisesTheAlertLevel()
		{
			using (var f = GuardAt6m(180f))
			{
				Assert.Equal(EDetectionRange.Normal, (EDetectionRange)f.Guard.EntityStats.Get_int(EStat.Character_Detection_Range));
				// Each notice of the walking player (one per notoriety interval, at most a second) adds 0.6 notoriety
				// until the player is exposed, and a guard who sees an exposed player is alarmed.
				Assert.True(f.Player.EntityStats.Get_float(EStat.Character_Conspicuous_Notoriety) > 0.99f);
				Assert.Equal(EStateType.CharacterAlertLevel_Exposed, State(f.Player, EStateMachineType.PlayerAlertLevel));
				Assert.Equal(EStateType.CharacterAwareness_Alarmed, State(f.Guard, EStateMachineType.CharacterAwareness));
			}
		}

		/// <summary>The turn the guard first sees the player at normal range stays stamped while the player stays there.</summary>
		[Fact]
		public void TheNormalRangeEnterTurnIsKeptWhileThePlayerStaysInRange()
		{
			using (var f = GuardAt6m(180f))
			{
				int entered = f.Guard.EntityStats.Get_int(EStat.Character_Detection_NormalRangeEnterTurn);
				f.Frames(30);
				Assert.InRange(entered, 0, LogicMain.CurrentTurn - 1);
				Assert.Equal(entered, f.Guard.EntityStats.Get_int(EStat.Character_Detection_NormalRangeEnterTurn));
			}
		}

		/// <summary>An alarmed guard who sees the walking player adds the walk-in-high-awareness notoriety (0.8), not the low one.</summary>
		[Fact]
		public void AnAlarmedGuardWhoSeesTheWalkingPlayerAddsTheHighAwarenessNotoriety()
		{
			using (var f = new MissionLogicFixture(CombatSceneTests.Fighter, Guard, 180f, CombatSceneTests.At(Vector3.zero), CombatSceneTests.At(Vector3.zero)))
			{
				CombatSceneTests.HeadIcons();
				f.Guard.EnemyCharacterStateMachines.CharacterAwareness.ChangeStateForced(EStateType.CharacterAwareness_Alarmed);
				f.Frames(5);
				Assert.Equal(0.8f, f.Player.EntityStats.Get_float(EStat.Character_Conspicuous_Notoriety), 3);
			}
		}

		[Fact]
		public void AGuardFacingAwaySeesNothing()
		{
			using (var f = GuardAt6m(0f))
			{
				Assert.Equal(EDetectionRange.FarAway, (EDetectionRange)f.Guard.EntityStats.Get_int(EStat.Character_Detection_Range));
				Assert.Equal(EStateType.CharacterAwareness_Unaware, State(f.Guard, EStateMachineType.CharacterAwareness));
				Assert.Equal(EStateType.CharacterAlertLevel_Anonymous, State(f.Player, EStateMachineType.PlayerAlertLevel));
			}
		}
	}
}
