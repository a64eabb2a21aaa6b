using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Mission.UI.LogicInterface;
using Database;
using UnityEngine;
using Xunit;
using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;

namespace Acier.Tests.MissionLogic
{
	/// <summary>Combat on the humanoid bodies the scene load gives: the controller's states and the clips' events drive the fight.</summary>
	[Collection("Engine")]
	public class CombatSceneTests : Motion.HumanoidScene
	{
		// GameDB/Combat.xml.
		internal const string Fighter = "c0ba7000-0001-4c3e-8a51-000000000001";
		private const string SparringGuard = "c0ba7000-0002-4c3e-8a51-000000000002";

		internal static GameObject At(Vector3 _at)
		{
			GameObject go = HumanoidData.GetInfo(HumanoidDef.ECharType.Player).GetPrefab();
			Assets.Scripts.Mission.Helpers.SetTransformAndActivate(go, _at, Quaternion.identity);
			return go;
		}

		/// <summary>
		/// What the HUD's CombatUI preloads as the mission loads: the head icons' display (saved inactive: the pool takes an
		/// inactive copy as free), pooled under the icon camera.
		/// </summary>
		internal static void HeadIcons()
		{
			EngineHost.Prefabs["UI/Combat/IconDisplay"] = () => { var p = EngineHost.Prefab("IconDisplay"); p.AddComponent<MeshRenderer>(); p.AddComponent<IconDisplay>(); p.SetActive(false); return p; };
			new GameObject("IconPool").transform.parent = new GameObject("Camera Icon UI") { tag = "UiIconCamera" }.transform;
			// The icons' menu sounds: the audio Main's boot sets up, on the host's prefab (not an earlier test's, whose object is gone).
			typeof(Assets.Scripts.Audio.AudioManager).GetProperty("Instance").SetValue(null, null);
			global::Player.Scenes.Audio();
			Assets.Scripts.Audio.AudioManager.Init();
			IconDisplay.Preload();
		}

		/// <summary>The fighter at the origin and the sparring guard _guardZ ahead, one frame into the mission.</summary>
		internal static MissionLogicFixture Fight(float _guardZ)
		{
			var f = new MissionLogicFixture(Fighter, SparringGuard, At(Vector3.zero), At(new Vector3(0f, 0f, _guardZ)));
			HeadIcons();
			SolraDor.Utils.Singleton<IconManager>.Initialize();
			f.Frames(1);
			return f;
		}

		[Fact]
		public void AttackLandsOnItsClipsHitEventTheGuardReactsAndTheSecondAttackKillsIt()
		{
			using (var f = Fight(1.5f))
			{
				CombatController combat = CombatController.Instance;
				combat.EnterCombat();
				Assert.True(combat.AddParticipant(f.Guard, EnterCombatMode.Normal));
				CombatParticipant player = combat.PlayerParticipant;
				CombatParticipant guard = f.Guard.CombatParticipantProxy.CombatParticipant;
				player.NextTarget = guard;
				player.SwitchBehaviour(ECombatBehaviourType.Attack, false);

				Assert.True(Until(() => f.Frames(1), () => f.Guard.EntityStats.Get_float(EStat.Character_Conflict_Health) < 40f, 60));
				Assert.Equal(8f, f.Guard.EntityStats.Get_float(EStat.Character_Conflict_Health));
				Assert.Equal(ECombatBehaviourType.GetHit, guard.ActiveBehaviour.BehaviourType);
				// The guard's reaction plays out and it stands on guard again, as does the attacker.
				Assert.True(Until(() => f.Frames(1), () => guard.ActiveBehaviour.BehaviourType == ECombatBehaviourType.Idle && player.ActiveBehaviour.BehaviourType == ECombatBehaviourType.Idle, 120));

				player.SwitchBehaviour(ECombatBehaviourType.Attack, false);
				// The second hit kills: the guard dies, and leaves the fight as its death state is entered.
				Assert.True(Until(() => f.Frames(1), () => !guard.IsInCombat, 120));
				Assert.True(f.Guard.GetHasZeroHealth());
				Assert.Equal(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_Die.NameHash, f.Guard.UnityComponentCache.AnimationController.StateMachine.GetCurrentStateMachineHash());
			}
		}

