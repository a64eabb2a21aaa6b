/*
 * Base class that stores frequency and category flags for rule triggers, plus a concrete trigger
 * that is active whenever its categories match.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public abstract class CategoryTriggerBase<T> : TriggerBase<T> where T : IRulesCarrier
    {
        protected CategoryTriggerBase(ETriggerType _type, IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
            : base(_type, _owner)
        {
            Frequency = _frequency;
            Categories = _categoryFlags;
        }
    }

    public sealed class CategoryTrigger<T> : CategoryTriggerBase<T> where T : IRulesCarrier
    {
        public CategoryTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
            : base(ETriggerType.Category, _owner, _frequency, _categoryFlags)
        {
        }

        public override bool GetIsCategoryMatching(IRulesCarrier _entity)
        {
            return true;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // Calling base.GetIsCategoryMatching bypasses the override that returns true.
            // Activation therefore uses the inherited category test, while outside callers of
            // GetIsCategoryMatching always see a match.
            return base.IsActive(_entity, _stats)
                && base.GetIsCategoryMatching(_entity);
        }
    }
}
