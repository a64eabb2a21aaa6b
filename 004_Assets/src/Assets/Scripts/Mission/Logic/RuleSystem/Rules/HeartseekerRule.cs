/*
 * The class supplies a static factory for a chance-based health effect on assassin characters. It
 * wires two getters that read the Heartseeker_01 skill's buffed stats from the entity itself,
 * ignoring the passed stats handle. The constructor adds nothing, so the effect exists only when
 * MakeEffect is called. Both getters return 0 when the entity lacks the skill.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class HeartseekerRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public HeartseekerRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
        }

        /// <summary>
        /// Static so the skill name is parsed once for all getter calls.
        /// </summary>
        private static readonly Enum<SkillTypes> ThisSkillType = "Heartseeker_01".ToEnum<SkillTypes>();

        /// <summary>
        /// The getters are static methods, so the effect holds no state from any rule instance
        /// beyond the owner passed in.
        /// </summary>
        public static IEffect MakeEffect(IRule _owner, ETargetSource _targetSource)
        {
            return new GiveHpByChanceEffect<AssassinCharacter, ISkillPayload>(_owner, _targetSource, ChanceGetter, HpBonusGetter);
        }

        /// <summary>
        /// The chance comes from the entity's own skill stats. The _stats argument is not used.
        /// </summary>
        private static float ChanceGetter(AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            // Without the skill, the chance is 0.
            if (_entity.Skills.Has(ThisSkillType))
            {
                return _entity.Skills.GetBuffedStat_float(ThisSkillType, EStatType.Rule_RetrieveHealthChance);
            }
            return 0;
        }

        /// <summary>
        /// Returns an absolute HP amount. For example, a max health of 200 and a relative value of
        /// 0.1 give 20.
        /// </summary>
        private static float HpBonusGetter(AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (_entity.Skills.Has(ThisSkillType))
            {
                // Actual max health is read from the player stats at call time, so current buffs
                // to max health are included.
                float maxHealth = _entity.PlayerStats.Get_float(EStatType.Character_Conflict_ActualMaxHealth);
                return maxHealth * _entity.Skills.GetBuffedStat_float(ThisSkillType, EStatType.Rule_RetrieveHealthRelative);
            }
            return 0;
        }
    }
}