		[Fact]
		public void StealthAssassinationKillsTheVictimAsThePlayersKillEndsAndItsCorpseIsLaterGivenUp()
		{
			using (var f = Fight(3f))
			{
				// As the assassination rule's effect switches PlayerMain: the target in the state's payload, the change forced.
				var main = f.Player.StateMachines.GetStateMachine(EStateMachineType.PlayerMain);
				var payload = main.GetPayload<PlayerMain.TargetState.Payload>(EStateType.PlayerMain_AssassinationStealth);
				payload.Target = f.Guard;
				payload.InteractionReason = Assets.Scripts.Mission.Logic.EInteractionReason.AssassinationStealth;
				main.ScheduleStateChangeForced(EStateType.PlayerMain_AssassinationStealth);
				Assert.True(Until(() => f.Frames(1), () => main.CurrentStateType == EStateType.PlayerMain_AssassinationStealth, 10));
				// The kill lands as the player's kill ends and it roams again: the victim dies of it, in its death on the ground.
				Assert.True(Until(() => f.Frames(1), () => main.CurrentStateType == EStateType.CombatCharacterMain_Roaming, 150));
				Assert.True(f.Guard.GetHasZeroHealth());
				Assert.Equal(EKillType.AssassinationStealth, (EKillType)f.Guard.EntityStats.Get_int(EStat.Character_Conflict_KillTypeFlags));
				Assert.True(Until(() => f.Frames(1), () => f.Guard.StateMachines.GetStateMachine(EStateMachineType.EnemyVitality).CurrentStateType == EStateType.Character_Dead, 5));
				Assert.Equal(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_GetAssassinatedStealth.NameHash, f.Guard.UnityComponentCache.AnimationController.StateMachine.GetCurrentStateMachineHash());
				// The corpse is held from the character pool for 70 turns, then given up.
				Assert.False(f.Guard.CanBePooled);
				Assert.True(Until(() => f.Frames(1), () => f.Guard.CanBePooled, 250));
			}
		}

		[Fact]
		public void SmokeBombThrownInPlaySmokeBombsTheGuardNearbyAndThePlayerIsNotChased()
		{
			using (var f = Fight(3f))
			{
				var condition = f.Guard.StateMachines.GetStateMachine(EStateMachineType.CharacterCondition);
				var main = f.Player.StateMachines.GetStateMachine(EStateMachineType.PlayerMain);
				// The skill wheel's trigger (GameDB/Combat.xml: the fighter's skill and its ThrowSmokeBombRule, radius 5, 50 turns).
				Assert.True(LogicMain.LogicInterface.Trigger(SkillTypes.Smoke_Bomb.ToEnum<SkillTypes>()));
				// The bomb goes off on the throw clip's ReactionStart event: the guard 3 m away is smoke-bombed for the rule's turns
				// and the player's notoriety drops to the bomb's.
				Assert.True(Until(() => f.Frames(1), () => condition.CurrentStateType == EStateType.CharacterCondition_SmokeBombed, 60));
				Assert.InRange(f.Guard.Buffs.GetLatestBuffDurationEnd(EBuffType.SmokeBombed) - LogicMain.CurrentTurn, 48, 50);
				Assert.Equal(0.5f, f.Player.EntityStats.Get_float(EStat.Character_Conspicuous_Notoriety));
				// The throw ends; the blinded guard does not chase the player, who roams on.
				Assert.True(Until(() => f.Frames(1), () => main.CurrentStateType == EStateType.CombatCharacterMain_Roaming, 60));
				f.Frames(30);
				Assert.Equal(EStateType.CombatCharacterMain_Roaming, main.CurrentStateType);
				Assert.Equal(EStateType.CharacterCondition_SmokeBombed, condition.CurrentStateType);
			}
		}
	}
}
