/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * armour damage reduction stat with the rule's armour damage reduction bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ArmorDamageReductionBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public ArmorDamageReductionBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // The returned generator is discarded, so no ValueProcessor is assigned to this buff.
            AddAdditiveBuff_float(EStatType.Character_Conflict_ArmourDamageReduction, EStatType.Rule_ArmourDamageReductionBonus);
        }
    }
}
