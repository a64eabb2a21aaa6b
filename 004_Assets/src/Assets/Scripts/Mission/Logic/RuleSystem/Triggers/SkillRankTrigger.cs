/*
 * Passes when the target's buffed rank of the owning rule's skill type equals the rank given in
 * that skill's definition. The definition is looked up from Owner.Definition.SkillType on every
 * check.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class SkillRankTrigger<TEntity, TPayload> : CategorySkillTriggerBase<TEntity, TPayload> where TEntity : ISkillsCarrier where TPayload : ISkillPayload
    {
        #region Constructors (1) 

        public SkillRankTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource)
            : base(ETriggerType.SkillRank, _owner, _frequency, _categoryFlags, _targetSource)
        {
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(TEntity _entity, IBuffedStatsCollectionHandle _stats)
        {
            var ruleSkillDef = Helpers.GetDefinition(Owner.Definition.SkillType);

            // The comparison is exact: with a defined rank of 2, a buffed rank of 3 fails just as
            // a rank of 1 does.
            return base.IsActive(_entity, _stats)
                && TargetEntityId.GetEntity<ISkillsCarrier>().Skills.GetBuffedRank(ruleSkillDef.Type) == ruleSkillDef.Rank;
        }
        #endregion Methods 
    }
}
