using System;
using System.Collections.Generic;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using AchievementDefinition = Assets.Scripts.Database.AchievementDefinition;
using AchievementCategoryDefinition = Assets.Scripts.Database.AchievementCategoryDefinition;

namespace Assets.Scripts.Achievements
{
	/// <summary>
	/// Passes the profile's achievement updates on to the achievement screens and badges.
	/// </summary>
	public class AchievementsManager
	{
		/// <summary>
		/// Number of counter ordinals (highest ECounterType value + 1), the size of a mission's counter lists.
		/// </summary>
		public static readonly int AchievementCounterCount = Enum.GetValues(typeof(ECounterType)).Cast<int>().Max() + 1;

		public event Action AchievementDataUpdated;
		public event Action CountersUpdated;
		/// <summary>
		/// Raised in a mission when a counter reaches the goal of an achievement's rank (definition, rank idx).
		/// </summary>
		public event Action<AchievementMapping.Definition, int> AchievementReached;

		private AchievementCategoryData m_root;
		private AcierProtocol.Achievements m_builtFrom;
		private readonly Dictionary<string, AchievementCategoryData> m_categories = new Dictionary<string, AchievementCategoryData>();
		private readonly HashSet<string> m_reachedInMission = new HashSet<string>();

		/// <summary>
		/// The root of the category tree (no category id): every achievement. Built again when the profile holds other
		/// achievements than it was built from (a profile update replaces them without onAchievementUpdate).
		/// </summary>
		public AchievementCategoryData AchievementCategoryData
		{
			get
			{
				UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
				if (m_root == null || (profile != null && profile.achievements != m_builtFrom))
				{
					Rebuild();
				}
				return m_root;
			}
		}

		public void InitEvents()
		{
			EventDelegate.Add( Singleton<StateManager>.Instance.ProfileManager.onAchievementUpdate, OnAchievementUpdate );
			EventDelegate.Add( Singleton<StateManager>.Instance.ProfileManager.onCountersUpdate, OnCountersUpdate );
		}

		/// <summary>
		/// The achievement templates arrived: the category tree is built again on next use.
		/// </summary>
		public void InitStatics()
		{
			m_root = null;
		}

		private void OnAchievementUpdate()
		{
			m_root = null;
			if ( AchievementDataUpdated != null )
				AchievementDataUpdated();
		}

		private void OnCountersUpdate()
		{
			if ( CountersUpdated != null )
				CountersUpdated();
		}

		/// <summary>
		/// The counter named by a mission's achievement entry, or null when the name is no counter.
		/// </summary>
		public static ECounterType? ToCounterType(string _name)
		{
			ECounterType counterType;
			if (!string.IsNullOrEmpty(_name) && Enum.TryParse(_name, out counterType) && Enum.IsDefined(typeof(ECounterType), counterType))
			{
				return counterType;
			}
			return null;
		}

		/// <summary>
		/// The node of the category; the root for no id, null for an unknown one.
		/// </summary>
		public AchievementCategoryData GetAchievementCategoryData(string _categoryId)
		{
			AchievementCategoryData root = AchievementCategoryData;
			if (string.IsNullOrEmpty(_categoryId))
			{
				return root;
			}
			AchievementCategoryData data;
			m_categories.TryGetValue(_categoryId, out data);
			return data;
		}

		public AchievementMapping.Definition GetAchievementMappingDefinition(string _id)
		{
			return Singleton<StateManager>.Instance.TemplateManager.AchievementMapping.achievements.FirstOrDefault(_d => _d.id == _id);
		}

		public AchievementDefinition GetAchievementDefinition(AchievementMapping.Definition _definition)
		{
			return _definition == null ? null : GetAchievementDefinition(_definition.id);
		}

		/// <summary>
		/// The game data entry of the achievement whose guid is the mapping id, or null.
		/// </summary>
		public AchievementDefinition GetAchievementDefinition(string _id)
		{
			return GetDBEntry<AchievementDefinition>(_id);
		}

		public AchievementCategoryDefinition GetAchievementCategoryDefinition(string _categoryId)
		{
			return GetDBEntry<AchievementCategoryDefinition>(_categoryId);
		}

