/*
 * Extends the interaction character stats with a detection stats helper. It fixes the refresh
 * interval at 0.4 seconds for frame updates and every 5 turns for turn updates.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.Stats;

    using SharedBaseLib.Core;

    using SolraDor.Utils.Extensions;

    public class AwareInteractionCharacterStats : InteractionCharacterStats, ICharacterDetectionStats
    {
        /// <summary>
        /// Built once by copying the base class's helper list and appending the detection helper,
        /// so these stats cover both sets. The constructor hands this array to the base.
        /// </summary>
        public static readonly IStatsHelper[] StatsHelpers =
            new BBList<IStatsHelper>(InteractionCharacterStats.StatsHelpers)
                {
                    StatsHelper<CharacterDetectionStatsHelper>.Instance
                }.ToArray();

        public AwareInteractionCharacterStats(IEntity _entity) : base(_entity, AwareInteractionCharacterStats.StatsHelpers)
        {
        }

        public override float FrameUpdateIntervalSeconds
        {
            get
            {
                return 0.4f;
            }
        }

        public override int TurnUpdateIntervalTurns
        {
            get
            {
                return 5;
            }
        }
    }
}
