/*
 * Passive player rule that adds one additive float buff pairing a player stat with a rule stat for
 * falling damage reduction.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CatLikeRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public CatLikeRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Unlike the super-buff helpers, this one takes two stat types:
            // Player_FallingDamageReductionFactor first, then Rule_FallingDamageReductionFactor.
            AddAdditiveBuff_float(EStatType.Player_FallingDamageReductionFactor, EStatType.Rule_FallingDamageReductionFactor);
        }
    }
}
