/*
 * Passive player rule that adds one additive float buff pairing
 * Character_Conflict_PrecisionFactorShredded with Rule_PrecisionFactorBonus.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class FrenzyRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public FrenzyRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // No predicate is set on the returned generator, so no condition is attached here.
            AddAdditiveBuff_float(EStatType.Character_Conflict_PrecisionFactorShredded, EStatType.Rule_PrecisionFactorBonus);
        }
    }
}
