/*
 * Passive player rule that adds an inverse multiplicative float buff of type Inspiration sourced
 * from Rule_CriticalChanceBonus. The buff's value goes through a hireling-level processor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class HirelingCriticalChanceBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public HirelingCriticalChanceBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // This overload takes a buff type rather than a target stat, unlike the precision
            // rules.
            CustomBuffGenerator<float> generator = AddInverseMultiplicativeBuff_float(EBuffType.Inspiration, EStatType.Rule_CriticalChanceBonus);
            // The value processor is set on the generator after creation, so it applies to the
            // values this generator produces.
            generator.ValueProcessor = RulesHelper.LinearHirelingLevelValueProcessor1_float;
        }
    }
}
