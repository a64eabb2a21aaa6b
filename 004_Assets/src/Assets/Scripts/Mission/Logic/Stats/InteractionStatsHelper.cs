/*
 * Covers only the mutable interaction range; the immutable and computed ranges are empty, and
 * there are no overrides.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using System.Diagnostics.CodeAnalysis;

    public class InteractionStatsHelper : GenericStatsHelper.StatsHelper<InteractionStatsHelper>
    {
        public InteractionStatsHelper()
            : base(new StatTypes.StatsRange()
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Interaction, StatTypes.EStatType.__End_Mutable_Interaction)
                  , new StatTypes.StatsRange())
        {
        }
    }
}
