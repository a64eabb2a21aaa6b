/*
 * Covers only the immutable map generator range; it has no mutable or computed stats.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using System.Diagnostics.CodeAnalysis;

    public class MapGeneratorStatsHelper : GenericStatsHelper.StatsHelper<MapGeneratorStatsHelper>
    {
        public MapGeneratorStatsHelper()
            : base(new StatTypes.StatsRange(StatTypes.EStatType.__Start_Immutable_MapGenerator, StatTypes.EStatType.__End_Immutable_MapGenerator)
                  , new StatTypes.StatsRange()
                  , new StatTypes.StatsRange())
        {
        }
    }
}
