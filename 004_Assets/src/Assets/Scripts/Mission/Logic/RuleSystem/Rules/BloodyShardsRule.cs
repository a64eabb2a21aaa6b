/*
 * Passive player rule that adds three additive super buffs, all scoped to the Throw_Sand_01 skill
 * type. One is a float for relative bleed amount and two are integers for bleed duration and bleed
 * interval.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class BloodyShardsRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public BloodyShardsRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
        : base(_ruleDefinition, _parameters)
        {
            // The skill type is parsed once into a local so all three buffs share the same value.
            Enum<SkillTypes> throwSandType = "Throw_Sand_01".ToEnum<SkillTypes>();
            AddAdditiveSuperBuff_float(EStatType.Rule_BleedAmountRelative, throwSandType);
            AddAdditiveSuperBuff_int(EStatType.Rule_BleedDuration, throwSandType);
            // Interval is buffed additively like the other two, so its integer parameter is added
            // on top of the skill's interval.
            AddAdditiveSuperBuff_int(EStatType.Rule_BleedInterval, throwSandType);
        }
    }
}
