/*
 * Passive PlayerCharacter rule whose constructor registers one inverse-multiplicative float buff
 * on the critical chance stat, tied to the rule's critical chance bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CriticalChanceBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public CriticalChanceBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // A bonus rule that uses the inverse-multiplicative helper rather than the additive
            // one; DodgeChanceBonusRule does the same.
            AddInverseMultiplicativeBuff_float(EStatType.Character_Conflict_CriticalChance, EStatType.Rule_CriticalChanceBonus);
        }
    }
}
