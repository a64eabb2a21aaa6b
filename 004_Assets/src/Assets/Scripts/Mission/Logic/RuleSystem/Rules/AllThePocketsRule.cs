/*
 * Passive rule for player characters whose constructor adds one additive super buff on
 * Rule_PickpocketingChance. The buff is scoped to the skill type parsed from "Pickpocketing_01".
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class AllThePocketsRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public AllThePocketsRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
        : base(_ruleDefinition, _parameters)
        {
            // The skill name string is converted to a SkillTypes value each time a rule instance
            // is built.
            AddAdditiveSuperBuff_float(EStatType.Rule_PickpocketingChance, "Pickpocketing_01".ToEnum<SkillTypes>());
        }
    }
}
