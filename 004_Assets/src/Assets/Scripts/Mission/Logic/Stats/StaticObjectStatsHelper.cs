/*
 * Stats helper for static objects. Its mutable range is bounded by the StaticObject start and end
 * markers, while the immutable and computed ranges are default-constructed. The shared instance
 * comes from StatsHelper.Instance.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A helper object managing the StaticObjectStats and providing/updating computed properties.
    /// </summary>
    public class StaticObjectStatsHelper : StatsHelper<StaticObjectStatsHelper>
    {
        #region Constructors
        public StaticObjectStatsHelper()
            : base(
            new StatTypes.StatsRange(),
            new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_StaticObject, StatTypes.EStatType.__End_Mutable_StaticObject),
            new StatTypes.StatsRange())
        {
        }
        #endregion Constructors
    }
}
