/*
 * Passive PlayerCharacter rule whose constructor registers one multiplicative float buff on the
 * actual critical multiplier stat, tied to the rule's critical multiplier factor stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CriticalMultiplierFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public CriticalMultiplierFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Passes a stat directly, unlike DamageFactorRule and ArmorRatingFactorRule, which
            // pass a buff type to the same helper.
            AddMultiplicativeBuff_float(EStatType.Character_Conflict_ActualCriticalMultiplier, EStatType.Rule_CriticalMultiplierFactor);
        }
    }
}
