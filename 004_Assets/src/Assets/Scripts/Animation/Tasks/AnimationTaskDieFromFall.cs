/*
 * Plays the death that follows a fall by pushing the animator into a push-back reaction and
 * waiting for it to reach the reaction or die state machines. OnEnter turns on root motion, halts
 * the navigation agent if it is enabled, subscribes to StateEntered and sets the reaction
 * parameters. OnStateEntered climbs the entered state's parent state machines; the first time it
 * finds Reaction or Die it clears the reaction, resets the general state and finishes the task,
 * and any later state entry finishes it as well. OnExit clears a reaction still pending and calls
 * OnDispose, which removes the StateEntered handler. Each frame CorrectPosition is applied, and
 * the task cannot be cancelled.
 */
using Assets.Scripts.Animation;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskDieFromFall : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base (AnimationTaskType.DieFromFall)
            {

            }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.DieFromFall;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public override AnimationTaskType TaskType => AnimationTaskType.DieFromFall;

        public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

        /// <summary>
        /// Set once a state inside the Reaction or Die state machines is entered; OnExit then knows
        /// the reaction was already cleared.
        /// </summary>
        private bool m_stateReached;

        public AnimationTaskDieFromFall()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskDieFromFall(Parameters _parameters)
            : base(_parameters)
        {

        }

        public override void OnEnter()
        {
            base.OnEnter();
            AnimationController.ApplyRootMotion = true;
            // A disabled agent is left alone, since Stop and the update flags only matter while it
            // is enabled.
            if (AnimationController.Agent.enabled)
            {
                AnimationController.Agent.Stop();
                AnimationController.Agent.updatePosition = false;
                AnimationController.Agent.updateRotation = false;
            }
            // Removed in OnDispose, which OnExit calls, so the handler does not outlive the task.
            AnimationController.StateMachine.StateEntered += OnStateEntered;

            //define reaction attack class. If not, an attack class will be calculated based on input (makes problem in conjunction with animationTaskPushBack)
            AnimationController.Animator.SetCurrentReactionType(ReactionType.PushBack);
            AnimationController.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
            // A push-back aimed straight along negative Z, with no sideways part and zero jump
            // distance.
            AnimationController.Animator.SetCurrentReactionDirectionX(0);
            AnimationController.Animator.SetCurrentReactionDirectionZ(-1);
            AnimationController.Animator.SetCurrentJumpDistanceZ(0);
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);
            if (!m_stateReached)
            {
                //if the reaction is still set, and the animationtask is finished from the outside, the animationtask will set up the reaction animation again (bad!)
                AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
            }
            // Called here so the StateEntered handler is removed as soon as the task exits.
            OnDispose();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // Runs after the base update each frame.
            AnimationController.CorrectPosition();
        }

        void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
        {
            // Once the target state machine has been reached, any later state entry finishes the
            // task straight away.
            if (m_stateReached)
            {
                IsFinished = true;
                return;
            }

            // Checks each parent from the nearest upward; for Die > Fall > Land, entering Land
            // checks Fall and then Die, and matches on Die.
            for (AnimatorStateMachineStatic.StateMachine parentStateMachine = _state.State.ParentStateMachine; parentStateMachine != null; parentStateMachine = parentStateMachine.ParentStateMachine)
            {
                if (parentStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_Reaction) || parentStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_Die))
                {
                    AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
                    AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
                    // The flag is set together with IsFinished, so the next StateEntered call
                    // returns at the check above.
                    IsFinished = true;
                    m_stateReached = true;
                    break;
                }
            }
        }

        public override void OnDispose()
        {
            base.OnDispose();
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
        }

        /// <summary>
        /// Cannot be cancelled; it ends through OnStateEntered.
        /// </summary>
        public override bool CanCancel()
        {
            return false;
        }
    }
}
