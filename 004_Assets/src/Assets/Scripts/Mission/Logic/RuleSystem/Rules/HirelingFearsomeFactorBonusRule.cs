/*
 * Passive PlayerCharacter rule whose constructor registers an additive buff on the Nightmare buff
 * type and an additive float super buff on Rule_FearsomeFactor whose value passes through a
 * hireling-level processor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class HirelingFearsomeFactorBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public HirelingFearsomeFactorBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // Passes EStatType.Invalid as the second argument and keeps no generator, so this buff
            // gets no ValueProcessor.
            AddAdditiveBuff_float(EBuffType.Nightmare, EStatType.Invalid);

            // Only this super buff is given LinearHirelingLevelValueProcessor1_float.
            CustomBuffGenerator<float> generator = AddAdditiveSuperBuff_float(EStatType.Rule_FearsomeFactor);
            generator.ValueProcessor = RulesHelper.LinearHirelingLevelValueProcessor1_float;
        }
    }
}
