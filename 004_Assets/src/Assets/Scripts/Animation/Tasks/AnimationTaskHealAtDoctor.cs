/*
 * Doctor healing task: one state sets ActionType to HealAtDoctor and plays the HealAtDoctor state
 * machine, while an automatic rotation added to that state turns the character toward the target
 * entity's game object. The task cannot be cancelled.
 */
using Assets.Scripts.Animation.States;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskHealAtDoctor : AnimationTaskBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.PlayerHealAtDoctor;
        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };
        public AnimationTaskHealAtDoctor()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskHealAtDoctor(AnimationTaskHealAtDoctor.Parameters _parameters)
            : base(_parameters)
        {
            // OnAddState returns the added state, which is kept here only to attach the rotation.
            var state = OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController,
                                            new ParameterValues { ActionType = ActionType.HealAtDoctor },
                                            AnimationStateMachineHashes.StateMachine_HealAtDoctor,
                                            "HealAtDoctor"));

            // The target's GameEntity is read once here, so changing TargetEntityId on the
            // parameters after construction does not retarget the rotation.
            var autoAnimationRotation = state.AddAutoAnimationRotation(_parameters.TargetEntityId.GameEntity);
            autoAnimationRotation.Speed = 2;
        }

        public class Parameters : AnimationTaskParameters
        {
            /// <summary>
            /// Must name the entity to turn toward before the task is built; the constructor reads
            /// it right away.
            /// </summary>
            public Mission.Logic.EntityId TargetEntityId { get; set; }
            public Parameters()
                : base(AnimationTaskType.PlayerHealAtDoctor)
            {
            }
        }

        #region Overridden methods

        public override AnimationTaskType TaskType
        {
            get
            {
                return AnimationTaskType.PlayerHealAtDoctor;
            }
        }

        public override bool CanCancel()
        {
            return false;
        }
        #endregion Overridden methods

        #region Helpers

        public static Parameters ParametersTemplate
        {
            get
            {
                return (Parameters)Properties.ParametersTemplate;
            }
        }

        #endregion Helpers
    }
}
