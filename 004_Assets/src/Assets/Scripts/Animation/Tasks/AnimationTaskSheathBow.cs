using Assets.Scripts.Animation.States;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    /// <summary>
    /// Sheathes the bow by making the base layer leave the CombatRangeBow state machine. It
    /// finishes at once if that machine is not active.
    /// </summary>
    internal class AnimationTaskSheathBow : AnimationTaskBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.SheathBow;
        public static readonly AnimationTaskProperties Properties =
            new AnimationTaskProperties()
            {
                Layer = AnimationTaskManager.ELayer.Base,
                ParametersTemplate = new Parameters()
            };

        public AnimationTaskSheathBow()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskSheathBow(Parameters _parameters)
          : base(_parameters)
        {
            BowAnimator = _parameters.BowAnimator;
        }

        public override AnimationTaskType TaskType
        {
            get
            {
                return AnimationTaskType.SheathBow;
            }
        }

        public static Parameters ParametersTemplate
        {
            get
            {
                return (Parameters)Properties.ParametersTemplate;
            }
        }

        public Animator BowAnimator { get; set; }

        public override void OnEnter()
        {
            base.OnEnter();

            // We use the CombatRangeBow statemachine because that's the only one with a WeaponState parameter
            if (this.AnimationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base) ==
                AnimationStateMachineHashes.StateMachine_CombatRangeBow.NameHash)
            {
                // To return to a NPC's default behavior, the IdleType has to be Neutral and the MovementState has to be Idle. Otherwise the NPC will watch for enemies instead of continuing his daily business. That's not what we want.
                this.AnimationController.Animator.SetCurrentIdleType(IdleType.Neutral);
                this.AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
                // Both the character and bow animators get the stop action. BowAnimator must
                // therefore be set whenever this branch can run.
                OnEnterSetParameters(this.AnimationController.Animator);
                OnEnterSetParameters(BowAnimator);

                // Finish the AnimationTask when the CombatRangeBow statemachine has exited.
                this.AnimationController.StateMachine.StateMachineExited += OnCombatRangeBowExited;
            }
            else
            {
                // Nothing to do. Weapon is already
                // sheathed.
                IsFinished = true;
            }
        }

        public override bool CanCancel()
        {
            return true;
        }

        public override void OnDispose()
        {
            base.OnDispose();

            // Also covers cancellation before the exit event. Removing a handler that is not
            // attached has no effect on a C# event.
            this.AnimationController.StateMachine.StateMachineExited -= OnCombatRangeBowExited;
        }

        private void OnCombatRangeBowExited(object _sender, AnimatorStateMachine.StateMachineEventArgs _e)
        {
            // The event fires for every state machine that exits, so only CombatRangeBow ends the
            // task.
            if (_e.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatRangeBow))
            {
                this.AnimationController.StateMachine.StateMachineExited -= OnCombatRangeBowExited;
                IsFinished = true;
            }
        }

        private void OnEnterSetParameters(Animator _animator)
        {
            // Stop being horizontal and stop any other action
            _animator.SetCurrentStopAction(true);
        }

        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
              : base(AnimationTaskType.SheathBow)
            {
            }

            public Animator BowAnimator { get; set; }
        }
    }
}
