/*
 * Passive PlayerCharacter rule whose constructor registers one multiplicative float buff on the
 * ThreadBroadcasting buff type, tied to the rule's fearsome factor factor stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class FearsomeFactorFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public FearsomeFactorFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Passes a buff type, not the Player_ActualFearsomeFactor stat that
            // FearsomeFactorBonusRule passes.
            AddMultiplicativeBuff_float(EBuffType.ThreadBroadcasting, EStatType.Rule_FearsomeFactorFactor);
        }
    }
}
