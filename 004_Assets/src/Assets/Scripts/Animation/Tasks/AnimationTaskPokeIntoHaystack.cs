/*
 * Plays a single haystack search animation with an AnimationStatePlaySimple. The state gets
 * ActionType SearchHaystack, the SearchHaystack state machine hash, the name "PokeIntoHaystack"
 * and animator layer 1. The task itself runs on the base task layer. On enter it turns root motion
 * off after the base setup, and it cannot be cancelled. Its Parameters add nothing to the base
 * parameters.
 */
namespace Assets.Scripts.Animation.Tasks
{
    using Assets.Scripts.Animation.States;

    /// <summary>
    /// This task is called when TheAssassin is poking his hand into a haystack.
    /// </summary>
    public class AnimationTaskPokeIntoHaystack : AnimationTaskBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.PokeIntoHaystack;
        /// <summary>
        /// An animator layer index given to the animation state. It is separate from the task
        /// manager layer in Properties.
        /// </summary>
        private const int LayerIndex = 1;

        public AnimationTaskPokeIntoHaystack() : this(ParametersTemplate) { }

        public AnimationTaskPokeIntoHaystack(Parameters _parameters) : base(_parameters)
        {
            OnAddState(
                new AnimationStatePlaySimple(_parameters.AnimationController,
                new ParameterValues { ActionType = ActionType.SearchHaystack },
                AnimationStateMachineHashes.StateMachine_SearchHaystack, "PokeIntoHaystack", LayerIndex)
            );
        }

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        #region AnimationTask implementation

        public override AnimationTaskType TaskType { get { return AnimationTaskType.PokeIntoHaystack; } }

        #endregion

        #region Parameters

        public static new Parameters ParametersTemplate
        {
            get
            {
                return (Parameters)Properties.ParametersTemplate;
            }
        }

        #endregion

        /// <summary>
        /// We don't want root motion to make a difference with the character position.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            // This is set after base.OnEnter, so it overrides whatever root motion setting the
            // base enter leaves.
            this.AnimationController.ApplyRootMotion = false;
        }

        /// <summary>
        /// The task cannot be canceled.
        /// </summary>
        /// <returns>Returns false</returns>
        public override bool CanCancel()
        {
            // Once started, the poke always plays through, since other tasks cannot cancel it.
            return false;
        }

        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
                : base(AnimationTaskType.PokeIntoHaystack)
            {
            }
        }
    }
}
