/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * actual weapon damage stat with the rule's weapon damage bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class WeaponDamageBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public WeaponDamageBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Additive on a stat, whereas WeaponDamageFactorRule passes the Damage buff type to
            // the multiplicative helper.
            AddAdditiveBuff_float(EStatType.Character_Conflict_ActualWeaponDamage, EStatType.Rule_WeaponDamageBonus);
        }
    }
}
