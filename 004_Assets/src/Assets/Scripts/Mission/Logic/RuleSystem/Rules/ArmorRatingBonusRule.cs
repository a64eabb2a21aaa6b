/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * actual armour rating stat with the rule's armour rating bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ArmorRatingBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public ArmorRatingBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Additive counterpart of ArmorRatingFactorRule, which passes the Defense buff type
            // instead of this stat.
            AddAdditiveBuff_float(EStatType.Character_Conflict_ActualArmourRating, EStatType.Rule_ArmourRatingBonus);
        }
    }
}
