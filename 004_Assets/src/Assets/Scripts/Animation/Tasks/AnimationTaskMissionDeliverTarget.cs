/*
 * Plays the receive-item animation for the character taking a delivered item; the task runs on the
 * upper-body layer and cannot be canceled. OnEnter raises the upper-body layer weight to 1 so that
 * the receive state shows over the base layer, and OnExit drops it back to 0 so that the layer
 * stops overriding later animations.
 */
using Assets.Scripts.Animation.States;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskMissionDeliverTarget : AnimationTaskBase
    {
        /// <summary>
        /// Defines the type of this task.
        /// </summary>
        public const AnimationTaskType sTaskType = AnimationTaskType.MissionDeliverTarget;
        /// //////////////////////////////////////////////////
        // STATIC SHARED PART
        /// <summary>
        /// Properties and Factory for this task.
        /// </summary>
        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.UpperBody,
            ParametersTemplate = new Parameters(),
        };

        /// <inheritdoc />
        public override AnimationTaskType TaskType { get { return AnimationTaskType.MissionDeliverTarget; } }

        /// <summary>
        /// Parameters get/set for parameters that allow on updating
        /// </summary>
        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        // END OF STATIC SHARED PART
        /// //////////////////////////////////////////////////
        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
                : base(global::AnimationTaskType.MissionDeliverTarget)
            {
            }
        }

        public AnimationTaskMissionDeliverTarget()
            : this(ParametersTemplate)
        {
            
        }

        public AnimationTaskMissionDeliverTarget(Parameters _parameters)
            : base(_parameters)
        {
            // Sets the upper-body action type and uses the ReceiveItem state machine, so the base
            // layer's movement can keep playing underneath.
            OnAddState<AnimationStatePlaySimple>(new AnimationStatePlaySimple(_parameters.AnimationController, 
                new ParameterValues() { ActionTypeUpperBody = ActionTypeUpperBody.ReceiveItem }, 
                AnimationStateHashes.StateMachine_ReceiveItem, "Receive"));
        }
        
        public override bool CanCancel()
        {
            return false;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // The layer enum is cast directly to an animator layer index, so ELayer.UpperBody must
            // match the animator's layer order.
            AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.UpperBody, 1.0f);
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);
            // Runs on cancel as well, so the layer weight is reset even when the task ends early.
            AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.UpperBody, 0.0f);
        }
    }
}
