/*
 * Passive PlayerCharacter rule whose constructor registers one Mult-inverse-multiplicative float
 * buff on the Stealth buff type, tied to the shared chance factor stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class DodgeChanceFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public DodgeChanceFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // The target is EBuffType.Stealth, not the dodge chance stat that DodgeChanceBonusRule
            // passes.
            AddMultInverseMultiplicativeBuff_float(EBuffType.Stealth, EStatType.Rule_ChanceFactor);
        }
    }
}
