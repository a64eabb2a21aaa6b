/*
 * Plays the fan-of-knives melee attack as one simple state in the FanOfKnives state machine and
 * keeps the attacker turning toward the target entity. On disposal it switches off the left and
 * right knife-trail effects on the attacker before the base clean-up runs. The task cannot be
 * cancelled.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskFanOfKnives : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.FanOfKnives)
            {
            }

            /// <summary>
            /// Must resolve to a GameEntity for the automatic rotation.
            /// </summary>
            public EntityId TargetEntityId { get; set; }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.FanOfKnives;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public override AnimationTaskType TaskType => AnimationTaskType.FanOfKnives;

        public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

        public AnimationTaskFanOfKnives()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskFanOfKnives(Parameters _parameters)
            : base(_parameters)
        {
            AnimationStatePlaySimple state = OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController, new ParameterValues
            {
                AttackMeleeType = AttackMeleeType.FanOfKnives
            },
                AnimationStateMachineHashes.StateMachine_FanOfKnives,
                @"FanOfKnives"));

            // Turn speed toward the target, 2.0, the same value the other attack tasks use.
            AutoAnimationRotation autoAnimationRotation = state.AddAutoAnimationRotation(_parameters.TargetEntityId.GameEntity);
            autoAnimationRotation.Speed = 2.0f;
        }

        public override void OnDispose()
        {
            // The attacker must resolve to an IEffectsCarrier, since its Effects are read without
            // a null check.
            Effects effects = AnimationController.EntityId.TryGetEntity<IEffectsCarrier>().Effects;
            effects.OnEffectOff("fan_of_knives_trail_left");
            effects.OnEffectOff("fan_of_knives_trail_right");
            // Runs after the trails are turned off, while the entity is still looked up from the
            // controller.
            base.OnDispose();
        }

        /// <summary>
        /// Cannot be cancelled.
        /// </summary>
        public override bool CanCancel()
        {
            return false;
        }
    }
}
