/*
 * Plays a participant's hit reaction. Start may divert at once to External (hit animation
 * forbidden by the CharacterCondition) or to Die (zero health). Otherwise it stops movement and
 * actions, picks a reaction and a direction, and sends them to the animator. Update re-sends them
 * until OnAnimatorStateEntered sees the reaction's wait machine; after that, later state entries
 * decide between Idle and External. End restores the animator speed and clears the reaction
 * parameters if the wait machine was never reached.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
    using Animation;
    using Assets.Scripts.Engine;
    using Mission;
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.StateMachines;
    using Assets.Scripts.Mission.Logic.States;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using UnityEngine;

    public class GetHitBehaviour : CombatBehaviour
    {
        // Fields

        private bool m_playedAnimation;
        private IReactAnimation m_reactAnimation;
        private Vector3 m_reactDirection;

        // Methods

        public GetHitBehaviour(CombatParticipant participant)
            : base(participant)
        {
        }

        // Properties

        public override ECombatBehaviourType BehaviourType
        {
            get { return ECombatBehaviourType.GetHit; }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);

            // Make sure the participant is known to be in combat, in the case of skills.
            this.Participant.KnowinglyInCombat = true;

            // Unpack parameters.
            CombatParticipant instigator = (CombatParticipant)_params[0];
            // Same layout as DieBehaviour: the instigator at index 0 and the react animation at
            // index 1; both are forwarded unchanged when switching to Die.
            IReactAnimation reactAnimation = (IReactAnimation)_params[1];

            Character character = this.Participant.Character;
            CharacterCondition charCond = Engine.Helpers.Cast<ICharacterConditionCarrier>(character.CharacterStateMachines).CharacterCondition;

            // Respect any combat animation cancel made by states of the CharacterCondition.
            if (!charCond.IsAnimationAllowed(CharacterCondition.EAnimAllowed.GetHit)) {
                this.Participant.SwitchBehaviour(ECombatBehaviourType.External);
                return;
            }

            // If the participant reacted with 0 health, then assume dead, and switch to the die behaviour.
            bool hasZeroHealth = CharacterHelper.GetHasZeroHealth(character);
            if (hasZeroHealth) {
                this.Participant.SwitchBehaviour(ECombatBehaviourType.Die, instigator, reactAnimation);
                return;
            }

            // Reset variables.
            this.Agent.ResetPath();
            this.Agent.velocity = Vector3.zero;
            this.Participant.LookAtDisable();
            this.Participant.CancelAction();
            this.Participant.AttackWasKillMove = false;
            // The direction comes from ReactionDirectionAngle, not the ReactionDirection used by
            // DieBehaviour; the sign of its z picks the facing below.
            this.m_reactDirection = CombatHelper.ReactionDirectionAngle(instigator.Character, this.Participant.Character);
            this.m_playedAnimation = false;

            // On the ground the given animation is ignored in favour of the on-ground hurt
            // reaction, which waits on the push-back machine.
            if (charCond.CurrentStateType == EStateType.CharacterCondition_Knockdowned) {
                this.m_reactAnimation =
                    new ReactAnimation() { AttackMelee = AttackMeleeType.Invalid, AttackMeleeDie = AttackMeleeType.Invalid, Reaction = ReactionType.GetHurtOnGround, ActionUpperBody = ActionTypeUpperBody.Invalid, WaitForHash = AnimationStateMachineHashes.StateMachine_PushBack, ReactionEvent = AnimatorEventType.Hit, ReactionDie = ReactionType.GetHurtOnGround };
            }
            else {
                if (this.m_reactDirection.z < 0.0f) {
                    // Faces the point mirrored through the participant, away from the instigator.
                    // With the participant at (0,0,0) and the instigator at (2,0,0), it faces
                    // (-2,0,0).
                    CharacterHelper.FacePosition(this.Participant, this.Participant.Position + (this.Participant.Position - instigator.Position), 0.0f);
                }

                this.m_reactAnimation = reactAnimation;
            }

            this.PlayReactAnimation();
        }

        public override void End()
        {
            base.End();

            // Reset the animator playback in case the time was warped for melee slow-mo.
            this.Animator.speed = 1.0f;

            // In case the animation was interrupted without reset from the AI, perform a reset.
            if (!this.m_playedAnimation) {
                this.Animator.SetCurrentReactionType(ReactionType.Invalid);
                this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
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
            // A new hit is accepted only after the current reaction has reached its wait machine;
            // IdleBehaviour.HandleAttack checks this before attacking this participant.
            return this.m_playedAnimation;
        }

        /// <summary>
        /// Leaves m_playedAnimation false, so Update re-sends these values each frame until the
        /// wait machine is entered.
        /// </summary>
        private void PlayReactAnimation()
        {
            this.Animator.SetCurrentGeneralState(GeneralState.Combat);
            this.Animator.SetCurrentReactionType(this.m_reactAnimation.Reaction);
            this.Animator.SetCurrentReactionDirectionX(this.m_reactDirection.x);
            this.Animator.SetCurrentReactionDirectionZ(this.m_reactDirection.z);
            this.Animator.SetCurrentMovementState(MovementState.Idle);
            this.Animator.SetCurrentAttackMeleeType(this.m_reactAnimation.AttackMelee);
            this.Animator.SetCurrentComboAttack(Flag.False);
            this.m_playedAnimation = false;
        }

        public override void OnAnimatorStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
        {
            // Machines are checked from the state's parent outward, and the first match ends the
            // walk; if nothing matches, the behaviour stays as it is.
            AnimatorStateMachineStatic.StateMachine currentStateMachine = _state.State.ParentStateMachine;
            while (currentStateMachine != null) {
                if (!this.m_playedAnimation) {
                    // Check if the state is the wait state for reacting animation.
                    if (currentStateMachine.CompareNameHash(this.m_reactAnimation.WaitForHash)) {
                        this.Animator.SetCurrentReactionType(ReactionType.Invalid);
                        this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
                        this.m_playedAnimation = true;
                        break;
                    }
                }
                else {
                    // Check if animator is back in combat wait or strafe state.
                    if (currentStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatWait) || currentStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_HighLowProfileWait) || currentStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatStrafe)) {
                        this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                        break;
                    }

                    // Check if animator is locked in the reaction state.
                    if (currentStateMachine.CompareNameHash(this.m_reactAnimation.WaitForHash)) {
                        break;
                    }

                    // Check if animator is still in the reaction state.
                    if (currentStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_Reaction)) {
                        // Still inside the reaction machine but not its wait machine, so control
                        // passes to External, which returns to Idle once a combat task plays.
                        this.Participant.SwitchBehaviour(ECombatBehaviourType.External);
                        break;
                    }
                }

                currentStateMachine = currentStateMachine.ParentStateMachine;
            }
        }
    }
}
