/*
 * Passive player rule that adds one integer additive super buff on Rule_FastFingersStrikeCount,
 * scoped to the Fast_Fingers_01 skill type.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class FlurryRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public FlurryRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
        : base(_ruleDefinition, _parameters)
        {
            // A strike count is a whole number, so the integer helper is used and the skill name
            // is parsed on construction.
            AddAdditiveSuperBuff_int(EStatType.Rule_FastFingersStrikeCount, "Fast_Fingers_01".ToEnum<SkillTypes>());
        }
    }
}
