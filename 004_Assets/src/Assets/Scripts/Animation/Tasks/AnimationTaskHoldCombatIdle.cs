/*
 * Holds a character in combat idle for a time read from the combat controller on entry. Each
 * update keeps the owner on the nav mesh and counts down by Time.deltaTime, finishing at zero.
 * OnExit returns the general state to default.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Combat;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskHoldCombatIdle : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters () : base(AnimationTaskType.HoldCombatIdle) { }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.HoldCombatIdle;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

        private float m_clock;

        public AnimationTaskHoldCombatIdle () : this(ParametersTemplate) { }
       
        public AnimationTaskHoldCombatIdle (Parameters _parameters) : base(_parameters) {
            // Starts at the maximum so that the countdown cannot finish before OnEnter loads the
            // real hold time.
            m_clock = float.MaxValue;
        }

        public override AnimationTaskType TaskType { get { return AnimationTaskType.HoldCombatIdle; } }
        
        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        public override void OnEnter () {
            base.OnEnter();

            // A hold time of zero or less finishes the task on the first update.
            m_clock = CombatController.Instance.ExitCombatHoldIdle;

            this.AnimationController.Animator.SetCurrentGeneralState(GeneralState.Combat);
            this.AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
            this.AnimationController.Animator.SetCurrentActionType(ActionType.Invalid);
            this.AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        }

        public override void OnExit (bool _isCanceled) {
            base.OnExit(_isCanceled);
            
            this.AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
        }

        public override void OnUpdate () {
            base.OnUpdate();

            AnimationHelper.StayOnNavMesh(Owner);

            m_clock -= Time.deltaTime;

            // For example, a hold of 3 at 60 frames per second finishes after about 180 updates.
            if (m_clock <= 0.0f) {
                IsFinished = true;
            }
        }

        public override bool CanCancel () {
            return true;
        }
    }
}
