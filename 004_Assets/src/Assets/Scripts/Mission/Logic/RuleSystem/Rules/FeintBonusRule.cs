/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * feint stat with the rule's feint bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class FeintBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public FeintBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // The returned generator is discarded, so unlike the hireling rules no ValueProcessor
            // is set.
            AddAdditiveBuff_float(EStatType.Character_Conflict_Feint, EStatType.Rule_FeintBonus);
        }
    }
}
