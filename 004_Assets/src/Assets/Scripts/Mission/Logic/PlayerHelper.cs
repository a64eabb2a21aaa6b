/*
 * Gives the rest of the mission logic static access to the player entity held in
 * LogicMain.PlayerEntity, so callers need no reference to it. Each property and method reads that
 * entity again on every call and forwards to its state queries, state machines, stats, movement
 * and skills. The one member with logic of its own, EnterInitCombat, runs a chain of guard checks
 * and picks entry modes for player and enemy. It then starts the fight by forcing the player's
 * main state machine into combat, adding the enemy to the CombatController and pointing the two
 * participants at each other.
 */
using FensaZa;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.System;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;
using System;
using System.Linq;
using SolraDor.Messenger;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic
{
    public static class PlayerHelper
    {
        #region Extend
        /// <summary>
        /// Read from LogicMain on every access rather than stored, so every member below follows
        /// whichever player entity LogicMain holds at that moment.
        /// </summary>
        public static PlayerCharacter Entity => LogicMain.PlayerEntity;
        public static AnimationController AnimationController => Entity.UnityComponentCache.AnimationController;
        /// <summary>
        /// Reaches the same AnimationController as the property above and returns its TaskManager.
        /// </summary>
        public static AnimationTaskManager AnimationTaskManager => Entity.UnityComponentCache.AnimationController.TaskManager;

        public static AssassinInteraction AssassinInteraction => Entity.AssassinInteraction;

        public static bool IsApproaching => Entity.GetIsApproaching();
        public static bool IsApproachingTappedPosition => Entity.GetIsApproachingTappedPosition();
        public static bool IsApproachingPosition => Entity.GetIsApproachingPosition();
        public static Vector3 TargetPosition => Entity.GetTargetPosition();

        // CharacterHelper Extensions
        public static bool IsInCombat => Entity.GetIsInCombat();

        /// <summary>
        /// Each of these calls the matching Get query on the entity at read time, so they are live
        /// values, not snapshots.
        /// </summary>
        public static bool IsBeingChased => Entity.GetIsBeingChased();
        public static bool IsInParcour => Entity.GetIsInParcour();
        public static bool IsUnseen => Entity.GetIsUnseen();
        public static bool IsExposed => Entity.GetIsExposed();
        public static bool IsStalking => Entity.GetIsStalking();
        public static bool IsInRooftopGarden => Entity.GetIsInRooftopGarden();
        public static bool IsInHaystack => Entity.GetIsInHaystack();
        public static bool IsOnBench => Entity.GetIsOnBench();
        public static bool IsHidingInPatrol => Entity.GetIsHidingInPatrol();
        public static Patrol HidingPatrol => Entity.GetHidingPatrol();
        public static bool IsHidingInCourtesans => Entity.GetIsHidingInCourtesans();
        public static bool IsHiding => Entity.GetIsHiding();
        public static bool IsHidingInObject => Entity.GetIsHidingInObject();
        public static bool IsDead => Entity.GetIsDead();
        public static bool IsImmortal => Entity.GetIsImmortal();
        public static bool IsRoaming => Entity.GetIsRoaming();
        public static bool IsWaitingForAnim => Entity.GetIsWaitingForAnim();
        public static bool IsInDisguise => Entity.GetIsInDisguise();
        public static bool IsPerformingLeapAssassination => Entity.GetIsPerformingLeapAssasination();
        public static bool IsPerformingStealthAssassination => Entity.GetIsPerformingStealthAssasination();
        public static bool IsPerformingAirAssassination => Entity.GetIsPerformingAirAssasination();
        /// <summary>
        /// EnterInitCombat reads this to refuse combat while any assassination is in progress.
        /// </summary>
        public static bool IsPerformingAssassination => Entity.GetIsPerformingAssassination();
        public static bool IsPerformingStrikingAssassination => Entity.GetIsPerformingStrikingAssassination();
        public static bool IsApproachingTarget => Entity.GetIsApproachingTarget();
        public static bool IsUsingEagleEye => Entity.GetIsUsingEagleEye();
        public static EntityId CurrentInteractionObject => Entity.GetCurrentInteractionObject();
        public static EntityId CurrentInteractionNpc => Entity.GetCurrentInteractionNpc();
        #endregion

        #region Alive
        public static void Die()
        {
            Entity.Die();
        }

        public static bool Revive()
        {
            return Entity.Revive();
        }
        #endregion

        #region Stats
        public static PlayerStats Stats => Entity.PlayerStats;
        #endregion

        #region StateMachines
        /// <summary>
        /// Each state machine is looked up through PlayerCharacterStateMachines on every access;
        /// EnterInitCombat uses PlayerMain to force the combat state.
        /// </summary>
        public static PlayerMain PlayerMain => Entity.PlayerCharacterStateMachines.PlayerMain;
        public static IStateMachine<ICharacterVitalityCarrierEntity> PlayerVitality => Entity.PlayerCharacterStateMachines.CharacterVitality;
        public static PlayerAlertLevel PlayerAlertLevel => Entity.PlayerCharacterStateMachines.PlayerAlertLevel;
        public static CharacterCondition CharacterCondition => Entity.PlayerCharacterStateMachines.CharacterCondition;
        public static PlayerVision PlayerVision => Entity.PlayerCharacterStateMachines.PlayerVision;
        public static PlayerProfile PlayerProfile => Entity.PlayerCharacterStateMachines.PlayerProfile;
        public static AssassinApproachingTarget AssassinApproachingTarget => Entity.PlayerCharacterStateMachines.AssassinApproachingTarget;
        /// <summary>
        /// Exposes the melee draw-weapon machine under its base type.
        /// </summary>
        public static CharacterDrawWeaponBase CharacterDrawWeapon => Entity.PlayerCharacterStateMachines.CharacterDrawMeleeWeapon;
        public static PlayerDisguise PlayerDisguise => Entity.PlayerCharacterStateMachines.PlayerDisguise;
        #endregion

        #region Combat
        public static EWeaponState WeaponState => Entity.GetMeleeWeaponState();
        public static bool IsAttackable => Entity.GetIsAttackable();
        public static bool IsMovementAllowed => Entity.GetIsMovementAllowed();

        /// <summary>
        /// EnterInitCombat calls this with the default, so _simulate is false there.
        /// </summary>
        public static bool PrepareCombat(bool _simulate = false)
        {
            return Entity.PrepareCombat(_simulate);
        }

        public static bool EnterParcour(ParcourEvent _event)
        {
            return Entity.EnterParcour(_event);
        }

        public static bool ExitBench(Vector3 _destination, BenchManager.ELeaveReason _reason)
        {
            return Entity.ExitBench(_destination, _reason);
        }

        public static bool ExitHaystack(Vector3 _destination)
        {
            return Entity.ExitHaystack(_destination);
        }

        public static bool StopMoving()
        {
            return Entity.StopMoving();
        }

        public static void EnterRoaming()
        {
            Entity.EnterRoaming();
        }

        public static bool EnterBeingPushed(EntityId _instigator)
        {
            return Entity.EnterBeingPushed(_instigator);
        }

        /// <summary>
        /// Returns true when combat was started with _enemy, or when _enemy was added to a combat
        /// the player is already in; false for every refused case. PrepareCombat runs before any
        /// other check, so it runs even when a later guard refuses.
        /// </summary>
        public static bool EnterInitCombat(EnemyCharacter _enemy, bool _enemyIsInstigator)
        {
            // Manage-PrepareCombat
            if (!PrepareCombat())
            {
                // If preparation fails, none of the checks or setup below run.
                return false;
            }

            PlayerCharacter playerEntity = Entity;

            // Manage-Check
            if (playerEntity.GetDeadOrAboutToDie() || _enemy.GetDeadOrAboutToDie())
            {
                // Either side being dead or about to die refuses combat.
                return false;
            }
            if (!_enemy.IsAttached)
            {
                // An enemy that is not attached cannot join combat.
                return false;
            }

            if (!CombatHelper.IsCombatReachable(_enemy.Position, playerEntity.Position))
            {
                // The enemy's position must be combat-reachable from the player's position.
                return false;
            }

            // Manage-IsInParcour
            if (_enemy.GetIsInParcour() || playerEntity.GetIsInParcour() || _enemy.GetIsSchedulingParcour() || playerEntity.GetIsSchedulingParcour())
            {
                // Parcour that is running or only scheduled on either side refuses combat.
                return false;
            }

            // Manage-IsInCombat
            if (playerEntity.GetIsInCombat())
            {
                // The player is already fighting. While no exit mode is set (Invalid), the enemy
                // simply joins with Normal mode and AddParticipant's result is returned. If an
                // exit mode is set, the enemy is refused. In both cases none of the setup below
                // runs.
                if (CombatController.Instance.PlayerExitCombatMode == Combat.ExitCombatMode.Invalid)
                {
                    // Manage-EnterObservationInCombat
                    return CombatController.Instance.AddParticipant(_enemy, EnterCombatMode.Normal);
                }
                return false;
            }

            // Manage-DeadOrAboutToDieIsPerformingAssassinationIsInCombat
            // IsInCombat done above, no need to do it here
            if (IsPerformingAssassination || _enemy.GetIsInCombat())
            {
                // Reaching this point means the player is not in combat, so this only rejects an
                // ongoing assassination or an enemy already in combat.
                return false;
            }

            // Manage-ObservationExistCheck
            if (_enemyIsInstigator)
            {
                // Line-of-sight test, only for enemy-initiated entry and only when the enemy's
                // detection range is Normal or above. Any static collider between the two heads
                // refuses combat. With a lower range no ray is cast.
                EDetectionRange detectionRange = (EDetectionRange)_enemy.EntityStats.Get_int(EStatType.Character_Detection_Range);
                if (detectionRange >= EDetectionRange.Normal)
                {
                    Vector3 enemyHeadPos = _enemy.GetHeadPosition();
                    Vector3 playerHeadPos = playerEntity.GetHeadPosition();
                    Vector3 dirToPlayer = playerHeadPos - enemyHeadPos;

                    // The ray length is the head-to-head distance, so colliders beyond the player
                    // are not tested.
                    if (Physics.Raycast(enemyHeadPos, dirToPlayer, dirToPlayer.magnitude, ((int)SharedBaseLib.System.Layers.StaticCollidersLayersMaskPreset)))
                    {
                        return false;
                    }
                }
            }

            // Invalidate the enemyIsInstigator if player is still approaching the enemy
            if (_enemyIsInstigator && playerEntity.PlayerCharacterStateMachines.AssassinApproachingTarget.CurrentStateType == EStateType.AssassinApproachingTarget_Approaching)
            {
                // While the player is still approaching, the entry counts as player-initiated,
                // which steers the mode choice below to the player-attacks branch unless a skill
                // is queued.
                _enemyIsInstigator = false;
            }

            // Res
            Enum<SkillTypes> skillType = playerEntity.PlayerCharacterStateMachines.AssassinApproachingTarget.QueuedCombatSkillType;
            // Modes are chosen in priority order: a queued skill, then an enemy-initiated entry,
            // then a player-initiated one. hasBeenAttacking records whether the enemy counts as
            // already attacked, and it gates the stance change below.
            bool hasBeenAttacking = false;
            EnterCombatMode playerEnterMode, enemyEnterMode;
            if (skillType != Enum<SkillTypes>.Invalid)
            {
                // The player has trigger a skill

                playerEnterMode = EnterCombatMode.Skill;
                enemyEnterMode = EnterCombatMode.Normal;
                // In the skill case, hasBeenAttacking comes from whether the skill's target needs
                // a weapon.
                hasBeenAttacking = CombatHelper.TargetNeedsWeaponForSkill(skillType);
            }
            else if (_enemyIsInstigator)
            {
                // The enemy attacks the player first

                playerEnterMode = EnterCombatMode.Normal;
                enemyEnterMode = EnterCombatMode.Attack;
                // A slow attacker enters without attacking. For example, a factor of 1.5 gives
                // Normal, while exactly 1.0 keeps Attack. hasBeenAttacking stays true either way,
                // so the stance test below is skipped.
                if (_enemy.EntityStats.Get_float(EStatType.Enemy_AttackDelayFactor) > 1.0f)
                {
                    enemyEnterMode = EnterCombatMode.Normal;
                }
                hasBeenAttacking = true;
            }
            else
            {
                // The player attacks the enemy first

                playerEnterMode = EnterCombatMode.Attack;
                enemyEnterMode = EnterCombatMode.Normal;
            }

            // Manage-ChangeCombatStance
            if (enemyEnterMode == EnterCombatMode.Normal && !hasBeenAttacking) // 'Chasing player' test
            {
                // Only reached when the enemy enters Normal and has not been attacked. A detection
                // range above Normal, or a condition other than Normal, makes the enemy enter
                // Unaware. For example, when the player attacks an enemy with Normal range and
                // Normal condition, the enemy stays Normal.
                EDetectionRange detectionRange = (EDetectionRange)_enemy.EntityStats.Get_int(EStatType.Character_Detection_Range);
                if (detectionRange > EDetectionRange.Normal)
                {
                    enemyEnterMode = EnterCombatMode.Unaware; // Chaser
                }
                else if (_enemy.EnemyCharacterStateMachines.CharacterCondition.CurrentStateType != EStateType.CharacterCondition_Normal)
                {
                    enemyEnterMode = EnterCombatMode.Unaware; // Not suspicious
                }
            }

            // Manage-StartCombat
            playerEntity.Cast<IPlayerEventHandlerCarrier>().PlayerEventHandler.StopApproaching(true);
            // The player's entry mode is stored on the controller before PlayerMain is forced into
            // the combat state; the enemy is added only after that.
            CombatController.Instance.PlayerEnterCombatMode = playerEnterMode;
            PlayerMain.ChangeStateForced(EStateType.CombatCharacterMain_Combat);
            CombatController.Instance.AddParticipant(_enemy, enemyEnterMode);
            CombatParticipant playerCombatParticipant = playerEntity.Cast<IParticipantCarrier>().CombatParticipantProxy.CombatParticipant;
            CombatParticipant enemyCombatParticipant = _enemy.Cast<IParticipantCarrier>().CombatParticipantProxy.CombatParticipant;
            // Current and next targets are both set, so each participant targets the other from
            // the start.
            enemyCombatParticipant.NextTarget = enemyCombatParticipant.CurrentTarget = playerCombatParticipant;
            playerCombatParticipant.NextTarget = playerCombatParticipant.CurrentTarget = enemyCombatParticipant;

            // Manage-AssassinInteraction
            Entity.RegisterInteraction(EInteractionReason.Combat);

            // When skill is used
            if (skillType != Enum<SkillTypes>.Invalid)
            {
                // ApplySkill
                InitWithSkillBehaviour initWithSkillBehaviour = playerCombatParticipant.ActiveBehaviour as InitWithSkillBehaviour;
                // Passes the skill queued on the approach state machine to the player's active
                // combat behaviour.
                initWithSkillBehaviour.QueuedSkillType = skillType;
            }

            // Combat has been set up with this enemy and the interaction is registered.
            return true;
        }
        #endregion

        #region BrowsingMode
        public static void UpdateVision()
        {
            // Forwards to the entity; this helper keeps no vision state.
            Entity.UpdateVision();
        }
        #endregion

        #region Movement
        public static EMovementSpeed Speed => Entity.GetSpeed();

        /// <summary>
        /// Speed is stored on the entity, so the Speed property returns it on the next read.
        /// </summary>
        public static void SetSpeed(EMovementSpeed _speed)
        {
            Entity.SetSpeed(_speed);
        }
        #endregion

        #region Skill
        /// <summary>
        /// The arrays are returned as Entity.Skills provides them; this layer makes no copy.
        /// </summary>
        public static Enum<SkillTypes>[] SkillSlots => Entity.Skills.SkillSlots;
        public static Enum<SkillTypes>[] SkillSlotsHirelingPassive => Entity.Skills.SkillSlotsHirelingPassive;
        public static Enum<SkillTypes>[] SkillWheel => Entity.Skills.SkillWheel;
        public static bool CanBeSelected(Enum<SkillTypes> _type) => Entity.Skills.CanBeSelected(_type);
        public static bool Select(Enum<SkillTypes> _type) => Entity.Skills.Select(_type);
        public static Enum<SkillTypes> SelectedSkill => Entity.Skills.SelectedSkill;
        /// <summary>
        /// Skill queries and commands forward unchanged to Entity.Skills with the same arguments.
        /// </summary>
        public static bool Trigger(Enum<SkillTypes> _type, ISkillPayload _payload) => Entity.Skills.Trigger(_type, _payload);
        public static bool CanBeAborted(Enum<SkillTypes> _skillType) => Entity.Skills.CanBeAborted(_skillType);
        public static bool Abort(Enum<SkillTypes> _skillType) => Entity.Skills.Abort(_skillType);
        public static bool GetIsActive(Enum<SkillTypes> _type) => Entity.Skills.GetIsActive(_type);
        public static int GetActivityStart(Enum<SkillTypes> _type) => Entity.Skills.GetActivityStart(_type);
        public static int GetActivityEnd(Enum<SkillTypes> _type) => Entity.Skills.GetActivityEnd(_type);
        public static bool GetIsCoolingDown(Enum<SkillTypes> _type) => Entity.Skills.GetIsCoolingDown(_type);
        /// <summary>
        /// The availability flags are passed through the out parameter exactly as Entity.Skills
        /// sets them.
        /// </summary>
        public static bool CanBeTriggered(Enum<SkillTypes> _type, ISkillPayload _payload, out ESkillAvailabilityFlags _availabilityFlags) => Entity.Skills.CanBeTriggered(_type, _payload, out _availabilityFlags);
        public static int GetCoolDownStart(Enum<SkillTypes> _type) => Entity.Skills.GetCoolDownStart(_type);
        public static int GetCoolDownEnd(Enum<SkillTypes> _type) => Entity.Skills.GetCoolDownEnd(_type);
        public static ESkillState GetState(Enum<SkillTypes> _type) => Entity.Skills.GetState(_type);
        #endregion
    }
}
