/*
 * Passive player rule that adds one multiplicative float super buff on Rule_StunDuration using
 * Rule_DurationFactor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class IronWillRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public IronWillRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // A factor below 1 shortens the duration and one above 1 lengthens it. For example, 4
            // with 0.5 gives 2.
            AddMultiplicativeSuperBuff_float(EStatType.Rule_StunDuration, EStatType.Rule_DurationFactor);
        }
    }
}
