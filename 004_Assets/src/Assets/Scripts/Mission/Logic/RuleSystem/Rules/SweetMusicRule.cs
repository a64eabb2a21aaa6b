/*
 * Passive player rule that adds three overwriting super buffs. A float buff on attraction range is
 * scoped to Distraction_01, and two integer buffs on duration and hiding spots have no skill type.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class SweetMusicRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public SweetMusicRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Overwriting means the rule value replaces the stat's value instead of adding to or
            // scaling it.
            AddOverwritingSuperBuff_float(EStatType.Rule_AttractionRange, "Distraction_01".ToEnum<SkillTypes>());
            AddOverwritingSuperBuff_int(EStatType.Rule_SweetMusicDuration);
            // This buff and the one above pass no skill type, unlike the range buff.
            AddOverwritingSuperBuff_int(EStatType.Rule_SweetMusicHidingSpots);
        }
    }
}
