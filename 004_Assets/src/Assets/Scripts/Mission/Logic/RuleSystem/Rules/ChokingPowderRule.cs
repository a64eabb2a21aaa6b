/*
 * Passive player rule that adds three additive super buffs scoped to Tripwire_Bomb_01. One is an
 * integer buff on frightened duration, and two are float buffs on the frightened attack delay and
 * fearsome factors.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ChokingPowderRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public ChokingPowderRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Parsed once and reused so all three buffs share one skill type.
            Enum<SkillTypes> tripwireBombType = "Tripwire_Bomb_01".ToEnum<SkillTypes>();
            AddAdditiveSuperBuff_int(EStatType.Rule_FrightenedDuration, tripwireBombType);
            AddAdditiveSuperBuff_float(EStatType.Rule_FrightenedAttackDelayFactor, tripwireBombType);
            // Both factor stats are floats, so they use the _float helper, while the duration
            // above uses _int.
            AddAdditiveSuperBuff_float(EStatType.Rule_FrightenedFearsomeFactor, tripwireBombType);
        }
    }
}
