/*
 * Passive player rule that adds one integer additive super buff on Rule_BlindedDuration, tied to
 * the Fan_of_Knives_01 skill type.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class BlindingMetalRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public BlindingMetalRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // This uses the _int helper because the duration stat is an integer, unlike the float
            // chance stats in sibling rules.
            AddAdditiveSuperBuff_int(EStatType.Rule_BlindedDuration, "Fan_of_Knives_01".ToEnum<SkillTypes>());
        }
    }
}
