/*
 * Passive player rule that adds one multiplicative float buff on Character_Conflict_ActualEvasion
 * from Rule_EvasionFactor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class WeaselRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public WeaselRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // No predicate is set on the returned generator, so no extra condition is attached
            // here.
            AddMultiplicativeBuff_float(EStatType.Character_Conflict_ActualEvasion, EStatType.Rule_EvasionFactor);
        }
    }
}
