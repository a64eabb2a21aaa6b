/*
 * Additive max-health rule that supplies its buff to MaxHealthRuleBase, which adds the action that
 * refreshes stats and copies ActualMaxHealth into Health.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class MaxHealthBonusRule : MaxHealthRuleBase
    {
        public MaxHealthBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        { }

        /// <summary>
        /// Invoked from the base constructor before this class's constructor body runs; the
        /// returned generator is stored as m_Generator.
        /// </summary>
        protected override CustomBuffGenerator<float> AddMaxHealthEffect()
        {
            return AddAdditiveBuff_float(EStatType.Character_Conflict_ActualMaxHealth, EStatType.Rule_MaxHealthBonus);
        }
    }
}
