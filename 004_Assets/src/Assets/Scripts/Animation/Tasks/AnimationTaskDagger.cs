/*
 * Plays a silent dagger attack on a target entity and keeps the attacker turning toward it. The
 * constructor works out the vertical angle from attacker to target, passes it as TargetDirectionY
 * with the Dagger melee type to a simple state in the SilentDagger state machine, and attaches an
 * automatic rotation toward the target. The task cannot be cancelled.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskDagger : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.Dagger)
            {
            }

            public EntityId TargetEntityId { get; set; }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.Dagger;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public override AnimationTaskType TaskType => AnimationTaskType.Dagger;

        public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

        public AnimationTaskDagger()
            : this(ParametersTemplate)
        {
        }
        
        public AnimationTaskDagger(Parameters _parameters)
            : base(_parameters)
        {
            // TargetEntityId must resolve to a GameEntity, since its position is read at once.
            GameEntity target = _parameters.TargetEntityId.GameEntity;
            Vector3 toTarget = target.Position - AnimationController.EntityId.GameEntity.Position;
            // Sine of the elevation: vertical offset over straight-line distance, so a target 1 up
            // and 1 ahead gives 1 / 1.414 ≈ 0.707.
            float signSine = toTarget.y / toTarget.magnitude;
            // Converted to degrees, the example gives 45, and a target straight below gives -90;
            // if both positions coincide the magnitude is zero and the result is NaN.
            float angle = Mathf.Asin(signSine) * Mathf.Rad2Deg;

            AnimationStatePlaySimple state = OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController, new ParameterValues()
                {
                    AttackMeleeType = AttackMeleeType.Dagger,
                    TargetDirectionY = angle,
                }, 
                AnimationStateMachineHashes.StateMachine_SilentDagger,
                @"SilentDagger"));

            AutoAnimationRotation autoAnimationRotation = state.AddAutoAnimationRotation(target);
            // Turn speed for facing the target during the stab.
            autoAnimationRotation.Speed = 2.0f;
        }

        public override bool CanCancel()
        {
            return false;
        }
    }
}
