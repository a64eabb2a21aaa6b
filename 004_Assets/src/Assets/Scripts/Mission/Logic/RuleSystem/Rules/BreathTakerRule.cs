/*
 * Passive player rule with two additive super buffs: an integer one on Rule_SilencedDuration with
 * no skill type, and a float one on Rule_SkillDamageFactor scoped to Silent_Dagger_01.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class BreathTakerRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public BreathTakerRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // No skill type is given here, while the next buff names one, so the two buffs are
            // scoped differently.
            AddAdditiveSuperBuff_int(EStatType.Rule_SilencedDuration);
            AddAdditiveSuperBuff_float(EStatType.Rule_SkillDamageFactor, "Silent_Dagger_01".ToEnum<SkillTypes>());
        }
    }
}
