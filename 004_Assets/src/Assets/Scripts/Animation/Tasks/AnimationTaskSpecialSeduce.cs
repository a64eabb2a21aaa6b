/*
 * Plays a seduce animation on the Special layer for the NPC id given in the parameters. The layer
 * weight follows the agent's remaining path distance: full at 1 m or more, fading toward 0 as the
 * agent reaches its destination. OnEnter sets the upper-body action type; OnExit zeroes the weight
 * and clears the action type.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    /// <summary>
    /// This special will start a seduce with the <see cref="AnimatorNpcId"/> provided. When moving walk animations will play,
    /// when not moving idle animations will play.
    /// </summary>
    public class AnimationTaskSpecialSeduce : AnimationTaskBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.SpecialSeduce;
        public static readonly AnimationTaskProperties Properties =
            new AnimationTaskProperties()
            {
                Layer = AnimationTaskManager.ELayer.Special,
                ParametersTemplate = new Parameters()
            };

        /// <summary>
        /// Distance in path units at and beyond which the Special layer gets full weight.
        /// </summary>
        private const float RemainingDistanceThreshold = 1f;

        public AnimationTaskSpecialSeduce()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskSpecialSeduce(Parameters _parameters)
          : base(_parameters)
        {

            // Registers one play-simple state for the SeduceWalkArms state machine, passing the
            // NPC id from the parameters as the animator value.
            OnAddState(new AnimationStatePlaySimple(
                _parameters.AnimationController,
                new ParameterValues { AnimatorNpcId = _parameters.AnimatorNpcId },
                AnimationStateMachineHashes.StateMachine_SeduceWalkArms,
                "UpperBodySeduce",
                1));
        }

        public override AnimationTaskType TaskType
        {
            get
            {
                return AnimationTaskType.SpecialSeduce;
            }
        }
        public static Parameters ParametersTemplate
        {
            get
            {
                return (Parameters)Properties.ParametersTemplate;
            }
        }

        public override bool CanCancel()
        {
            return true;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            AnimationController.Animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.SeduceWalk);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Weight is the remaining distance clamped and scaled to 0..1; 0.4 remaining gives
            // 0.4, 3 gives 1, and 0 gives 0.
            float remDist = AnimationController.Agent.remainingDistance;
            
            // 0 - 1
            remDist = Mathf.Clamp(remDist, 0f, RemainingDistanceThreshold);

            // 0 - 1
            float weight = remDist / RemainingDistanceThreshold;

            AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.Special, weight);
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);

            // Zeroing the weight and clearing the action type undoes OnEnter even on cancel, which
            // CanCancel allows.
            AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.Special, 0);
            AnimationController.Animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.Invalid);
        }

        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
              : base(AnimationTaskType.SpecialSeduce)
            {
            }

            public int AnimatorNpcId { get; set; }
        }
    }
}
