/*
 * Plays a participant's death. Start marks it dead, stops its nav agent and current action, and
 * picks a death reaction. PlayReactAnimation writes that reaction into the animator and is
 * repeated every Update until OnAnimatorStateEntered sees a kill state; it then clears the
 * reaction parameters and takes the participant out of combat. React always returns false, so
 * IdleBehaviour.HandleAttack will not start an attack on a dying participant.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
    using Animation;
    using Assets.Scripts.Engine;
    using Mission;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.StateMachines;
    using Assets.Scripts.Mission.Logic.States;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using UnityEngine;

    public class DieBehaviour : CombatBehaviour
    {
        /// <summary>
        /// Becomes true once a kill state is entered, or at once when there is no animation to
        /// play; while it is false, Update re-sends the animator parameters.
        /// </summary>
        private bool m_playedAnimation;
        private IReactAnimation m_reactAnimation;
        private Vector3 m_reactDirection;

        public DieBehaviour(CombatParticipant participant)
            : base(participant)
        {
            this.m_playedAnimation = false;
        }

        public override ECombatBehaviourType BehaviourType
        {
            get { return ECombatBehaviourType.Die; }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);

            // Unpack parameters.
            CombatParticipant instigator = (CombatParticipant)_params[0];
            // _params must hold the instigator at index 0 and the react animation at index 1; the
            // animation may be null.
            this.m_reactAnimation = (IReactAnimation)_params[1];

            this.Agent.enabled = false;
            this.Participant.IsDead = true;
            this.Participant.CancelAction();
            this.Participant.AttackWasKillMove = false;
            this.Participant.LookAtDisable();

            // When the player dies, make sure the kill token mode is turned off.
            if (this.Participant.Character == LogicMain.PlayerEntity) {
                CombatHelper.ExitKillTokenMode(false);
            }

            this.Participant.EnableParry = false;

            // With no animation the participant leaves combat immediately and is marked played, so
            // Update and OnAnimatorStateEntered do nothing more.
            if (this.m_reactAnimation == null) {
                this.Participant.ExitCombat();
                this.m_playedAnimation = true;
            }
            else if (CharacterHelper.GetIsKnockdowned(this.Participant.Character)) {
                this.m_reactAnimation =
                    new ReactAnimation() { AttackMelee = AttackMeleeType.Invalid, AttackMeleeDie = AttackMeleeType.Invalid, Reaction = ReactionType.GetHurtOnGround, ActionUpperBody = ActionTypeUpperBody.Invalid, WaitForHash = AnimationStateMachineHashes.StateMachine_PushBack, ReactionEvent = AnimatorEventType.Hit, ReactionDie = ReactionType.GetHurtOnGround };
                this.PlayReactAnimation();
            }
            else {
                this.m_reactDirection = CombatHelper.ReactionDirection(instigator.Character, this.Participant.Character);
                // A negative z from ReactionDirection replaces the given animation with a
                // push-back reaction. Otherwise the participant turns toward the instigator and
                // keeps the given animation.
                if (this.m_reactDirection.z < 0.0f) {
                    this.m_reactAnimation =
                        new ReactAnimation() { AttackMelee = AttackMeleeType.Invalid, AttackMeleeDie = AttackMeleeType.Invalid, Reaction = ReactionType.PushBack, ActionUpperBody = ActionTypeUpperBody.Invalid, WaitForHash = AnimationStateMachineHashes.StateMachine_PushBack, ReactionEvent = AnimatorEventType.Hit, ReactionDie = ReactionType.PushBack };
                }
                else {
                    CharacterHelper.FacePosition(this.Participant, instigator.Position, 0.0f);
                }
                this.PlayReactAnimation();
            }
        }

        public override void Update()
        {
            if (!this.m_playedAnimation) {
                this.PlayReactAnimation();
            }
        }

        public override bool React(CombatParticipant _source, params object[] _params)
        {
            return false;
        }

        /// <summary>
        /// Leaves m_playedAnimation false, so it runs again on each Update until a kill state is
        /// entered. Before it is set, the death melee type is passed through
        /// CombatHelper.DieAnimationDirection together with the stored direction.
        /// </summary>
        public void PlayReactAnimation()
        {
            this.Animator.SetCurrentMovementState(MovementState.Idle);
            this.Animator.SetCurrentReactionType(this.m_reactAnimation.ReactionDie);
            this.Animator.SetCurrentJumpDistanceZ(0.4f);
            this.Animator.SetCurrentReactionDirectionX(this.m_reactDirection.x);
            this.Animator.SetCurrentReactionDirectionZ(this.m_reactDirection.z);
            AttackMeleeType adjustedAttackMeleeType = CombatHelper.DieAnimationDirection(this.m_reactAnimation.AttackMeleeDie, this.m_reactDirection);
            this.Animator.SetCurrentAttackMeleeType(adjustedAttackMeleeType);
            this.Animator.SetCurrentComboAttack(Flag.False);
            this.Animator.SetCurrentStopAction(false);
            this.m_playedAnimation = false;
        }

        public override void OnAnimatorStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
        {
            // There is nothing to watch once the kill was seen or when no animation is playing.
            if (this.m_playedAnimation || this.m_reactAnimation == null) {
                return;
            }

            bool isKilled = false;

            // When waiting on the push-back machine (both replacement reactions built in Start
            // do), the kill is the entry into any state listed in States_PushBackHurt.
            if (this.m_reactAnimation.WaitForHash.NameHash == AnimationStateMachineHashes.StateMachine_PushBack.NameHash) {
                isKilled = AnimationStateHashes.IsStateContainedInArray(_state.State, AnimationStateHashes.States_PushBackHurt);
            }
            else {
                // Otherwise the code walks outward from the state's parent machine, and any
                // enclosing Die or GetKilledCombo machine counts as a kill.
                AnimatorStateMachineStatic.StateMachine currentStateMachine = _state.State.ParentStateMachine;
                while (currentStateMachine != null) {
                    if (currentStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_Die)|| currentStateMachine.CompareNameHashNoSanityCheck(AnimationStateMachineHashes.StateMachine_GetKilledCombo)) {
                        isKilled = true;
                        break;
                    }
                    currentStateMachine = currentStateMachine.ParentStateMachine;
                }
            }

            if (isKilled) {
                // Clearing the reaction and attack type stops the animator from being driven into
                // the reaction again. ExitCombat is skipped if the participant has already left
                // combat.
                this.Animator.SetCurrentReactionType(ReactionType.Invalid);
                this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);

                bool shouldExitCombat = this.Participant.IsInCombat;
                if (shouldExitCombat) {
                    this.Participant.ExitCombat();
                }

                this.m_playedAnimation = true;
            }
        }
    }
}
