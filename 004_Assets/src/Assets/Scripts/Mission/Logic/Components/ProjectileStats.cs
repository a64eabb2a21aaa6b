/*
 * Projectile stats component whose helper list is the base entity helpers followed by the
 * projectile helper.
 */
using System.Linq;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class ProjectileStats : EntityStats
    {
        public ProjectileStats(IEntity _entity) : base(_entity, StatsHelpers) { }
        public static readonly IStatsHelper[] StatsHelpers =
            new BBList<IStatsHelper>(EntityStats.StatsHelpers)
                .Concat(new IStatsHelper[] {
                    StatsHelper<ProjectileStatsHelper>.Instance,
                }).ToArray();
    }
}
