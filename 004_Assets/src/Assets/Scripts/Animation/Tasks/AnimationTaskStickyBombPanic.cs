/*
 * Plays the sticky-bomb panic reaction on the base layer as a single AnimationStatePlaySimple
 * state, added in the constructor with reaction type StickyBombReaction and idle movement, tied to
 * the StickyBombReaction state machine and named "StickyBombPanic". Each update keeps the owner on
 * the nav mesh, and the task can be canceled at any time.
 */
using Assets.Scripts.Animation.States;
using FensaZa.Communication;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskStickyBombPanic : AnimationTaskBase
    {
        #region Static

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public const AnimationTaskType sTaskType = AnimationTaskType.StickyBombPanic;
        public override AnimationTaskType TaskType { get { return AnimationTaskType.StickyBombPanic; } }

        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        #endregion

        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.StickyBombPanic) {}
        }

        public AnimationTaskStickyBombPanic() : this(ParametersTemplate) {}

        /// <summary>
        /// The state gets its controller from the parameters, along with the parameter values to
        /// apply and the state machine hash that identifies it.
        /// </summary>
        public AnimationTaskStickyBombPanic(Parameters _parameters) : base(_parameters)
        {
            // Sticky bomb panic
            OnAddState(new AnimationStatePlaySimple(
                _parameters.AnimationController,
                new ParameterValues()
                {
                    ReactionType = ReactionType.StickyBombReaction,
                    MovementState = MovementState.Idle
                },
                AnimationStateMachineHashes.StateMachine_StickyBombReaction,
                "StickyBombPanic",
                1));
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Called on every update, so the owner is kept on the nav mesh for the whole reaction.
            AnimationHelper.StayOnNavMesh(Owner);
        }

        public override bool CanCancel()
        {
            return true;
        }
    }
}
