/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * actual evasion stat with the rule's evasion bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class EvasionBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public EvasionBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Rule_EvasionBonus is also the rule stat behind the SoftFooted buff in
            // HirelingEvasionNotorietyBonusRule.
            AddAdditiveBuff_float(EStatType.Character_Conflict_ActualEvasion, EStatType.Rule_EvasionBonus);
        }
    }
}
