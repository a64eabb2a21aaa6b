/*
 * Passes when the carrying entity's given skill is in the Triggered state. Frequency and
 * categories come from that skill's definition, and the category test also admits NoSkillFired.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class SkillFiredTrigger<T> : CategorySkillTriggerBase<T, ISkillPayload>
        where T : IRulesCarrier, ISkillsCarrier
    {
        private readonly Utilities.Enum<SkillTypes> m_SkillType;

        #region Properties (1) 

        public Utilities.Enum<SkillTypes> SkillType { get { return m_SkillType; } }

        #endregion Properties 

        #region Constructors (1) 

        /// <summary>
        /// Custom matches none of RuleOwner, Player or Payload, so the target id computation leaves
        /// TargetEntityId untouched. The check below reads the carrier itself instead.
        /// </summary>
        public SkillFiredTrigger(IRule _owner, Utilities.Enum<SkillTypes> _skillType)
            : base(ETriggerType.SkillFired, _owner, SolraDor.Utils.Singleton<SkillData>.Instance.GetDefinition(_skillType).Frequency, SolraDor.Utils.Singleton<SkillData>.Instance.GetDefinition(_skillType).Categories, ETargetSource.Custom)
        {
            m_SkillType = _skillType;
            DelayedCheck = true;
        }

        #endregion Constructors 

        #region Methods (2) 

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            return base.IsActive(_entity, _stats)
                && _entity.Skills.GetState(m_SkillType) == ESkillState.Triggered;
        }

        public override bool GetIsCategoryMatching(IRulesCarrier _entity)
        {
            // Two category tests must both accept the carrier's current trigger category flags:
            // the base test, and a second one with NoSkillFired added to Categories.
            return base.GetIsCategoryMatching(_entity)
                && (Categories | ETriggerCategoryFlags.NoSkillFired).Contains(_entity.Rules.CurrentTriggerCategoryFlags);
        }
        #endregion Methods 
    }
}
