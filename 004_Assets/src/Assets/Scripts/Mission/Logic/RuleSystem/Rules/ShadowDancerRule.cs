/*
 * Passive player rule that adds one float additive super buff on Rule_EffectRadius, scoped to the
 * Smoke_Bomb_01 skill type.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ShadowDancerRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public ShadowDancerRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // The radius is a float stat, so the _float helper is used. The skill name is parsed
            // each time a rule is built.
            AddAdditiveSuperBuff_float(EStatType.Rule_EffectRadius, "Smoke_Bomb_01".ToEnum<SkillTypes>());
        }
    }
}
