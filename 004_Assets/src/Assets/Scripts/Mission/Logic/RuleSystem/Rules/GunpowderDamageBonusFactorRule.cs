/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * gunpowder damage bonus factor stat with the matching rule stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class GunpowderDamageBonusFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public GunpowderDamageBonusFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Although both stat names say factor, the additive helper is used here, not the
            // multiplicative one.
            AddAdditiveBuff_float(EStatType.Character_Conflict_GunpowderDamageBonusFactor, EStatType.Rule_GunpowderDamageBonusFactor);
        }
    }
}
