/*
 * Builds an NPC stats component whose helper array is the NpcStats helpers followed by the
 * interaction and mission-character helpers, and passes that array to the base.
 */
using System.Linq;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.Components {
    public class InteractionCharacterStats : NpcStats, IInteractionStats {
        public static readonly IStatsHelper[] StatsHelpers = NpcStats.StatsHelpers.Concat(new IStatsHelper[]
        {
            StatsHelper<InteractionStatsHelper>.Instance,
            StatsHelper<MissionCharacterStatsHelper>.Instance,
        }).ToArray();

        public InteractionCharacterStats(IEntity _entity) : this(_entity, StatsHelpers) {
        }

        /// <summary>
        /// Lets a subclass pass its own helper array in place of StatsHelpers, so it can extend
        /// this list the same way.
        /// </summary>
        protected InteractionCharacterStats(IEntity _entity, IStatsHelper[] _statHelpers) : base(_entity, _statHelpers) {
        }
    }
}
