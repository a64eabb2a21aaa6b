/*
 * Passive PlayerCharacter rule whose constructor registers one multiplicative float buff on the
 * Defense buff type, tied to the rule's armour rating factor stat.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ArmorRatingFactorRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public ArmorRatingFactorRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Uses the EBuffType overload, so it passes a buff type rather than the armour rating
            // stat that ArmorRatingBonusRule passes.
            AddMultiplicativeBuff_float(EBuffType.Defense, EStatType.Rule_ArmourRatingFactor);
        }
    }
}
