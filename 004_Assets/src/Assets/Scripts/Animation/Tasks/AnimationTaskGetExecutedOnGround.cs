/*
 * Task that plays the ground execution reaction: its single state sets ReactionType to
 * GetExecutedOnGround and plays the GetKilledCombo_02 state. Ending and cancelling are not
 * overridden here, so they follow the base task.
 */
using Assets.Scripts.Animation.States;

namespace Assets.Scripts.Animation.Tasks
{
    class AnimationTaskGetExecutedOnGround : AnimationTaskBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.GetExecutedOnGround;
        /// <summary>
        /// One Parameters object on the base layer acts as the template that the getter below casts
        /// back.
        /// </summary>
        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };
        /// <summary>
        /// Tasks built this way share that one template object, including whatever
        /// AnimationController it holds.
        /// </summary>
        public AnimationTaskGetExecutedOnGround()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskGetExecutedOnGround(AnimationTaskGetExecutedOnGround.Parameters _parameters)
            : base(_parameters)
        {
            // The parameter values given here are what the state writes to the animator; the last
            // argument is the state's display name.
            OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController,
                                                    new ParameterValues { ReactionType = ReactionType.GetExecutedOnGround },
                                                    AnimationStateHashes.State_GetKilledCombo_GetKilledCombo_02,
                                                    "Get Killed Combo 02"));
        }

        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
                : base(AnimationTaskType.GetExecutedOnGround)
            {
            }
        }

        #region Overridden methods

        public override AnimationTaskType TaskType
        {
            get
            {
                return AnimationTaskType.GetExecutedOnGround;
            }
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
