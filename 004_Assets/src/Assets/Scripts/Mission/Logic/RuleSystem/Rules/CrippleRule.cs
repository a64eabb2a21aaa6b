/*
 * Passive player rule that adds two integer additive super buffs, on silenced duration and blinded
 * duration, both scoped to the Jack_in_the_Box_01 skill type.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CrippleRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public CrippleRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Held in a local so both duration buffs refer to the same parsed skill type.
            Enum<SkillTypes> jackInTheBoxType = "Jack_in_the_Box_01".ToEnum<SkillTypes>();
            AddAdditiveSuperBuff_int(EStatType.Rule_SilencedDuration, jackInTheBoxType);
            // Both stats are durations handled as integers, so each uses the _int helper.
            AddAdditiveSuperBuff_int(EStatType.Rule_BlindedDuration, jackInTheBoxType);
        }
    }
}
