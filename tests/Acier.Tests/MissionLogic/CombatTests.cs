using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.StateMachines;
using Xunit;
using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;
using EBool = AcierProtocol.MissionGameLogicModContent.EBool;

namespace Acier.Tests.MissionLogic
{
	[Collection("Engine")]
	public class CombatTests
	{
		private const string NoOverrides = "Character_Conflict_ArmourDamageReductionOverride=-1;Character_Conflict_DodgeChanceOverride=-1;Character_Conflict_CriticalChanceOverride=-1;"
			+ "Character_Conflict_ArmourPiercingFlatOverride=-1;Character_Conflict_FeintOverride=-1;Character_Conflict_StrengthDamageOverride=-1;Character_Conflict_StrengthDamageReductionOverride=-1;";

		/// <summary>The player's standard attack on the guard, landing on the attack animation's Hit event.</summary>
		private static void PlayerHitsGuard(MissionLogicFixture _f)
		{
			CombatController combat = CombatController.Instance;
			combat.EnterCombat();
			Assert.True(combat.AddParticipant(_f.Guard, EnterCombatMode.Normal));
			CombatParticipant player = combat.PlayerParticipant;
			player.NextTarget = _f.Guard.CombatParticipantProxy.CombatParticipant;
			player.SwitchBehaviour(ECombatBehaviourType.Attack, false);
			player.ActiveBehaviour.OnHitEvent(null);
		}

		private const string Player = NoOverrides + "Character_Conflict_BaseHealth=90;Character_Conflict_BaseWeaponDamage=30;Character_Conflict_BaseStrength=20";
		private const string Guard = NoOverrides + "Npc_CombatBehaviorTreePath=AI/BehaviorTrees/DoNothing;Character_Conflict_BaseArmourRating=50;";

		[Fact]
		public void PlayerHitLowersTheGuardsHealthByItsWeaponDamageLessArmour()
		{
			using (var f = new MissionLogicFixture(Player, Guard + "Character_Conflict_BaseHealth=60"))
			{
				PlayerHitsGuard(f);
				// 30 weapon + 20 * 0.1 strength - 50 * 0.1 armour.
				Assert.Equal(60f - 27f, f.Guard.EntityStats.Get_float(EStat.Character_Conflict_Health));
				Assert.Equal(ECombatBehaviourType.GetHit, f.Guard.CombatParticipantProxy.CombatParticipant.ActiveBehaviour.BehaviourType);
			}
		}

		/// <summary>The guard's combat tree (Combat/Default) dodges the blow when its dodge roll succeeds (a dodge chance of 1).</summary>
		[Fact]
		public void GuardWhoseCombatTreeDodgesTakesNoDamage()
		{
			using (var f = new MissionLogicFixture(Player, Guard.Replace("DoNothing", "Combat/Default").Replace("DodgeChanceOverride=-1", "DodgeChanceOverride=1") + "Character_Conflict_BaseHealth=60"))
			{
				PlayerHitsGuard(f);
				Assert.True(CombatController.Instance.PlayerParticipant.AttackWasDodged);
				Assert.Equal(60f, f.Guard.EntityStats.Get_float(EStat.Character_Conflict_Health));
			}
		}

		[Fact]
		public void HitThatTakesTheLastHealthKillsTheGuard()
		{
			using (var f = new MissionLogicFixture(Player, Guard + "Character_Conflict_BaseHealth=20"))
			{
				PlayerHitsGuard(f);
				Assert.True(f.Guard.GetHasZeroHealth());
				Assert.Equal(ECombatBehaviourType.Die, f.Guard.CombatParticipantProxy.CombatParticipant.ActiveBehaviour.BehaviourType);
				Assert.Equal(EKillType.Combat | EKillType.Meelee, (EKillType)f.Guard.EntityStats.Get_int(EStat.Character_Conflict_KillTypeFlags));
				Assert.True(f.Guard.CombatParticipantProxy.CombatParticipant.IsDead);
				f.Frames(40);
				Assert.Equal(EStateType.Character_Dead, f.Guard.StateMachines.GetStateMachine(EStateMachineType.EnemyVitality).CurrentStateType);
			}
		}

		/// <summary>A mission's game-logic mod sets the player's health to its percentage of the maximum only when its flag is True.</summary>
		[Fact]
		public void GameLogicModSetsThePlayersHealthOnlyWhenItsFlagIsTrue()
		{
			using (var f = new MissionLogicFixture(Player, Guard))
			{
				foreach (var (flag, health) in new[] { (EBool.False, 90f), (EBool.True, 45f) })
				{
					var mod = new UnityEngine.GameObject("Mod").AddComponent<MissionGameLogicMod>();
					mod.OnPostRead(new Assets.Scripts.Network.Missions.Mission.Data.MissionGameLogicModData { Health = { SetHealthPercentage = flag, Percentage = 50 } });
					mod.OnActivate();
					Assert.Equal(health, f.Player.EntityStats.Get_float(EStat.Character_Conflict_Health));
				}
			}
		}
	}
}
