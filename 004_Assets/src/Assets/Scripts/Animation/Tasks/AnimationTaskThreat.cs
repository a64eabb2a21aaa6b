/*
 * Makes a character threaten a target. The constructor sets up two rotations so the character and
 * the target turn toward each other, and can start a random threat animation right away. Threat()
 * subscribes to state-machine entries, picks a random animator NPC id between the two constants
 * and sets the Threat action; entering the Threaten state machine clears the action and
 * unsubscribes. OnEnter sets combat general state and idle movement, while OnExit and OnDispose
 * both unsubscribe, and OnExit also restores the default general state and clears the action.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    class AnimationTaskThreat : AnimationTaskBase
    {
        #region Static

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
            {
                Layer = AnimationTaskManager.ELayer.Base,
                ParametersTemplate = new Parameters()
            };

        public const AnimationTaskType sTaskType = AnimationTaskType.Threat;
        public override AnimationTaskType TaskType { get { return AnimationTaskType.Threat; } }

        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        #endregion

        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.Threat) { }

            public IGameEntity TargetEntity { get; set; }

            public bool PlayRandomThreat { get; set; }
        }

        /// <summary>
        /// Bounds passed to LogicMain.Random.Rand when the animator NPC id is picked.
        /// </summary>
        public const int MinAnimatorNpcId = 1;
        public const int MaxAnimatorNpcId = 3;

        public AnimationTaskThreat() : this(ParametersTemplate) {}

        public AnimationTaskThreat(Parameters _parameters) : base(_parameters)
        {
            // The first rotation turns this controller's entity toward the target, at speed 2 with
            // FireAndForget set.
            var rotation = new AutoAnimationRotationToTarget(
                AnimationController.EntityId.GameEntity,
                _parameters.TargetEntity);

            rotation.Speed = 2f;
            rotation.FireAndForget = true;

            // The variable is reused for the reverse rotation, turning the target toward this
            // entity with the same speed and FireAndForget setting.
            rotation = new AutoAnimationRotationToTarget(
                _parameters.TargetEntity,
                AnimationController.EntityId.GameEntity);

            rotation.Speed = 2f;
            rotation.FireAndForget = true;

            // With PlayRandomThreat false the task only rotates and sets combat state, without
            // starting an action.
            if (_parameters.PlayRandomThreat)
            {
                // Runs from the constructor, so the NPC id and action are set on the animator
                // before OnEnter.
                Threat();
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();

            OnEnterSetParameters(AnimationController.Animator);
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);

            // Removes the handler here in case the Threaten machine was never entered; OnDispose
            // does the same for the disposal path.
            AnimationController.StateMachine.StateMachineEntered
                -= OnThreatAnimEntered;

            OnExitSetParameters(AnimationController.Animator);
        }

        public override void OnDispose()
        {
            base.OnDispose();

            AnimationController.StateMachine.StateMachineEntered
                -= OnThreatAnimEntered;
        }

        public override bool CanCancel()
        {
            return true;
        }

        private void Threat()
        {
            AnimationController.StateMachine.StateMachineEntered
                += OnThreatAnimEntered;

            Animator animator = AnimationController.Animator;
            // The id is drawn again each time Threat runs, so repeated threats can use different
            // animator NPC ids.
            int npcId = LogicMain.Random.Rand(MinAnimatorNpcId, MaxAnimatorNpcId);

            animator.SetCurrentNpcId(npcId);
            animator.SetCurrentActionType(ActionType.Threat);
        }

        private void OnThreatAnimEntered(object _sender,
            AnimatorStateMachine.StateMachineEventArgs _stateMachineEventArgs)
        {
            // Resets the action as soon as the threat animation's state machine is entered, then
            // removes itself so later entries are ignored.
            if (_stateMachineEventArgs.StateMachine.CompareNameHash(
                AnimationStateMachineHashes.StateMachine_Threaten))
            {
                AnimationController.Animator.SetCurrentActionType(ActionType.Invalid);
                AnimationController.StateMachine.StateMachineEntered
                    -= OnThreatAnimEntered;
            }
        }

        #region Utils

        private void OnEnterSetParameters(Animator _animator)
        {
            _animator.SetCurrentGeneralState(GeneralState.Combat);
            _animator.SetCurrentMovementState(MovementState.Idle);
        }

        private void OnExitSetParameters(Animator _animator)
        {
            _animator.SetCurrentGeneralState(GeneralState.Default);
            // Clears the action on exit even if the Threaten machine was never reached.
            AnimationController.Animator.SetCurrentActionType(ActionType.Invalid);
        }

        #endregion
    }
}
