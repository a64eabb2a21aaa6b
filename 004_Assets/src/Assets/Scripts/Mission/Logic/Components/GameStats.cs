/*
 * Creates an entity's stats component from the EntityStats helpers followed by one
 * GameStatsHelper.
 */
using System.Linq;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.Components {
    public class GameStats : EntityStats {
        /// <summary>
        /// The base helpers keep their order and come first; the combined array is built once for
        /// the type.
        /// </summary>
        public static readonly IStatsHelper[] StatsHelpers = EntityStats.StatsHelpers.Concat(new IStatsHelper[]
        {
            StatsHelper<GameStatsHelper>.Instance,
        }).ToArray();

        public GameStats(IEntity _entity) : base(_entity, StatsHelpers) {
        }
    }
}
