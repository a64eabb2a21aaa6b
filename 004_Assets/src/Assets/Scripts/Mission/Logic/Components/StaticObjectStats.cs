/*
 * Stats component for static objects. Its helper array is the base EntityStats helpers plus the
 * static-object helper; it hides the base field and is passed to the base constructor.
 */
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using System.Linq;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class StaticObjectStats : EntityStats
    {
        new public static readonly IStatsHelper[] StatsHelpers = new BBList<IStatsHelper>(EntityStats.StatsHelpers).Concat(
        new[]
        {
            StatsHelper<StaticObjectStatsHelper>.Instance,
        }).ToArray();

        public StaticObjectStats(IEntity _entity)
            : base(_entity, StatsHelpers)
        {
        }
    }
}
