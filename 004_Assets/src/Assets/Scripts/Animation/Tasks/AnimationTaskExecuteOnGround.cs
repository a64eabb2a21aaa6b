/*
 * Plays a combo kill on a victim lying on the ground. The constructor creates a rotation from the
 * attacker toward the victim and queues a simple state in the ComboKill state machine with combat,
 * idle and ComboKill parameters, together with the victim's id and the ReactionStart event type.
 * OnEnter also sets the animator's general state to Combat. Cancellation is left to the base
 * class.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Animation.Tasks
{
    internal class AnimationTaskExecuteOnGround : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.ExecuteOnGround)
            {
            }

            /// <summary>
            /// Must resolve to a GameEntity, since the constructor reads it for both the rotation
            /// and the state.
            /// </summary>
            public EntityId VictimId { get; set; }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.ExecuteOnGround;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters(),
        };

        public override AnimationTaskType TaskType => AnimationTaskType.ExecuteOnGround;

        public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

        public AnimationTaskExecuteOnGround()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskExecuteOnGround(Parameters _parameters)
            : base(_parameters)
        {
            // Turns toward the victim at speed 2.0, marked fire-and-forget.
            AutoAnimationRotationToTarget rotate = new AutoAnimationRotationToTarget(AnimationController.EntityId.GameEntity, _parameters.VictimId.GameEntity);
            rotate.Speed = 2.0f;
            rotate.FireAndForget = true;
            // Besides the animator parameters, the state is given the victim's id and the
            // ReactionStart animator event type.
            OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController, new ParameterValues()
            {
                GeneralState = GeneralState.Combat,
                MovementState = MovementState.Idle,
                AttackMeleeType = AttackMeleeType.ComboKill
            },
            _parameters.VictimId,
            AnimatorEventType.ReactionStart,
            AnimationStateMachineHashes.StateMachine_ComboKill,
            @"Combo Kill 02"));
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Set on entry as well as in the state parameters, so the animator is in Combat from
            // the first frame.
            AnimationController.Animator.SetCurrentGeneralState(GeneralState.Combat);
        }
    }
}
