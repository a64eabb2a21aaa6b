/*
 * Sheaths a crossbow on the upper-body layer. It relies on the simple upper-body base for the
 * fade-out and for finishing when the sheath state is left, and it also finishes as soon as the
 * state with no upper-body animation is entered.
 */
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskSheathCrossbow : AnimationTaskSimpleUpperbodyBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.SheathCrossbow;
        public static readonly AnimationTaskProperties Properties =
            new AnimationTaskProperties()
            {
                Layer = AnimationTaskManager.ELayer.UpperBody,
                ParametersTemplate = new Parameters()
            };

        public AnimationTaskSheathCrossbow()
            : this(ParametersTemplate)
        {
        }

        /// <summary>
        /// No action type is requested and the fade-in factor is 0 with EFade.Out, so the base
        /// neither zeroes nor fades in the layer weight; the layer only fades out over 0.3 of the
        /// state length, capped at 1 s.
        /// </summary>
        public AnimationTaskSheathCrossbow(Parameters _parameters)
          : base(_parameters, ActionTypeUpperBody.Invalid, AnimationStateHashes.State_SheathCrossbow, 0f, 0.3f, EFade.Out)
        {
        }

        public override AnimationTaskType TaskType
        {
            get
            {
                return AnimationTaskType.SheathCrossbow;
            }
        }

        public static Parameters ParametersTemplate
        {
            get
            {
                return (Parameters)Properties.ParametersTemplate;
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();

            Animator animator = AnimationController.Animator;
            // Stops the current action and clears the ranged attack type so the crossbow stance is
            // left.
            animator.SetCurrentStopAction(true);           
            animator.SetCurrentAttackRangeType(AttackRangeType.Invalid);
            // Second completion path, beside the base's exit handler; OnDispose removes it.
            AnimationController.StateMachine.StateEntered += OnStateEnteredAdditional;
        }

        void OnStateEnteredAdditional(object _sender, AnimatorStateMachine.StateEventArgs _event)
        {
            if (_event.State.CompareNameHash(AnimationStateHashes.State_NoUpperBodyAnim))
            {
                AnimationController.Animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.Invalid);
                IsFinished = true;
            }

        }

        public override void OnDispose()
        {
            base.OnDispose();

            AnimationController.StateMachine.StateEntered -= OnStateEnteredAdditional;
        }

        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
              : base(AnimationTaskType.SheathCrossbow)
            {
            }
        }
    }
}
