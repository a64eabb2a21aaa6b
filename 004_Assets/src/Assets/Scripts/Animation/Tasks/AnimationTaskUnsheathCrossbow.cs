/*
 * Draws a crossbow on the upper-body layer. OnEnter sets the attack range type from the
 * parameters, clears the stop-action flag, requests the UnsheathCrossbow upper-body action, gives
 * this task's layer full weight and subscribes to state entry and exit. Entering the
 * UnsheathCrossbowWithoutAim state clears the upper-body action, and leaving that state marks the
 * task finished. OnExit removes both handlers but leaves the layer weight and attack range as they
 * are.
 */
using FensaZa.Communication;
using Assets.Scripts.Animation;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskUnsheathCrossbow : AnimationTaskBase
    {
        #region Static

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.UpperBody,
            ParametersTemplate = new Parameters()
        };

        public const AnimationTaskType sTaskType = AnimationTaskType.UnsheathCrossbow;
        public override AnimationTaskType TaskType { get { return AnimationTaskType.UnsheathCrossbow; } }

        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        #endregion

        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.UnsheathCrossbow) {}

            public AttackRangeType AttackRangeType { get; set; }
        }

        /// <summary>
        /// Copied from the parameters at construction and read in OnEnter; a change made after
        /// OnEnter does not reach the animator.
        /// </summary>
        public AttackRangeType AttackRangeType { get; set; }

        public AnimationTaskUnsheathCrossbow() : this(ParametersTemplate) {}

        public AnimationTaskUnsheathCrossbow(Parameters _parameters) : base(_parameters)
        {
            AttackRangeType = _parameters.AttackRangeType;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            AnimationController.Animator.SetCurrentAttackRangeType(AttackRangeType);
            AnimationController.Animator.SetCurrentStopAction(false);
            AnimationController.Animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.UnsheathCrossbow);
            // The layer enum value is cast directly to the animator layer index, so ELayer values
            // must line up with the animator's layer order.
            AnimationController.Animator.SetLayerWeight((int)Layer, 1.0f);

            AnimationController.StateMachine.StateEntered += OnStateEntered;
            AnimationController.StateMachine.StateExited += OnStateExited;
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);

            AnimationController.StateMachine.StateEntered -= OnStateEntered;
            AnimationController.StateMachine.StateExited -= OnStateExited;
        }

        private void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _event)
        {
            // The action trigger is cleared as soon as this state starts, but the task finishes
            // only when the same state is left.
            if (_event.State.CompareNameHash(AnimationStateHashes.State_UnsheathCrossbowWithoutAim))
            {
                AnimationController.Animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.Invalid);
            }
        }

        private void OnStateExited(object _sender, AnimatorStateMachine.StateEventArgs _event)
        {
            if (_event.State.CompareNameHash(AnimationStateHashes.State_UnsheathCrossbowWithoutAim))
            {
                // Both handlers stay subscribed after finishing until OnExit removes them.
                IsFinished = true;
            }
        }
    }
}
