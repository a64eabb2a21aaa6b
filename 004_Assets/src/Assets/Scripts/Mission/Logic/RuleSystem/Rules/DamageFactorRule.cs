/*
 * Passive PlayerCharacter rule whose constructor registers one multiplicative float buff on the
 * Damage buff type, tied to the rule's damage factor stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class DamageFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public DamageFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // WeaponDamageFactorRule passes the same Damage buff type with its own factor stat, so
            // both rules feed one buff type.
            AddMultiplicativeBuff_float(EBuffType.Damage, EStatType.Rule_DamageFactor);
        }
    }
}