		private static T GetDBEntry<T>(string _guid) where T : global::Database.DBEntry
		{
			global::Database.GameDB gameDB = Main.Instance.GameDB;
			global::Database.GameID gameId;
			if (gameDB == null || string.IsNullOrEmpty(_guid) || !gameDB.TryFindGameIdFromGuid(_guid, out gameId))
			{
				return null;
			}
			return gameDB.GetItem<T>(gameId);
		}

		/// <summary>
		/// The profile's value of the counter (0 when it has none).
		/// </summary>
		public long GetCounterValue(ECounterType _counterType)
		{
			UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
			return profile == null ? 0 : profile.GetCounterAmountByType(_counterType);
		}

		/// <summary>
		/// A new mission: ranks reached in the last one may be reported again.
		/// </summary>
		public void OnMissionLoaded()
		{
			m_reachedInMission.Clear();
		}

		/// <summary>
		/// Reports each rank whose goal on the counter is passed by the mission's change from
		/// _previous to _current (added to the profile's value), once per mission, unless the
		/// player has reached it already.
		/// </summary>
		public void CheckIngameAchievements(ECounterType _counterType, BBList<ulong> _current, BBList<ulong> _previous)
		{
			int ordinal = (int)_counterType;
			long profileValue = GetCounterValue(_counterType);
			long before = profileValue + (long)_previous[ordinal];
			long now = profileValue + (long)_current[ordinal];
			Dictionary<string, Achievement> playerAchievements = AchievementCategoryData.IdToAchievements;

			foreach (AchievementMapping.Definition definition in Singleton<StateManager>.Instance.TemplateManager.AchievementMapping.achievements)
			{
				foreach (AchievementMapping.RankDefinition rank in definition.ranks)
				{
					foreach (AchievementMapping.Condition condition in rank.conditions)
					{
						if (condition.counterType != _counterType || before >= condition.goal || now < condition.goal)
						{
							continue;
						}
						Achievement achievement;
						if (playerAchievements.TryGetValue(definition.id, out achievement) &&
						    achievement.ranks.Any(_r => _r.idx == rank.idx && _r.state != EAchievementState.AchievementNotReached))
						{
							continue;
						}
						if (m_reachedInMission.Add(definition.id + "#" + rank.idx) && AchievementReached != null)
						{
							AchievementReached(definition, rank.idx);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the category tree from the templates and the player's achievements; a category
		/// holds its sub-categories' achievements too.
		/// </summary>
		private void Rebuild()
		{
			TemplateManager templates = Singleton<StateManager>.Instance.TemplateManager;
			UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
			Dictionary<string, AchievementCategoryData> parents = new Dictionary<string, AchievementCategoryData>();

			m_categories.Clear();
			m_builtFrom = profile != null ? profile.achievements : null;
			m_root = new AchievementCategoryData(null);
			foreach (AchievementCategoryMapping.Category category in templates.AchievementCategoryMapping.categories)
			{
				AddCategory(m_root, category, parents);
			}

			Dictionary<string, Achievement> playerAchievements = new Dictionary<string, Achievement>();
			if (profile != null && profile.achievements != null)
			{
				foreach (Achievement achievement in profile.achievements.entries)
				{
					playerAchievements[achievement.definitionId] = achievement;
				}
			}

			foreach (AchievementMapping.Definition definition in templates.AchievementMapping.achievements)
			{
				Achievement achievement;
				playerAchievements.TryGetValue(definition.id, out achievement);
				AchievementCategoryData node;
				if (definition.categoryId == null || !m_categories.TryGetValue(definition.categoryId, out node))
				{
					node = m_root;
				}
				for (; node != null; parents.TryGetValue(node.CategoryId ?? string.Empty, out node))
				{
					node.Add(definition, achievement);
				}
			}

			m_root.Evaluate();
			foreach (AchievementCategoryData data in m_categories.Values)
			{
				data.Evaluate();
			}
		}

		private void AddCategory(AchievementCategoryData _parent, AchievementCategoryMapping.Category _category, Dictionary<string, AchievementCategoryData> _parents)
		{
			AchievementCategoryData data = new AchievementCategoryData(_category.id);
			_parent.SubCategories.Add(data);
			m_categories[_category.id] = data;
			_parents[_category.id] = _parent;
			foreach (AchievementCategoryMapping.Category subCategory in _category.subCategories)
			{
				AddCategory(data, subCategory, _parents);
			}
		}
	}
}
