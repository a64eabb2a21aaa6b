/*
 * Passive PlayerCharacter rule whose constructor registers one additive float buff pairing the
 * player's actual incognito stat with the rule's incognito bonus stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class IncognitoBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public IncognitoBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Targets a Player_ stat, as StealthModifierBonusRule and FearsomeFactorBonusRule also
            // do.
            AddAdditiveBuff_float(EStatType.Player_ActualIncognito, EStatType.Rule_IncognitoBonus);
        }
    }
}
