using UnityEngine;

namespace Assets.Scripts.UI.Screens.Leaderboard
{
    /// <summary>
    /// The type of the leaderboard elements.
    /// </summary>
    public enum ELeaderboardType
    {
        /// <summary>
        /// Header entries are mixed with list entries, so code that reads this value must handle
        /// both rows and headers.
        /// </summary>
        GlobalsHeader,
        GlobalFriends,
        GlobalHeroicRank,
        EventsHeader,
        EventsFriends,
        EventsAll,
        Overview = GlobalsHeader
    }
}
