/*
 * Max-health rule built on MaxHealthRuleBase. This class overrides AddMaxHealthEffect to add an
 * additive Adrenaline buff from Rule_MaxHealthBonus, then sets a hireling-level value processor on
 * the base's generator.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class HirelingMaxHealthBonusRule : MaxHealthRuleBase
    {
        public HirelingMaxHealthBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // m_Generator is read after the base constructor returns. If it were still null here,
            // this line would throw.
            m_Generator.ValueProcessor = RulesHelper.LinearHirelingLevelValueProcessor1_float;
        }
        
        /// <summary>
        /// Returns the generator so the caller can keep and configure it.
        /// </summary>
        protected override CustomBuffGenerator<float> AddMaxHealthEffect ()
        {
            return AddAdditiveBuff_float(EBuffType.Adrenaline, EStatType.Rule_MaxHealthBonus);
        }
    }
}
