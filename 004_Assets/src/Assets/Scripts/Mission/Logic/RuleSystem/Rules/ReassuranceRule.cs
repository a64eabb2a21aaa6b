/*
 * Passive player rule that adds one additive float buff pairing Player_EnemyEscapeKillTokenChance
 * with Rule_KillTokenChance.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ReassuranceRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public ReassuranceRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Additive, so a chance of 0.2 plus a rule value of 0.1 gives 0.3.
            AddAdditiveBuff_float(EStatType.Player_EnemyEscapeKillTokenChance, EStatType.Rule_KillTokenChance);
        }
    }
}
