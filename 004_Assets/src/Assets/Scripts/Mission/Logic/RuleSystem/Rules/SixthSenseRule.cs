/*
 * Passive player rule that adds one multiplicative float buff on
 * Character_Conflict_ActualPrecision from Rule_PrecisionFactor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class SixthSenseRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public SixthSenseRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // No activity predicate is set here, unlike the precision buffs in ChallengeRule and
            // UnfairAdvantageRule.
            AddMultiplicativeBuff_float(EStatType.Character_Conflict_ActualPrecision, EStatType.Rule_PrecisionFactor);
        }
    }
}
