/*
 * Passes when the target entity resolved by the base checks carries a given skill. The skill to
 * look for is fixed at construction, and the trigger registers under the SkillRank trigger type.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class HasSkillSkillTrigger<TEntity, TPayload> : CategorySkillTriggerBase<TEntity, TPayload> where TEntity : ISkillsCarrier where TPayload : ISkillPayload
    {
        #region Fields (1) 

        private readonly Enum<SkillTypes> m_skill;

        #endregion Fields 

        #region Constructors (1) 

        public HasSkillSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource, Enum<SkillTypes> _skill)
            : base(ETriggerType.SkillRank, _owner, _frequency, _categoryFlags, _targetSource)
        {
            m_skill = _skill;
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(TEntity _entity, IBuffedStatsCollectionHandle _stats)
        {
            // The && short-circuits, so the target is fetched only after the base checks have
            // passed and computed TargetEntityId.
            return base.IsActive(_entity, _stats)
                && TargetEntityId.GetEntity<ISkillsCarrier>().Skills.Has(m_skill);
        }
        #endregion Methods 
    }
}
