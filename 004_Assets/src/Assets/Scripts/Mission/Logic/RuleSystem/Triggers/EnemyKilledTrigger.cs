/*
 * Category trigger that is active only on the turn right after the recorded recently-killed-enemy
 * turn.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class EnemyKilledTrigger<T> : CategoryTriggerBase<T> where T : IRulesCarrier
    {
        public EnemyKilledTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
            : base(ETriggerType.EnemyKilled, _owner, _frequency, _categoryFlags)
        {
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // For example, if the game stat holds 7, the trigger is active only while CurrentTurn
            // is 8. On turn 9 and later it is inactive again.
            return base.IsActive(_entity, _stats)
                && LogicMain.CurrentTurn == LogicMain.GameStats.Get_int(EStatType.Game_RecentlyKilledEnemyTurn) + 1;
        }
    }
}
