/*
 * Plays the doctor's answer to a purchase, thanks for Accept and a refusal for Reject, turning
 * toward the target entity. The constructor stores the requested type first, because the AnimHash
 * and ReactionType properties both read it when the simple state is built. Both properties map
 * Accept to the thank-buy variant and every other value to the no-buy variant. The task cannot be
 * cancelled.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskDoctor : AnimationTaskBase
    {
        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.Doctor)
            {
            }

            /// <summary>
            /// Chooses between the thank-buy and no-buy animations.
            /// </summary>
            public EType Type { get; set; }

            public EntityId TargetEntityId { get; set; }
        }

        public const AnimationTaskType sTaskType = AnimationTaskType.Doctor;

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters(),
        };

        public override AnimationTaskType TaskType => AnimationTaskType.Doctor;

        public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

        /// <summary>
        /// Read-only once set, so the animation choice is fixed for the task's lifetime.
        /// </summary>
        private readonly EType m_Type;

        public AnimationTaskDoctor()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskDoctor(Parameters _parameters)
            : base(_parameters)
        {
            // Must come before the state is built, since ReactionType and AnimHash both read
            // m_Type.
            m_Type = _parameters.Type;
            AnimationStatePlaySimple state = OnAddState(new AnimationStatePlaySimple(_parameters.AnimationController, new ParameterValues
            {
                ReactionType = ReactionType
            },
            AnimHash,
            @"Doctor"));

            // TargetEntityId must resolve to a GameEntity; the doctor turns toward it at speed
            // 2.0.
            AutoAnimationRotation autoAnimationRotation = state.AddAutoAnimationRotation(_parameters.TargetEntityId.GameEntity);
            autoAnimationRotation.Speed = 2.0f;
        }

        public override bool CanCancel()
        {
            return false;
        }

        /// <summary>
        /// State hash for the chosen answer: Accept gives ThankBuy, while Reject and any other
        /// value give NoBuy.
        /// </summary>
        AnimatorStateMachineStatic.StateHashValue AnimHash
        {
            get
            {
                switch (m_Type)
                {
                    case EType.Accept:
                        return AnimationStateHashes.State_DoctorIdle_DoctorThankBuy;
                    case EType.Reject:
                        return AnimationStateHashes.State_DoctorIdle_DoctorNoBuy;
                    default:
                        return AnimationStateHashes.State_DoctorIdle_DoctorNoBuy;
                }
            }
        }

        /// <summary>
        /// Same mapping as AnimHash, returning the matching reaction type so that the state
        /// parameters and the hash agree.
        /// </summary>
        ReactionType ReactionType
        {
            get
            {
                switch (m_Type)
                {
                    case EType.Accept:
                        return Assets.Scripts.Animation.ReactionType.DoctorThankBuy;
                    case EType.Reject:
                        return Assets.Scripts.Animation.ReactionType.DoctorNoBuy;
                    default:
                        return Assets.Scripts.Animation.ReactionType.DoctorNoBuy;
                }
            }
        }

        public enum EType
        {
            Accept,
            Reject
        }
    }
}
