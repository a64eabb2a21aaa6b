using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
	public static class AchievementExtensions
	{
		/// <summary>
		/// Lowest-idx unclaimed rank, else the highest-idx rank; null only when ranks is empty.
		/// Example: idx 1, 2, 3 with 1 claimed gives 2; all claimed gives 3.
		/// </summary>
		public static AchievementRank GetNextAvailableAchievementRank(this Achievement _definition)
		{
			AchievementRank achievementRank = null;
			AchievementRank achievementRank2 = null;
			for (int i = 0; i < _definition.ranks.Length; i++)
			{
				AchievementRank achievementRank3 = _definition.ranks[i];
				if (_definition.ranks[i].state != EAchievementState.EAS_CLAIMED && (achievementRank2 == null || achievementRank3.idx < achievementRank2.idx))
				{
					achievementRank2 = achievementRank3;
				}
				if (achievementRank == null || achievementRank3.idx > achievementRank.idx)
				{
					achievementRank = achievementRank3;
				}
			}
			return achievementRank2 ?? achievementRank;
		}

		/// <summary>
		/// Highest-idx claimed rank, or null when none is claimed.
		/// </summary>
		public static AchievementRank GetLastClaimedAchievementRank(this Achievement _definition)
		{
			AchievementRank achievementRank = null;
			for (int i = 0; i < _definition.ranks.Length; i++)
			{
				AchievementRank achievementRank2 = _definition.ranks[i];
				if (achievementRank2.state == EAchievementState.EAS_CLAIMED && (achievementRank == null || achievementRank2.idx > achievementRank.idx))
				{
					achievementRank = achievementRank2;
				}
			}
			return achievementRank;
		}

		public static int GetHighestRankIdx(this AchievementMapping.Definition _definition)
		{
			// Starting at 1 means the result is never below 1, even with no ranks.
			int num = 1;
			for (int i = 0; i < _definition.ranks.Length; i++)
			{
				AchievementMapping.RankDefinition rankDefinition = _definition.ranks[i];
				if (rankDefinition.idx > num)
				{
					num = rankDefinition.idx;
				}
			}
			return num;
		}

		/// <summary>
		/// First rank whose idx matches, or null.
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
