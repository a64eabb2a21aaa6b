/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing
 * Character_Conflict_InitAnonymousDamageMultiplier with the rule's matching multiplier bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class InitAnonymousFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public InitAnonymousFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Although the class name says Factor, the additive helper is used and the rule stat
            // is named as a bonus.
            AddAdditiveBuff_float(EStatType.Character_Conflict_InitAnonymousDamageMultiplier, EStatType.Rule_InitAnonymousDamageMultiplierBonus);
        }
    }
}
