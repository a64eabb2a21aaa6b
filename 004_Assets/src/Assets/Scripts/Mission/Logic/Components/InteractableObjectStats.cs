/*
 * Extends the base EntityStats helper set with interaction and map-generator stats helpers, builds
 * the combined array once in a static field and passes it to the base constructor.
 */
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class InteractableObjectStats : EntityStats , IInteractionStats
    {
        public static readonly IStatsHelper[] StatsHelpers =
            new BBList<IStatsHelper>(EntityStats.StatsHelpers)
                .Concat(new IStatsHelper[]
                {
                    StatsHelper<InteractionStatsHelper>.Instance
                    , StatsHelper<MapGeneratorStatsHelper>.Instance
                }).ToArray();

        public InteractableObjectStats(IEntity _entity) : base(_entity, StatsHelpers)
        {
        }
    }
}
