/*
 * Multiplicative max-health rule that supplies its buff to MaxHealthRuleBase, which adds the
 * action that refreshes stats and copies ActualMaxHealth into Health.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class MaxHealthFactorRule : MaxHealthRuleBase
    {
        public MaxHealthFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        { }

        /// <summary>
        /// Invoked from the base constructor before this class's constructor body runs, so it must
        /// not depend on fields set in this class.
        /// </summary>
        protected override CustomBuffGenerator<float> AddMaxHealthEffect()
        {
            return AddMultiplicativeBuff_float(EStatType.Character_Conflict_ActualMaxHealth, EStatType.Rule_MaxHealthFactor);
        }
    }
}
