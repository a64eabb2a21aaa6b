/*
 * Category trigger for assassin characters that passes only when the base checks pass and a
 * caller-supplied predicate accepts the entity's current aware-enemies count.
 */
using System;

using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class AwareEnemiesCountSkillTrigger<T> : CategoryTriggerBase<T> where T : AssassinCharacter
    {
        private readonly Predicate<int> m_CountPredicate;

        public AwareEnemiesCountSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, Predicate<int> _countPredicate)
            : base(ETriggerType.AwareEnemiesCount, _owner, _frequency, _categoryFlags)
        {
            m_CountPredicate = _countPredicate;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // The predicate runs only after the base check succeeds, because && short-circuits. It
            // reads _entity.EntityStats, not the buffed _stats. For example, a predicate n => n >=
            // 2 makes the trigger active with two or more aware enemies.
            return base.IsActive(_entity, _stats)
                && m_CountPredicate(_entity.EntityStats.Get_int(EStatType.Player_AwareEnemies));
        }
    }
}
