/*
 * Passive PlayerCharacter rule whose constructor registers one Mult-inverse-multiplicative float
 * buff on the critical chance stat, tied to the shared chance factor stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CriticalChanceFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public CriticalChanceFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Rule_ChanceFactor is shared with DodgeChanceFactorRule, which passes the Stealth
            // buff type instead of a stat.
            AddMultInverseMultiplicativeBuff_float(EStatType.Character_Conflict_CriticalChance, EStatType.Rule_ChanceFactor);
        }
    }
}
