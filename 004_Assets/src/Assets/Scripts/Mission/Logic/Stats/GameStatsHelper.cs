/*
 * Covers the game's immutable, mutable and computed stat ranges and adds nothing beyond what the
 * base helper does with them.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using System.Diagnostics.CodeAnalysis;

    public class GameStatsHelper : GenericStatsHelper.StatsHelper<GameStatsHelper>
    {
        public GameStatsHelper()
            : base(new StatTypes.StatsRange(StatTypes.EStatType.__Start_Immutable_Game, StatTypes.EStatType.__End_Immutable_Game)
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Game, StatTypes.EStatType.__End_Mutable_Game)
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Computed_Game, StatTypes.EStatType.__End_Computed_Game))
        {
        }
    }
}
