/*
 * Plays the sand-throwing action as one AnimationStatePlaySimple state on the base layer, tied to
 * the ThrowSand state machine. The constructor sets action type ThrowSand and idle movement, and
 * resets the melee attack type to Invalid. Each update keeps the owner on the nav mesh, and the
 * task cannot be canceled.
 */
using Assets.Scripts.Animation.States;
using FensaZa.Communication;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskThrowSand : AnimationTaskBase
    {
        #region Static

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public const AnimationTaskType sTaskType = AnimationTaskType.ThrowSand;
        public override AnimationTaskType TaskType { get { return AnimationTaskType.ThrowSand; } }

        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        #endregion

        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.ThrowSand) {}
        }

        public AnimationTaskThrowSand() : this(ParametersTemplate) {}

        public AnimationTaskThrowSand(Parameters _parameters) : base(_parameters)
        {
            OnAddState(new AnimationStatePlaySimple(
                _parameters.AnimationController,
                new ParameterValues()
                {
                    ActionType = ActionType.ThrowSand,
                    MovementState = MovementState.Idle,
                    AttackMeleeType = AttackMeleeType.Invalid
                },
                AnimationStateMachineHashes.StateMachine_ThrowSand,
                "ThrowSand",
                1));
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Applied on every update while the throw plays.
            AnimationHelper.StayOnNavMesh(Owner);
        }

        public override bool CanCancel()
        {
            // Refuses cancellation, unlike the sticky-bomb panic task.
            return false;
        }
    }
}
