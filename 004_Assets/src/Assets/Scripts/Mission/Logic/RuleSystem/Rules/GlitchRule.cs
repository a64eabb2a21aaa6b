/*
 * Passive player rule that adds one integer overwriting buff pairing Player_GlitchHidingSpots with
 * Rule_GlitchHidingSpots.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class GlitchRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public GlitchRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
        : base(_ruleDefinition, _parameters)
        {
            // This is the overwriting helper, not an additive or multiplicative one, so the rule
            // stat replaces the player stat's value.
            AddOverwritingBuff_int(EStatType.Player_GlitchHidingSpots, EStatType.Rule_GlitchHidingSpots);
        }
    }
}
