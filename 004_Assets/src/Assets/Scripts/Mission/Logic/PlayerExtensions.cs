/*
 * Extension methods on PlayerCharacter that read its state machines and stats to answer combat,
 * vision and alert questions, and that kill and revive the player. PrepareCombat passes its
 * simulate flag on to the interaction abort, and GetIsAttackable calls it with simulate set.
 * Revive restores vitality, health, alert level, roaming, skills, condition and temporary
 * protection buffs. FinalizeRevive separately resets the animator parameters and reattaches the
 * dropped weapon.
 */
using UnityEngine;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Audio;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic
{
    public static class PlayerExtensions
    {
        #region Combat

        /// <summary>
        /// Returns false for a player that is not alive. In simulate mode, a successful abort of
        /// interactions is enough to return true. Otherwise the result is true only when no
        /// PlayerMain transition is scheduled and the player is roaming, chased or in combat.
        /// AbortInteractions has been called in every case that gets past the vitality check.
        /// </summary>
        public static bool PrepareCombat(this PlayerCharacter _entity, bool _simulate = false)
        {
            var cannotCombat = _entity.PlayerCharacterStateMachines.CharacterVitality.CurrentStateType != EStateType.Character_Alive;
            if (cannotCombat)
            {
                return false;
            }
            
            var interactionsAborted = _entity.AssassinInteraction.AbortInteractions(_simulate);
            
            if (interactionsAborted && _simulate)
            {
                return true;
            }
            
            var isInCombat = _entity.PlayerCharacterStateMachines.PlayerMain.ScheduledStateType == EStateType.Invalid && (_entity.GetIsRoaming() || _entity.GetIsBeingChased() || _entity.GetIsInCombat());

            return isInCombat;
        }
        
       
        public static void UpdateVision (this PlayerCharacter _entity)
        {
            _entity.Vision.Activate();
        }

        /// <summary>
        /// Chased means at least one chasing enemy and no disguise, so a disguised player is never
        /// reported as chased.
        /// </summary>
        public static bool CheckBeingChased(this PlayerCharacter _entity)
        {
            var playerStats = _entity.PlayerStats;
            return playerStats.Get_int(StatTypes.EStatType.Player_ChasingEnemies) > 0 && !playerStats.Get_bool(StatTypes.EStatType.Player_Disguise);
        }

        /// <summary>
        /// Requires both an approach in progress and that the approach came from a tap.
        /// </summary>
        public static bool GetIsApproachingTappedPosition (this PlayerCharacter _entity, bool _recompute = false)
        {
            return _entity.GetIsApproachingPosition(_recompute) && _entity.PlayerEventHandler.ApproachPositionWasTapped;
        }

        public static bool GetIsApproachingPosition (this PlayerCharacter _entity, bool _recompute = false)
        {
            // _recompute asks the event handler to re-evaluate; otherwise its cached flag is read.
            return _recompute ? _entity.PlayerEventHandler.CheckIsApproachingPosition() : _entity.PlayerEventHandler.IsApproachingPosition;
        }

        public static Vector3 GetTargetPosition (this PlayerCharacter _entity)
        {
            return _entity.PlayerEventHandler.TargetPosition;
        }

        public static bool GetIsAttackable (this PlayerCharacter _entity)
        {
            return (_entity.PrepareCombat(true));
        }

        public static bool GetIsExposed (this PlayerCharacter _entity)
        {
            return _entity.PlayerCharacterStateMachines.PlayerAlertLevel.CurrentStateType == EStateType.CharacterAlertLevel_Exposed;
        }

        public static bool GetIsAnonymous (this PlayerCharacter _entity)
        {
            return _entity.PlayerCharacterStateMachines.PlayerAlertLevel.CurrentStateType == EStateType.CharacterAlertLevel_Anonymous;
        }

        public static bool GetIsUsingEagleEye(this PlayerCharacter _entity)
        {
            return _entity.PlayerCharacterStateMachines.PlayerVision.CurrentStateType == EStateType.PlayerVision_EagleEye;
        }

        public static void Die(this PlayerCharacter _entity)
        {
            // Kills through the scripted kill type, then plays a get-hit with zero direction and
            // the DownLeft melee type as the fall.
            CharacterHelper.KillCharacter(_entity, EKillType.Scripted);

            AnimationTaskManager taskManager = _entity.UnityComponentCache.AnimationController.TaskManager;
            AttackMeleeType fallEffect = AttackMeleeType.DownLeft;
            taskManager.CreateAnimationTaskGetHit(Vector3.zero, fallEffect, true);
        }

        public static bool Revive(this PlayerCharacter _entity)
        {
            // Only a dead player can be revived; any other vitality state fails Verify and returns
            // false before anything is changed.
            if (!Engine.Helpers.Verify(_entity.AssassinCharacterStateMachines.CharacterVitality.CurrentStateType == EStateType.Character_Dead))
            {
                return false;
            }

            AudioManager.Instance.EventManager.OnPlayerRevive();

            // health
            _entity.RefillHealth();

            // player stats
            _entity.PlayerCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Alive);
            // Notoriety is forced to zero, and roaming is entered only if the player is not
            // already roaming.
            _entity.PlayerCharacterStateMachines.PlayerAlertLevel.ForceNotoriety(0f);
            if (!_entity.GetIsRoaming())
            {
                _entity.EnterRoaming();
            }

            _entity.Skills.Respawn();

            // condition
            _entity.AssassinCharacterStateMachines.CharacterCondition.ExternalChange(EStateType.Invalid);

            // Both buffs are finite, with durations 100 and 50 as passed to BooleanOrBuff;
            // ProtectedFromDeath is instead set directly on the stats, with no duration.
            _entity.Buffs.AddBuff(new BooleanOrBuff(StatTypes.EStatType.Player_WasJustRevived, EBuffDurationType.Finite, 100, 0, true));
            _entity.Buffs.AddBuff(new BooleanOrBuff(StatTypes.EStatType.Player_Invulnerable,   EBuffDurationType.Finite, 50, 0, true));

            _entity.EntityStats.Set_bool(StatTypes.EStatType.Player_ProtectedFromDeath, true);

            MissionManager.Instance.Phase.Revive();

            _entity.Effects.OnEffectTrigger("RevivePlayer");

            return true;
        }

        public static void FinalizeRevive(this PlayerCharacter _entity)
        {
            AnimationController animController = _entity.UnityComponentCache.AnimationController;
            // Leaves the revive pose with a 0.01 crossfade to idle and disables root motion, then
            // returns each animator parameter to its neutral value and playback speed to 1.
            animController.TaskManager.CreateAnimationTaskIdleWithCrossfade(0.01f);
            animController.ApplyRootMotion = false;
            
            Animator animator = _entity.UnityComponentCache.Animator;
            animator.SetCurrentGeneralState(GeneralState.Default);
            animator.SetCurrentReactionType(ReactionType.Invalid);
            animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
            animator.SetCurrentLinkType(eLinkType.None);
            animator.SetCurrentLinkLength(0);
            animator.SetCurrentBankLeftRight(0);
            animator.SetCurrentMovementState(MovementState.Idle);
            animator.SetCurrentComboAttack(Flag.False);
            animator.SetCurrentStopAction(true);
            animator.speed = 1;
            
            _entity.PlayerCharacterStateMachines.CharacterDrawMeleeWeapon.ReattachDroppedWeapon();
        }
        #endregion

    }
}
