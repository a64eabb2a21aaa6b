using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.Achievements
{
	/// <summary>
	/// One node of the achievement category tree: the achievement definitions of the category and of
	/// its sub-categories, with the player's progress on them.
	/// </summary>
	public class AchievementCategoryData
	{
		private readonly List<AchievementMapping.Definition> m_definitions = new List<AchievementMapping.Definition>();

		public string CategoryId { get; private set; }

		public List<AchievementCategoryData> SubCategories { get; private set; }

		/// <summary>
		/// The player's achievements of this node, by definition id.
		/// </summary>
		public Dictionary<string, Achievement> IdToAchievements { get; private set; }

		public int TotalCount { get { return m_definitions.Count; } }

		/// <summary>
		/// Share of the ranks of this node that are reached (claimable or claimed), 0 to 1.
		/// </summary>
		public float Progress { get; private set; }

		public Achievement LastClaimableAchievement { get; private set; }

		public Achievement LastClaimedAchievement { get; private set; }

		/// <summary>
		/// True when a claimable rank has not been read yet.
		/// </summary>
		public bool HasUnread { get; private set; }

		public AchievementCategoryData(string _categoryId)
		{
			CategoryId = _categoryId;
			SubCategories = new List<AchievementCategoryData>();
			IdToAchievements = new Dictionary<string, Achievement>();
		}

		/// <summary>
		/// Appends the definitions of this node (its own and its sub-categories').
		/// </summary>
		public void GetAllAchievements(ref List<AchievementMapping.Definition> _result)
		{
			_result.AddRange(m_definitions);
		}

		/// <summary>
		/// Takes a definition of this node and the player's entry for it (null when the player has none).
		/// </summary>
		internal void Add(AchievementMapping.Definition _definition, Achievement _achievement)
		{
			m_definitions.Add(_definition);
			if (_achievement != null)
			{
				IdToAchievements[_definition.id] = _achievement;
			}
		}

		/// <summary>
		/// Computes progress, last claimable/claimed and unread from the entries taken.
		/// </summary>
		internal void Evaluate()
		{
			int ranks = 0;
			int reached = 0;
			HasUnread = false;
			LastClaimableAchievement = null;
			LastClaimedAchievement = null;
			for (int i = 0; i < m_definitions.Count; ++i)
			{
				AchievementMapping.Definition definition = m_definitions[i];
				ranks += definition.ranks.Length;
				Achievement achievement;
				if (!IdToAchievements.TryGetValue(definition.id, out achievement))
				{
					continue;
				}
				for (int r = 0; r < achievement.ranks.Length; ++r)
				{
					AchievementRank rank = achievement.ranks[r];
					if (rank.state == EAchievementState.AchievementNotReached)
					{
						continue;
					}
					++reached;
					if (rank.state == EAchievementState.AchievementClaimable)
					{
						LastClaimableAchievement = achievement;
						if (!LocalStorage.Instance.IsAchievementRead(definition.id, rank.idx))
						{
							HasUnread = true;
						}
					}
				}
				if (achievement.GetLastClaimedAchievementRank() != null)
				{
					LastClaimedAchievement = achievement;
				}
			}
			Progress = ranks > 0 ? (float)reached / ranks : 0f;
		}
	}
}
