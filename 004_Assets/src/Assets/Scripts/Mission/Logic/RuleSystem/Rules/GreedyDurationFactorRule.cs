/*
 * Passive PlayerCharacter rule whose constructor registers one multiplicative float super buff on
 * the rule-level greedy duration stat, tied to the shared duration factor stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class GreedyDurationFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public GreedyDurationFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Same pattern as the other duration factor rules; only the targeted duration stat
            // differs.
            AddMultiplicativeSuperBuff_float(EStatType.Rule_GreedyDuration, EStatType.Rule_DurationFactor);
        }
    }
}
