/*
 * Category trigger that is active while the evaluated assassin itself, not a target, is anonymous.
 * It registers under ETriggerType.PlayerExposed, so a TriggerSet buckets it with other
 * PlayerExposed triggers. Its ActivityCondition starts false, so ActivityConditionTriggerPredicate
 * rejects it until the flag is set.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class AssassinAnonymousTrigger : CategoryTriggerBase< AssassinCharacter >, IActivityConditionTrigger
    {
        public AssassinAnonymousTrigger( IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories )
            : base( ETriggerType.PlayerExposed, _owner, _frequency, _categories )
        {
            ActivityCondition = false;
        }

        protected override bool IsActive( AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats )
        {
            if ( !base.IsActive( _entity, _stats ) )
                return false;

            return _entity.GetIsAnonymous();
        }

        public bool ActivityCondition
        {
            get;
            set;
        }

        /// <summary>
        /// NotAnonymous is returned regardless of the entity or its state.
        /// </summary>
        public override ESkillAvailabilityFlags GetAvailabilityFlags(IRulesCarrier _entity)
        {
            return ESkillAvailabilityFlags.NotAnonymous;
        }
    }
}
