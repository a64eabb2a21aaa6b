/*
 * Passive player rule that adds one float additive super buff on
 * Rule_SkillCooldownRelativeDurationReduction, with no skill type.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class HastyRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public HastyRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Passing no skill type means this buff is not tied to one named skill, unlike most
            // sibling rules.
            AddAdditiveSuperBuff_float(EStatType.Rule_SkillCooldownRelativeDurationReduction);
        }
    }
}
