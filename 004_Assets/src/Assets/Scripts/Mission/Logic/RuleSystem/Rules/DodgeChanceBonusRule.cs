/*
 * Passive PlayerCharacter rule whose constructor registers one inverse-multiplicative float buff
 * on the dodge chance stat, tied to the rule's dodge chance bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class DodgeChanceBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public DodgeChanceBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Same inverse-multiplicative helper as CriticalChanceBonusRule, applied here to dodge
            // chance.
            AddInverseMultiplicativeBuff_float(EStatType.Character_Conflict_DodgeChance, EStatType.Rule_DodgeChanceBonus);
        }
    }
}
