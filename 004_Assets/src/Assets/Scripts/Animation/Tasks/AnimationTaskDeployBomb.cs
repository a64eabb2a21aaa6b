/*
 * Plays the bomb-deploy action as a single simple state in the DeployBomb state machine, with the
 * general state set to Default. Each frame it calls StayOnNavMesh on the owner so the character
 * keeps to the navmesh while the animation moves it. The task may be cancelled at any time.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskDeployBomb : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.DeployBomb)
            {
            }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.DeployBomb;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        public override AnimationTaskType TaskType => AnimationTaskType.DeployBomb;

        public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

        public AnimationTaskDeployBomb()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskDeployBomb(Parameters _parameters)
            : base(_parameters)
        {
            // Queued at construction, so the action starts as soon as the task runs its states.
            OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController, new ParameterValues()
            {
                GeneralState = GeneralState.Default,
                ActionType = ActionType.DeployBomb,
            },
            AnimationStateMachineHashes.StateMachine_DeployBomb,
            @"DeployBomb"));
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // Runs after the base update each frame.
            AnimationHelper.StayOnNavMesh(Owner);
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
