/*
 * Plays the reaction of an enemy being seduced as a single simple state in the EnemySeduced state
 * machine, with a GetSeduced reaction, neutral idle and idle movement, linked to a partner
 * animator through AnimatorNpcId. OnEnter saves the root-motion setting, turns root motion on and
 * clears the animator's stop-action flag. OnExit restores root motion and sets the flag again. The
 * task may be cancelled at any time.
 */
using Assets.Scripts.Animation.States;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskEnemySeduced : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.EnemySeduced)
            {
            }

            /// <summary>
            /// Passed to the state as the animator NPC id.
            /// </summary>
            public int AnimatorNpcId { get; set; }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.EnemySeduced;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public override AnimationTaskType TaskType => AnimationTaskType.EnemySeduced;

        public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

        /// <summary>
        /// Root-motion setting saved in OnEnter and restored in OnExit.
        /// </summary>
        bool m_rootMotion;

        public AnimationTaskEnemySeduced()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskEnemySeduced(Parameters _parameters)
            : base(_parameters)
        {
            OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController, new ParameterValues()
            {
                ReactionType = ReactionType.GetSeduced,
                IdleType = IdleType.Neutral,
                MovementState = MovementState.Idle,
                AnimatorNpcId = _parameters.AnimatorNpcId
            },
            AnimationStateMachineHashes.StateMachine_EnemySeduced,
            @"EnemySeduced")); 
        }

        public override void OnEnter()
        {
            base.OnEnter();
            m_rootMotion = AnimationController.ApplyRootMotion;
            AnimationController.ApplyRootMotion = true;
            // Cleared while the reaction plays and set again in OnExit, so it is set whether the
            // task ends normally or is cancelled.
            AnimationController.Animator.SetCurrentStopAction(false);
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);
            AnimationController.ApplyRootMotion = m_rootMotion;
            AnimationController.Animator.SetCurrentStopAction(true);
        }

        /// <summary>
        /// Always cancellable.
        /// </summary>
        public override bool CanCancel()
        {
            return true;
        }
    }
}
