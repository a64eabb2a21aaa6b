/*
 * Base for skill triggers. It adds a skill payload plus delayed-check and activity-condition
 * flags, and lets the target come from the payload's entity id. Reset clears the payload so a
 * later check cannot reuse an old one.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public abstract class SkillTriggerBase<T, TPayload> : TargetTriggerBase<T>, ISkillPayloadCarrier, IActivityConditionTrigger, ISkillTrigger where T : ISkillsCarrier where TPayload : ISkillPayload
    {
        #region Constructors (1) 

        protected SkillTriggerBase(ETriggerType _type, IRule _owner, ETargetSource _targetSource)
            : base(_type, _owner, _targetSource)
        {
            DelayedCheck = false;
            ActivityCondition = false;
        }

        #endregion Constructors 

        #region Properties (5) 

        public ISkillPayload Payload { get; set; }

        public bool DelayedCheck { get; set; }

        public bool ActivityCondition { get; set; }

        /// <summary>
        /// This override also runs when TriggerBase's constructor assigns None, so a fresh skill
        /// trigger starts with NonInteractive and NoSkillFired already set.
        /// </summary>
        public override ETriggerCategoryFlags Categories
        {
            get
            {
                return m_Categories;
            }
            protected set
            {
                m_Categories = value | (ETriggerCategoryFlags.NonInteractive | ETriggerCategoryFlags.NoSkillFired);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if Payload holds something other than a TPayload.
        /// </summary>
        public TPayload TypedPayload
        {
            get
            {
                return (TPayload)Payload;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        protected override bool ComputeTargetEntityId(T _entity)
        {
            if (!base.ComputeTargetEntityId(_entity))
            {
                return false;
            }

            // A payload of the wrong type fails the check even when targets do not come from the
            // payload. A null payload is rejected only further down, for the Payload source.
            if (Payload != null && !(Payload is TPayload))
            {
                return false;
            }

            if (m_targetSource == ETargetSource.Payload)
            {
                if (Payload == null)
                {
                    return false;
                }

                // Here the payload must implement IEntityIdSkillPayload, or the cast throws.
                TargetEntityId = ((IEntityIdSkillPayload)Payload).Id;
            }
            return true;
        }

        public override void Reset()
        {
            base.Reset();
            Payload = null;
        }
        #endregion Methods 
    }
}
