/*
 * Passive player rule that adds one additive float buff pairing
 * Character_Conflict_PiercingSurpriseArmourFactor with Rule_PiercingSurpriseArmourFactor.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class PiercingSurpriseRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public PiercingSurpriseRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Additive, so the rule value is added to the character's factor rather than scaling
            // it.
            AddAdditiveBuff_float(EStatType.Character_Conflict_PiercingSurpriseArmourFactor, EStatType.Rule_PiercingSurpriseArmourFactor);
        }
    }
}
