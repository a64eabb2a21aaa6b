/*
 * Picks ranks from an achievement's rank array by their idx values and claim state, and looks up
 * rank definitions in an achievement mapping. Each method scans linearly and compares idx, so
 * array order does not matter.
 */
using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
	public static class AchievementExtensions
	{
		/// <summary>
		/// Returns the unclaimed rank with the lowest idx. If every rank is claimed, it returns the
		/// rank with the highest idx, and it returns null when there are no ranks. Example: idx 1
		/// claimed, idx 2 and 3 unclaimed gives rank 2; all three claimed gives rank 3.
		/// </summary>
		public static AchievementRank GetNextAvailableAchievementRank(this Achievement _definition)
		{
			AchievementRank highestRank = null;
			AchievementRank lowestUnclaimedRank = null;
			for (int i = 0; i < _definition.ranks.Length; i++)
			{
				AchievementRank rank = _definition.ranks[i];
				if (_definition.ranks[i].state != EAchievementState.EAS_CLAIMED && (lowestUnclaimedRank == null || rank.idx < lowestUnclaimedRank.idx))
				{
					lowestUnclaimedRank = rank;
				}
				if (highestRank == null || rank.idx > highestRank.idx)
				{
					highestRank = rank;
				}
			}
			return lowestUnclaimedRank ?? highestRank;
		}

		/// <summary>
		/// Returns the claimed rank with the highest idx, or null when nothing is claimed.
		/// </summary>
		public static AchievementRank GetLastClaimedAchievementRank(this Achievement _definition)
		{
			AchievementRank lastClaimedRank = null;
			for (int i = 0; i < _definition.ranks.Length; i++)
			{
				AchievementRank rank = _definition.ranks[i];
				if (rank.state == EAchievementState.EAS_CLAIMED && (lastClaimedRank == null || rank.idx > lastClaimedRank.idx))
				{
					lastClaimedRank = rank;
				}
			}
			return lastClaimedRank;
		}

		public static int GetHighestRankIdx(this AchievementMapping.Definition _definition)
		{
			// The starting value of 1 means the result is at least 1, even for an empty rank list
			// or when every idx is below 1.
			int highestIdx = 1;
			for (int i = 0; i < _definition.ranks.Length; i++)
			{
				AchievementMapping.RankDefinition rankDefinition = _definition.ranks[i];
				if (rankDefinition.idx > highestIdx)
				{
					highestIdx = rankDefinition.idx;
				}
			}
			return highestIdx;
		}

		/// <summary>
		/// Returns the first definition whose idx equals _id, or null when none matches.
		/// </summary>
		public static AchievementMapping.RankDefinition GetRankDefinitionByIdx(this AchievementMapping.Definition _definition, int _id)
		{
			for (int i = 0; i < _definition.ranks.Length; i++)
			{
				AchievementMapping.RankDefinition rankDefinition = _definition.ranks[i];
				if (rankDefinition.idx == _id)
				{
					return rankDefinition;
				}
			}
			return null;
		}
	}
}
