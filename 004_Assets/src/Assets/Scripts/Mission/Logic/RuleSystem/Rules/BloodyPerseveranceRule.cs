/*
 * Passive player rule that adds one integer additive super buff on Rule_BleedDuration, with no
 * skill type given.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class BloodyPerseveranceRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public BloodyPerseveranceRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // No skill type is passed, so this uses the single-argument overload rather than one
            // scoped to a named skill.
            AddAdditiveSuperBuff_int(EStatType.Rule_BleedDuration);
        }
    }
}
