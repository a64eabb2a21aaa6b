/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * flat armour piercing stat with the rule's flat armour piercing bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ArmorPiercingBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public ArmorPiercingBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Registered once per rule instance; nothing else in this class touches the buff
            // afterwards.
            AddAdditiveBuff_float(EStatType.Character_Conflict_ArmourPiercingFlat, EStatType.Rule_ArmorPiercingFlatBonus);
        }
    }
}
