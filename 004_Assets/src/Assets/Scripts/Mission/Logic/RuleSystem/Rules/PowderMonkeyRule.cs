/*
 * Passive player rule that adds two additive super buffs scoped to Sticky_Bomb_01. One is a float
 * on the armour rating factor and one is an integer on the armour rating bonus duration.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class PowderMonkeyRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public PowderMonkeyRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
        : base(_ruleDefinition, _parameters)
        {
            // Parsed once so both buffs share the same skill type.
            Enum<SkillTypes> stickyBombType = "Sticky_Bomb_01".ToEnum<SkillTypes>();
            AddAdditiveSuperBuff_float(EStatType.Rule_ArmourRatingFactor, stickyBombType);
            // The bonus duration is an integer stat, so the _int helper is used here while the
            // factor above uses _float.
            AddAdditiveSuperBuff_int(EStatType.Rule_ArmourRatingBonusDuration, stickyBombType);
        }
    }
}
