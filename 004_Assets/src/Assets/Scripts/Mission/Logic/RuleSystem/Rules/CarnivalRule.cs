/*
 * Passive player rule that adds two additive super buffs scoped to the Disguise_01 skill type. One
 * is a float on relative health retrieval and one is an integer on confused duration.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CarnivalRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public CarnivalRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Parsed once so both buffs below target the same skill type.
            Enum<SkillTypes> disguiseType = "Disguise_01".ToEnum<SkillTypes>();
            AddAdditiveSuperBuff_float(EStatType.Rule_RetrieveHealthRelative, disguiseType);
            // The duration stat is an integer, so it goes through the _int helper.
            AddAdditiveSuperBuff_int(EStatType.Rule_ConfusedDuration, disguiseType);
        }
    }
}
