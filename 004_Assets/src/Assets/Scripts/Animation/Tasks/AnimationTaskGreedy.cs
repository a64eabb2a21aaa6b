/*
 * Coin-throw reaction task: one state sets ReactionType to CoinThrowReaction and movement to Idle
 * and plays the CoinThrowReaction state machine, labelled Greedy. Each update also calls the nav
 * mesh helper for the owner, and the task can always be cancelled.
 */
using Assets.Scripts.Animation.States;

using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskGreedy : AnimationTaskBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.Greedy;
        /// <summary>
        /// One shared Parameters object on the base layer is the template; the parameterless
        /// constructor hands that same object to every task it builds.
        /// </summary>
        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };
        public AnimationTaskGreedy()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskGreedy(AnimationTaskGreedy.Parameters _parameters)
            : base(_parameters)
        {
            // Targets a state machine hash rather than a single state hash, as the ground
            // execution task does.
            OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController,
                                                    new ParameterValues { ReactionType = ReactionType.CoinThrowReaction, MovementState = MovementState.Idle },
                                                    AnimationStateMachineHashes.StateMachine_CoinThrowReaction,
                                                    "Greedy"));
        }

        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
                : base(AnimationTaskType.Greedy)
            {
            }
        }

        #region Overridden methods

        public override AnimationTaskType TaskType
        {
            get
            {
                return AnimationTaskType.Greedy;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // Runs every update after the base update, for as long as the reaction plays.
            AnimationHelper.StayOnNavMesh(Owner);
        }

        public override bool CanCancel()
        {
            return true;
        }

        #endregion Overridden methods

        #region Helpers

        public static Parameters ParametersTemplate
        {
            get
            {
                return (Parameters)Properties.ParametersTemplate;
            }
        }

        #endregion Helpers
    }
}
