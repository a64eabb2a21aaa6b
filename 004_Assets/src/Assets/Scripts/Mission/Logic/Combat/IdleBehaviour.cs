/*
 * Default in-combat behaviour. Each Update first lets an NPC flee when allowed. Otherwise it keeps
 * the weapon drawn, picks the closest target when none is set, faces and approaches it with an
 * adjusted animator speed, strafes, and follows the nav agent. Act turns the queued action into a
 * switch to Attack or Taunt once range, timing and the target's own React allow it. React always
 * returns true, so an idle participant can always be attacked.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
    using Animation;
    using Assets.Scripts.Engine;
    using Mission;
    using Assets.Scripts.Mission.Logic.States;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using UnityEngine;

    public class IdleBehaviour : CombatBehaviour
    {
        public IdleBehaviour(CombatParticipant participant)
            : base(participant)
        {
        }

        public override ECombatBehaviourType BehaviourType
        {
            get
            {
                return ECombatBehaviourType.Idle;
            }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);

            // Make sure the participant is known to be in combat, in the case of skills.
            this.Participant.KnowinglyInCombat = true;

            this.Animator.SetCurrentGeneralState(GeneralState.Combat);
            this.Animator.SetCurrentMovementState(MovementState.Idle);
            this.Animator.SetCurrentReactionType(ReactionType.Invalid);
            this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
            this.Animator.SetCurrentComboAttack(Flag.False);

            this.Participant.TryUnsheathMelee();

            if (this.Participant.IsPlayer) {
                // Only the player loses an InitAnonymousBonus buff on entering Idle.
                this.Participant.Character.Buffs.RemoveBuffs(EBuffType.InitAnonymousBonus, 1);
            }

            this.Agent.ResetPath();
        }

        public override void Update()
        {
            // When fleeing starts, the participant has already left combat, so the rest of the
            // update is skipped.
            bool fleeing = this.TryFleeFromCombat();
            if (fleeing) {
                return;
            }

            this.Participant.TryUnsheathMelee();
            this.FindNextTarget();
            this.ApproachNextTarget();
            this.Strafe();
            this.Participant.FollowAgent();
        }

        private bool TryFleeFromCombat()
        {
            // Only NPCs flee, and only when they want to and the controller allows it.
            if (this.Participant.IsPlayer || !this.Participant.WantsToFlee || !this.CombatController.IsFleeingAllowed) {
                return false;
            }

            CombatHelper.EscapeKillTokenChance();
            CombatHelper.StartFleeing(this.Participant.Character, FleeingConditionState.Reason.Fleeing);
            this.Participant.ExitCombat();
            return true;
        }

        public override bool Act()
        {
            // Three checks must pass before the queued action is looked at: weapon drawn, a target
            // set, and PlayerExitCombatMode still Invalid.
            if (!this.Participant.IsWeaponUnsheathed()) {
                return false;
            }

            CombatParticipant target = this.Participant.NextTarget;
            if (target == null) {
                return false;
            }

            if (this.CombatController.PlayerExitCombatMode != ExitCombatMode.Invalid) {
                return false;
            }

            bool actPerformed = false;
            // Only Attack and Taunt queued actions can act; any other type returns false.
            switch (this.Participant.ActionQueuedType) {
                case CombatParticipant.EActionQueuedType.Attack:
                    actPerformed = this.HandleAttack();
                    break;
                case CombatParticipant.EActionQueuedType.Taunt:
                    actPerformed = this.HandleTaunt();
                    break;
                default:
                    break;
            }
            return actPerformed;
        }

        private bool HandleAttack()
        {
            // Outside the min–max attack distance window, the participant moves toward its desired
            // position and does not attack this frame.
            if (!this.Participant.InAttackDistanceMax() || !this.Participant.InAttackDistanceMin()) {
                this.Participant.MoveToPosition(this.Participant.DesiredPosition, false);
                return false;
            }

            // The attack waits while WarningEndTime is still later than the current time.
            if (this.Participant.WarningEndTime > LogicMain.CurrentTime) {
                return false;
            }

            if (!this.Participant.NextTarget.ActiveBehaviour.React(this.Participant)) {
                // If the target cannot react, no normal attack should ever be initialized.
                return false;
            }

            // Returning true reports that the action was performed through the switch to Attack.
            this.Participant.SwitchBehaviour(ECombatBehaviourType.Attack, false);
            return true;
        }

        private bool HandleTaunt()
        {
            // The local holds CanTaunt's result: Taunt starts, and true is returned, only when
            // taunting is possible.
            bool cantTaunt = this.Participant.CanTaunt();
            if (cantTaunt) {
                this.Participant.SwitchBehaviour(ECombatBehaviourType.Taunt);
            }
            return cantTaunt;
        }

        public override bool React(CombatParticipant _source, params object[] _params)
        {
            // Idle participants should always react, and initiate combat.
            return true;
        }

        private void FindNextTarget()
        {
            if (this.Participant.NextTarget == null) {
                this.CombatController.FindClosestTarget(this.Participant);
            }
        }

        private void ApproachNextTarget()
        {
            if (this.Participant.NextTarget != null) {
                // The animator speed is only changed while the controller enables the boost;
                // otherwise it keeps its last value.
                if (this.CombatController.EnableSpeedBoost) {
                    float speedBoostFactor;

                    if (this.Participant.IsPlayer) {
                        // For the player, speed drops with strafing. With SpeedReduceFactor 0.3
                        // and StrafingFactor 1, the factor is -0.3 and the animator runs at 0.7.
                        speedBoostFactor = this.CombatController.SpeedReduceFactor;
                        speedBoostFactor *= -AcierInputHandler.Instance.CombatInterpreter.StrafingFactor;
                    }
                    else {
                        speedBoostFactor = this.CombatController.SpeedBoostFactor;
                        // An NPC with a queued action or skill gets the full boost. Otherwise the
                        // boost scales with path distance between the thresholds: thresholds 2 and
                        // 6 at distance 4 give 0.5, so a 0.4 boost gives a speed of 1.2.
                        if (!this.Participant.ActionOrSkillQueued) {
                            float factor = Mathf.InverseLerp(this.CombatController.SpeedBoostThresholdMin, this.CombatController.SpeedBoostThresholdMax, this.Participant.TargetPathDistance);
                            speedBoostFactor *= Mathf.Clamp01(factor);
                        }
                    }

                    this.Animator.speed = 1.0f + speedBoostFactor;
                }

                Vector3 target = this.Participant.NextTarget.Position;
                CharacterHelper.FacePosition(this.Participant, target, 0.1f);
                this.Participant.LookAtPosition(this.Participant.NextTarget.PositionEyes);

                // Only NPCs without a queued action are steered here; this method never moves the
                // player.
                if (!this.Participant.IsPlayer && !this.Participant.ActionQueued) {
                    this.Participant.MoveToPosition(this.Participant.DesiredPosition, false);
                }
            }
            else {
                this.Participant.LookAtDisable();
            }

        }

        private bool IsAttackBehaviour(ECombatBehaviourType _type)
        {
            return _type == ECombatBehaviourType.Attack ||
                _type == ECombatBehaviourType.SkillAct;
        }
    }
}
