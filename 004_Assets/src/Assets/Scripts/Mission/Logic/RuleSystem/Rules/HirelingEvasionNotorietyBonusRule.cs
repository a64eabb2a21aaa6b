/*
 * Passive PlayerCharacter rule whose constructor registers two additive float buffs, each with a
 * hireling-level value processor from RulesHelper: one on the SoftFooted buff type from the
 * evasion bonus stat, one on the notoriety increase delay stat.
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
    public class HirelingEvasionNotorietyBonusRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public HirelingEvasionNotorietyBonusRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            CustomBuffGenerator<float> generator = AddAdditiveBuff_float(EBuffType.SoftFooted, EStatType.Rule_EvasionBonus);
            // The processor is set on the generator right after registration; this first buff gets
            // processor 1, the second gets processor 2, so each can map hireling level
            // differently.
            generator.ValueProcessor = RulesHelper.LinearHirelingLevelValueProcessor1_float;

            // The local is reused, but the first generator stays registered with its processor
            // already assigned.
            generator = AddAdditiveBuff_float(EStatType.Character_Conspicuous_NotorietyIncreaseDelay, EStatType.Rule_NotorietyIncreaseDelay);
            generator.ValueProcessor = RulesHelper.LinearHirelingLevelValueProcessor2_float;
        }
    }
}
