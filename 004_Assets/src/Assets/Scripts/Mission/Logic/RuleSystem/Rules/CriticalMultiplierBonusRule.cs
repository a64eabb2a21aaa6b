/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * actual critical multiplier stat with the rule's critical multiplier bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CriticalMultiplierBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public CriticalMultiplierBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Additive partner of CriticalMultiplierFactorRule, which passes the same target stat
            // to the multiplicative helper.
            AddAdditiveBuff_float(EStatType.Character_Conflict_ActualCriticalMultiplier, EStatType.Rule_CriticalMultiplierBonus);
        }
    }
}
