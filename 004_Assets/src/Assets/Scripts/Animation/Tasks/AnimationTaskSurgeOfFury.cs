/*
 * Plays the Wave of Fury melee attack as one AnimationStatePlaySimple state on the base layer, set
 * up in the constructor with melee attack type WaveOfFury and the WaveOfFury state machine. Unlike
 * the panic reaction it cannot be canceled.
 */
using Assets.Scripts.Animation.States;
using FensaZa.Communication;
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskSurgeOfFury : AnimationTaskBase
    {
        #region Static

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public const AnimationTaskType sTaskType = AnimationTaskType.SurgeOfFury;
        public override AnimationTaskType TaskType { get { return AnimationTaskType.SurgeOfFury; } }

        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        #endregion

        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.SurgeOfFury) { }
            public EntityId TargetEntityId { get; set; }
        }

        public AnimationTaskSurgeOfFury() : this(ParametersTemplate) {}

        /// <summary>
        /// Only the melee attack type is listed in the parameter values; movement, action and
        /// reaction types are not set by this task.
        /// </summary>
        public AnimationTaskSurgeOfFury(Parameters _parameters) : base(_parameters)
        {
            // Wave of Fury
            OnAddState(new AnimationStatePlaySimple(
                _parameters.AnimationController,
                new ParameterValues()
                {
                    AttackMeleeType = AttackMeleeType.WaveOfFury
                },
                AnimationStateMachineHashes.StateMachine_WaveOfFury,
                "WaveOfFury",
                1));
        }

        /// <summary>
        /// Reports the task as never cancelable.
        /// </summary>
        public override bool CanCancel()
        {
            return false;
        }
    }
}
