/*
 * Sets up the stats helper for projectiles, which have only a mutable stat range; the immutable
 * and computed ranges are empty.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Stats;

    public class ProjectileStatsHelper : StatsHelper<ProjectileStatsHelper>
    {
        public ProjectileStatsHelper()
            : base(new StatTypes.StatsRange(), new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Projectile, StatTypes.EStatType.__End_Mutable_Projectile), new StatTypes.StatsRange())
        { }
    }
}
