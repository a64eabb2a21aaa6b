/*
 * Passive player rule that adds one multiplicative float buff on Player_ActualIncognito using
 * Rule_IncognitoFactor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class InTheShadowsRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public InTheShadowsRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Being multiplicative, the factor scales the incognito value. For example, 50 with a
            // factor of 1.2 becomes 60.
            AddMultiplicativeBuff_float(EStatType.Player_ActualIncognito, EStatType.Rule_IncognitoFactor);
        }
    }
}
