/*
 * Covers only the mutable entity range; the immutable and computed ranges are empty, and all
 * behaviour comes from the base helper.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using System.Diagnostics.CodeAnalysis;

    public class EntityStatsHelper : GenericStatsHelper.StatsHelper<EntityStatsHelper>
    {
        public EntityStatsHelper()
            : base(new StatTypes.StatsRange()
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Entity, StatTypes.EStatType.__End_Mutable_Entity)
                  , new StatTypes.StatsRange())
        {
        }
    }
}
