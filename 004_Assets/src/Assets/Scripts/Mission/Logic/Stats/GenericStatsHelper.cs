namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Holds the stats helper base that the per-group helpers derive from.
    /// </summary>
    public static class GenericStatsHelper
    {
        public abstract class StatsHelper<T> : Stats.StatsHelper<T>
            where T : Stats.StatsHelper<T>, new()
        {
            protected StatsHelper(StatTypes.StatsRange _immutableRange, StatTypes.StatsRange _mutableRange, StatTypes.StatsRange _computedRange)
                : base(_immutableRange, _mutableRange, _computedRange)
            {
            }
        }
    }
}
