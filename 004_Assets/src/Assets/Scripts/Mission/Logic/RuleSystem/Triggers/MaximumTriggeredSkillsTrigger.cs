/*
 * Caps how many slot skills of the owning rule's skill type may be triggered on the target. The
 * target's triggered count, filtered by activation type flags, is compared against a maximum fixed
 * at construction.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class MaximumTriggeredSkillsTrigger<TEntity, TPayload> : CategorySkillTriggerBase<TEntity, TPayload>
        where TEntity : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        #region Fields (2) 

        private readonly int m_MaximumTriggeredSkillCount;

        private readonly ESkillActivationType m_ActivationTypeFlags;

        #endregion Fields 

        #region Constructors (1) 

        public MaximumTriggeredSkillsTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, int _maximumTriggeredSkillCount, ESkillActivationType _activationTypeFlags)
            : base(ETriggerType.MaximumTriggeredSkills, _owner, _frequency, _categories, _targetSource)
        {
            m_MaximumTriggeredSkillCount = _maximumTriggeredSkillCount;
            m_ActivationTypeFlags = _activationTypeFlags;
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(TEntity _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            // Owner must be an ISkillRule, because the cast below throws InvalidCastException
            // otherwise.
            ISkillsCarrier targetEntity = TargetEntityId.GetEntity<ISkillsCarrier>();
            // Only a count strictly above the maximum fails: with a maximum of 2, a count of 2
            // still passes and a count of 3 fails.
            if (targetEntity.Skills.GetTriggeredSlotSkillsCount(((ISkillRule)Owner).SkillType, m_ActivationTypeFlags) > m_MaximumTriggeredSkillCount)
            {
                return false;
            }

            return true;
        }
        #endregion Methods 
    }
}
