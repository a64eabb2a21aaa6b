/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * player's actual fearsome factor stat with the rule's fearsome factor bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class FearsomeFactorBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public FearsomeFactorBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // FearsomeFactorFactorRule passes a buff type to the multiplicative helper instead of
            // this stat.
            AddAdditiveBuff_float(EStatType.Player_ActualFearsomeFactor, EStatType.Rule_FearsomeFactorBonus);
        }
    }
}
