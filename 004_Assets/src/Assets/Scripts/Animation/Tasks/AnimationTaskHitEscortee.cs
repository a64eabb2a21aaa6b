/*
 * Plays a melee hit on an escortee. OnEnter sets combat state, idle movement, an up-left melee
 * attack with no combo, and subscribes to state machine exits. The task finishes when the melee
 * attack state machine exits. OnExit restores the default general state, clears the attack type,
 * resets animator speed to 1 and unsubscribes.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Combat;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    class AnimationTaskHitEscortee : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.HitEscortee) { }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.HitEscortee;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public AnimationTaskHitEscortee () : this(ParametersTemplate) {}
       
        public AnimationTaskHitEscortee (Parameters _parameters) : base(_parameters) {}
        
        public override AnimationTaskType TaskType { get { return AnimationTaskType.HitEscortee; } }

        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        public override void OnEnter () {
            base.OnEnter();

            this.AnimationController.Animator.SetCurrentGeneralState(GeneralState.Combat);
            this.AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
            this.AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);

            this.AnimationController.Animator.SetCurrentAttackMeleeType(AttackMeleeType.UpLeft);
            this.AnimationController.Animator.SetCurrentComboAttack(Flag.False);

            this.AnimationController.StateMachine.StateMachineExited += OnStateMachineExited;
        }

        public override void OnExit(bool _isCanceled) {
            base.OnExit(_isCanceled);

            this.AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
            this.AnimationController.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
            this.AnimationController.Animator.SetCurrentComboAttack(Flag.False);

            // Animator speed is reset here, in case it was changed during the attack.
            this.AnimationController.Animator.speed = 1.0f;
            this.AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
        }

        public void OnStateMachineExited (object _sender, AnimatorStateMachine.StateMachineEventArgs _stateMachineEventArgs) {
                // Any exit of the melee attack state machine finishes the task.
                if (_stateMachineEventArgs.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_AttackMelee)) {
                    IsFinished = true;
                }
            }
    }
}
