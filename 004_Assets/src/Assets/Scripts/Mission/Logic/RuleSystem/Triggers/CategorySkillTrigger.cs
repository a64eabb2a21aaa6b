/*
 * Provides the shared constructor for category-filtered skill triggers and a concrete skill
 * trigger that gates on categories alone. The abstract base sets Frequency and Categories after
 * the SkillTriggerBase constructor has run, so any overridden setters see the values. The concrete
 * trigger answers every GetIsCategoryMatching call with true, but its own IsActive still applies
 * the inherited category test. It explains unavailability by comparing its combat flag to the
 * entity's current categories.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public abstract class CategorySkillTriggerBase<T, TPayload> : SkillTriggerBase<T, TPayload> where T: ISkillsCarrier where TPayload : ISkillPayload
    {
        protected CategorySkillTriggerBase(ETriggerType _type, IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource)
            : base(_type, _owner, _targetSource)
        {
            Frequency = _frequency;
            Categories = _categoryFlags;
        }
    }

    public sealed class CategorySkillTrigger<T> : CategorySkillTriggerBase<T, ISkillPayload> where T : ISkillsCarrier
    {
        public CategorySkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
            : base(ETriggerType.Category, _owner, _frequency, _categoryFlags, ETargetSource.Custom)
        {
        }

        public override bool GetIsCategoryMatching(IRulesCarrier _entity)
        {
            return true;
        }

        public override ESkillAvailabilityFlags GetAvailabilityFlags(IRulesCarrier _entity)
        {
            // For example, with Categories = InCombat only and an entity not currently in combat,
            // the result is NotInCombat. If Categories also holds Roaming or any other flag listed
            // here, this branch is skipped.
            if (RulesHelper.Contains(Categories, ETriggerCategoryFlags.InCombat) &&
                !RulesHelper.Intersects(Categories, ETriggerCategoryFlags.Roaming | ETriggerCategoryFlags.HidingInObject | ETriggerCategoryFlags.HidingInPatrol | ETriggerCategoryFlags.BeingChased | ETriggerCategoryFlags.Parcour | ETriggerCategoryFlags.Other) &&
                !RulesHelper.Contains(_entity.Rules.CurrentTriggerCategoryFlags, ETriggerCategoryFlags.InCombat))
            {
                return ESkillAvailabilityFlags.NotInCombat;
            }
            // A trigger without InCombat reports NotOutOfCombat while the entity is in combat. All
            // other cases fall through to the base flags.
            if (!RulesHelper.Contains(Categories, ETriggerCategoryFlags.InCombat) &&
                RulesHelper.Contains(_entity.Rules.CurrentTriggerCategoryFlags, ETriggerCategoryFlags.InCombat))
            {
                return ESkillAvailabilityFlags.NotOutOfCombat;
            }
            return base.GetAvailabilityFlags(_entity);
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // Calling base.GetIsCategoryMatching explicitly bypasses the override above that
            // always returns true, so the real category test still gates activation.
            return base.IsActive(_entity, _stats)
                && base.GetIsCategoryMatching(_entity);
        }
    }
}
