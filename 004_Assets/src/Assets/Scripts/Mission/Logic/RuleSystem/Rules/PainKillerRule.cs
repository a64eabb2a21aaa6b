/*
 * Passive player rule that adds one multiplicative float buff on
 * Character_Conflict_ActualArmourRating using Rule_ArmourRatingFactor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class PainKillerRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public PainKillerRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Multiplicative, so an armour rating of 10 with a factor of 1.5 becomes 15.
            AddMultiplicativeBuff_float(EStatType.Character_Conflict_ActualArmourRating, EStatType.Rule_ArmourRatingFactor);
        }
    }
}
