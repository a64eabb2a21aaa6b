/*
 * Makes a skill trigger whose activity is decided by a caller-supplied predicate over the carrier,
 * its stats and the resolved target id. It derives from SkillTriggerBase directly, so it sets
 * Frequency and Categories itself.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class TargetPredicateSkillTrigger<T, TPayload> : SkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier where TPayload : ISkillPayload
    {
        public delegate bool TargetPredicate(T _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetId);
        private readonly TargetPredicate m_Predicate;

        #region Constructors (1) 

        public TargetPredicateSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, TargetPredicate _predicate)
            : base(ETriggerType.TargetPredicate, _owner, _targetSource)
        {
            Frequency = _frequency;
            // The Categories setter adds NonInteractive and NoSkillFired to whatever is passed in.
            Categories = _categories;
            m_Predicate = _predicate;
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            // The predicate runs only after the base checks, so it receives the target id computed
            // for this check.
            return m_Predicate(_entity, _stats, TargetEntityId);
        }
        #endregion Methods 
    }
}
