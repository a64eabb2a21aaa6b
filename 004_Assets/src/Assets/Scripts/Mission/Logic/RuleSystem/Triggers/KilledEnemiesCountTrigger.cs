/*
 * Makes a player trigger that tests the game-wide recently killed enemy count against a
 * caller-supplied predicate. It has no target and only adds this test to the base frequency and
 * category checks.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class KilledEnemiesCountTrigger : CategoryTriggerBase<PlayerCharacter>
    {
        private readonly Predicate<int> m_CountPredicate;

        #region Constructors (1) 

        public KilledEnemiesCountTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, Predicate<int> _countPredicate)
            : base(ETriggerType.KilledEnemiesCount, _owner, _frequency, _categoryFlags)
        {
            m_CountPredicate = _countPredicate;
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            // The stat is read before the base check, and the predicate decides the threshold:
            // with c => c >= 3, a count of 2 fails.
            int count = LogicMain.GameStats.Get_int(EStatType.Game_RecentlyKilledEnemyCount);
            return base.IsActive(_entity, _stats) && m_CountPredicate(count);
        }
        #endregion Methods 
    }
}
