/*
 * Plays the courtesan's seduce action as a single simple state in the CourtesanSeduce state
 * machine, tied to a partner animator through AnimatorNpcId. OnEnter turns on root motion, stops
 * the navigation agent from moving or rotating the character, and clears the animator's
 * stop-action flag. OnExit sets that flag again. The task may be cancelled at any time.
 */
using Assets.Scripts.Animation.States;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskCourtesanSeduce : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.CourtesanSeduce)
            {
            }

            /// <summary>
            /// Passed to the state as the animator NPC id.
            /// </summary>
            public int AnimatorNpcId { get; set; }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.CourtesanSeduce;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters(),
        };

        public override AnimationTaskType TaskType => AnimationTaskType.CourtesanSeduce;

        public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

        public AnimationTaskCourtesanSeduce()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskCourtesanSeduce(Parameters _parameters)
            : base(_parameters)
        {
            // One simple state with the Seduce action, a neutral idle and an idle movement state,
            // played inside the CourtesanSeduce state machine.
            OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController, new ParameterValues()
            {
                ActionType = ActionType.Seduce,
                IdleType = IdleType.Neutral,
                MovementState = MovementState.Idle,
                AnimatorNpcId = _parameters.AnimatorNpcId
            },
            AnimationStateMachineHashes.StateMachine_CourtesanSeduce,
            @"CourtesanSeduce"));
        }

        public override void OnEnter()
        {
            base.OnEnter();
            AnimationController.ApplyRootMotion = true;
            AnimationController.Agent.updatePosition = false;
            AnimationController.Agent.updateRotation = false;
            // Cleared while the task runs and set again in OnExit, so the animator is flagged to
            // stop the action once the task ends, whether cancelled or not.
            AnimationController.Animator.SetCurrentStopAction(false);
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);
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
