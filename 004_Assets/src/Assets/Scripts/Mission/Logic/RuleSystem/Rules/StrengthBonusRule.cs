/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * actual strength stat with the rule's strength bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class StrengthBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public StrengthBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // The returned generator is discarded, so no ValueProcessor is set on this buff.
            AddAdditiveBuff_float(EStatType.Character_Conflict_ActualStrength, EStatType.Rule_StrengthBonus);
        }
    }
}
