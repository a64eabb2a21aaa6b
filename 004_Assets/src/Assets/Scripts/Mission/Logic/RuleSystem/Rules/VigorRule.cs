/*
 * Passive player rule that adds one multiplicative float buff on Character_Conflict_ActualStrength
 * from Rule_StrengthFactor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class VigorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public VigorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
        : base(_ruleDefinition, _parameters)
        {
            // Multiplicative, so a strength of 8 with a factor of 1.25 becomes 10.
            AddMultiplicativeBuff_float(EStatType.Character_Conflict_ActualStrength, EStatType.Rule_StrengthFactor);
        }
    }
}
