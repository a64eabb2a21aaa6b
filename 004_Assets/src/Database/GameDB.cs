using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Scripts;
using AssetBundleData;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.Definitions;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using static Assets.Scripts.Mission.Definitions.BuffData;
using static Assets.Scripts.Mission.Definitions.GameData;
using static Assets.Scripts.Mission.Definitions.InteractableObjectData;
using static Assets.Scripts.Mission.Definitions.NpcData;
using static Assets.Scripts.Mission.Definitions.PatrolData;
using static Assets.Scripts.Mission.Definitions.ProjectileData;
using static Assets.Scripts.Mission.Definitions.RuleData;
using static Assets.Scripts.Mission.Definitions.SkillData;
using static Assets.Scripts.Mission.Definitions.StaticObjectData;
using SharedBaseLib.System;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Utils;
using UnityEngine;

namespace Database
{
	/// <summary>
	/// The Main class of the game database system.
	/// </summary>
	public class GameDB
	{
		//--------------------------------------------------------------------------
		/// <summary>
		/// Sub DB container
		/// </summary>
		public class SubDB
		{
			/// <summary>
			/// SubDB constructor.
			/// </summary>
			/// <param name="_name">SubDB Name (exemple: Animator)</param>
			/// <param name="_type">SubDB DBEntry Type (Exemple : AnimatorDef)</param>
			public SubDB(string _name, Type _type)
			{
				Name  = _name;
				Type = _type;
			}

			/// <summary>
			/// Curent Sub-Database Name
			/// </summary>
			public string Name  { get; private set; }

			/// <summary>
			/// Curent Sub-Database Type
			/// </summary>
			public Type Type { get; private set; }

			/// <summary>
			/// Curent Sub-Database Content (List of <see cref="DBEntry"/> by its <see cref="GameID"/>)
			/// </summary>
			public BBDictionary<GameID, DBEntry> Data
			{
			get
			{
				return m_data;
			}
			}

			BBDictionary<GameID, DBEntry> m_data = new BBDictionary<GameID, DBEntry>();
		}

		//--------------------------------------------------------------------------
		BBDictionary<GameID, DBEntry> m_dictionary = new BBDictionary<GameID, DBEntry>();
		BBDictionary<Type, SubDB> m_subDBs = new BBDictionary<Type, SubDB>();
		BBDictionary<int, AssetBundleData.AssetBundleInfo> m_assetBundleInfos = new BBDictionary<int, AssetBundleData.AssetBundleInfo>();

		/// <summary>
		/// Constructor of the <see cref="Database.GameDB"/>. Loads every <see cref="DBEntry"/> in the current game.
		/// </summary>
		/// <param name="_filename">path of the database</param>
		public GameDB(string _filename, AcierProtocol.EQualityAssetBundle _quality)
		{
			// Opens a profiling scope that Profiling.Stop closes once loading and definition setup
			// are done, so the dump below covers the whole start-up.
			Profiling.Start("GameDB(string)", float.MaxValue);
			
			// DefinitionManager is initialized before any entry is read, and its definitions are
			// built only after every entry has been placed in its SubDB.
			DefinitionManager.Initialize();
			
			m_dictionary.Clear();
			m_assetBundleInfos.Clear();
			// SubDBs must exist before the loop below fills them. A null argument selects
			// s_SubDbTypes.
			CreateSubDBs(null);

			GameDBSerializer.ReadGameDBFromFile(_filename, m_assetBundleInfos, _quality, m_dictionary);

			foreach (var kvp in m_dictionary)
			{
				// The key is the nearest type in the entry's hierarchy that declares
				// DatabaseAttribute. A SubDB must already exist for that type, so new entry types
				// need a matching entry in s_SubDbTypes.
				m_subDBs[GetSubDbType(kvp.Value)].Data.Add(kvp.Key, kvp.Value);
			}

			Singleton<DefinitionManager>.Instance.InitializeDefinitions();

			Profiling.Stop();
			Profiling.DumpLastFrame(SolraDor.Logging.ChannelLogger.EVerbosity.INFO);
		}

		#region subDBs
		/// <summary>
		/// This list defines all the types of DBEntry within the game and their corresponding subDBs.
		/// SubDbName have to be equal to the xml node name define in properties.
		/// This order have to be respected.
		/// For example: the type AnimatorDef was used in the previous game and the corresponding DB file was
		/// database_Animatordef.xml. The new subDb is named Animator.
		/// </summary>
		static readonly Type[] s_SubDbTypes = new Type[]
		{
			typeof(AnimatorDef),
			typeof(AudioControllerDef),
			typeof(AudioMixingGroupDef),
			typeof(AudioMixStateDef),
			typeof(ColorDef),
			typeof(ColorTableDef),
			typeof(EffectPackage),
			typeof(HeadDef),
			typeof(HumanoidDef),
			typeof(AccessoryDef),
			typeof(ItemDef),
			typeof(SoundDef),
			typeof(TranslationsDef),
			typeof(RegionDefinition),
			typeof(CodexDefinition),
			typeof(AvatarDefinition),
			typeof(BuffDefinition),
			typeof(GameDefinition),
			typeof(InteractableObjectDefinition),
			typeof(NpcDefinition),
			typeof(PatrolDefinition),
			typeof(ProjectileDefinition),
			typeof(RuleDefinition),
			typeof(SkillDefinition),
			typeof(StaticObjectDefinition),
			typeof(DownloadScreenDef),
			typeof(AchievementDefinition),
			typeof(AchievementCategoryDefinition),
            typeof(UIAtlasDefinition),
            typeof(CTADefinitionBase),
            typeof(EntitlementDefinition),
            typeof(CampaignDefinition),
            typeof(BodyPartTableDefinition),
			typeof(BodyPartDefinition)
		};
		#endregion subDBs

		/// <summary>
		/// Find the <see cref="GameID"/> corresponding to a guid.
		/// </summary>
		/// <param name="_guid">The string input guid. Can be null or invalid.</param>
		/// <param name="_gameId">The found <see cref="GameID"/></param>
		public bool TryFindGameIdFromGuid(string _guid, out GameID _gameId)
		{
			// The dummy id is only a lookup key. The GameID returned is the one stored on the
			// entry.
			GameID gameID = GameID.CreateDummy(_guid);
			DBEntry retrievedDBEntry;
			if (m_dictionary.TryGetValue(gameID, out retrievedDBEntry))
			{
				_gameId = retrievedDBEntry.GameID;
				return true;
			}

				// On a miss the out value is GameID.Invalid and the result is false.
				_gameId = GameID.Invalid;
				return false;
		}

		public GameID FindGameIdFromGuid(string _guid)
		{
			GameID gameID = GameID.CreateDummy(_guid);
			DBEntry retrievedDBEntry;
			if (m_dictionary.TryGetValue(gameID, out retrievedDBEntry))
			{
				return retrievedDBEntry.GameID;
			}

			return GameID.Invalid;
		}

		public bool FindGameIdFromGuidHash(int _guidHash, ref GameID _result)
		{
			// Same lookup as FindGameIdFromGuid, but keyed by the guid hash. On a miss _result
			// keeps the value the caller passed in.
			GameID gameId = GameID.CreateDummy(_guidHash);
			DBEntry retrievedDBEntry;
			if (m_dictionary.TryGetValue(gameId, out retrievedDBEntry) == false)
			{
				return false;
			}

			_result = retrievedDBEntry.GameID;
			return true;
		}

		/// <summary>
		/// Returns a <see cref="DBEntry"/> item by his <see cref="GameID"/>.
		/// </summary>
		/// <typeparam name="T">The Type of the <see cref="DBEntry"/></typeparam>
		/// <param name="_gameID">The GameID of the <see cref="DBEntry"/></param>
		/// <returns>The requested DB Entry. Null if the item does not exist.</returns>
		public T GetItem<T>(GameID _gameID) where T : DBEntry
		{
			DBEntry dbEntry = null;

			// Invalid ids return null without a dictionary lookup.
			if (GameID.IsValid(_gameID) == false)
			{
				return null;
			}

			if (m_dictionary.TryGetValue(_gameID, out dbEntry))
			{
				// An entry that exists under another type also yields null, because of the as
				// cast.
				return dbEntry as T;
			}

			return null;
		}

		/// <summary>
		/// Returns a list of pairs (<see cref="GameID"/>, <see cref="DBEntry"/>) of a given type.
		/// </summary>
		/// <typeparam name="T">The type of the <see cref="DBEntry"/></typeparam>
		/// <returns>A list of the key-value pair result.</returns>
		public List<KeyValuePair<GameID, DBEntry>> GetItems<T>() where T : DBEntry
		{
			BBDictionary<GameID, DBEntry> dataToConsider;

			// DBEntry itself returns every entry. Any other T must be a SubDB key, that is a
			// listed type carrying DatabaseAttribute, not a subclass of one.
			if ( typeof(T) == typeof(DBEntry) )
			{
				dataToConsider = m_dictionary;
			}
			else
			{
				dataToConsider = m_subDBs[typeof(T)].Data;
			}

			// ToList copies the pairs, so callers may change the result without touching the
			// database.
			return dataToConsider.ToList();
		}

		/// <summary>
		/// Check is a given <see cref="DBEntry"/> exists within the database.
		/// </summary>
		/// <param name="_dbEntry">The entry we are looking for.</param>
		/// <returns>True if the dbEntry exists. False otherwise.</returns>
		public bool Contains(DBEntry _dbEntry)
		{
			// _dbEntry must not be null. Only its GameID is compared, not the instance.
			return m_dictionary.ContainsKey(_dbEntry.GameID);
		}

		private void CreateSubDBs(Type[] _dbEntryTypes)
		{
			if (_dbEntryTypes == null)
			{
				_dbEntryTypes = s_SubDbTypes;
			}

			foreach (Type type in _dbEntryTypes)
			{
				// Types that are not classes, not DBEntry subclasses, or lack DatabaseAttribute
				// get no SubDB and are skipped without any message.
				if (type.IsClass == false)
					continue;

				if (typeof(DBEntry).IsAssignableFrom(type) == false)
					continue;

				// inherit is false, so only an attribute declared on the type itself counts.
				object[] subDbAttribs = type.GetCustomAttributes(typeof(DatabaseAttribute), false) as object[];
				Debug.Assert(subDbAttribs != null);
				if (subDbAttribs.Length > 0)
				{
					DatabaseAttribute dbAttrb = subDbAttribs[0] as DatabaseAttribute;
					// The SubDB name comes from the attribute, not from the type name.
					SubDB subDB = new SubDB(dbAttrb.Name, type);
					m_subDBs.Add(type, subDB);
				}
			}
		}

		public void Dump()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var kvp in m_dictionary)
			{
				sb.AppendLine(kvp.Value.GameID.ToString());
			}
			Debug.Log(sb.ToString());
		}
		/// <summary>
		/// Clears all the cached resources created by all the DBEntries of the game.
		/// </summary>
		public void ClearCachedResources()
		{
			foreach (var kvp in m_dictionary)
			{
				kvp.Value.ClearCache();
			}
		}

		public AssetBundleInfo GetAssetBundleInfo(GameID _gameID)
		{
			// Expects _gameID to name a loaded entry. GetItem returns null for an invalid or
			// unknown id.
			DBEntry dbEntry = GetItem<DBEntry>(_gameID);

			return dbEntry.AssetBundleInfo;
		}
		public IEnumerable<AssetBundleInfo> GetEnforcedLoadingAssetBundleInfos()
		{
			// A new list is built on each call, holding only bundles flagged EnforceLoading.
			List<AssetBundleInfo> assetBundleInfosToBeLoaded = new List<AssetBundleInfo>();
			foreach (var assetBundleInfo in m_assetBundleInfos )
			{
				if( assetBundleInfo.Value.EnforceLoading )
				{
					assetBundleInfosToBeLoaded.Add(assetBundleInfo.Value);
				}
			}
			return assetBundleInfosToBeLoaded;
		}
		
		public HashSet<AssetBundleInfo> GetAssetBundleInfos()
		{
			// The set drops duplicate AssetBundleInfo values by their equality.
			HashSet<AssetBundleInfo> assetBundleInfos = new HashSet<AssetBundleInfo>();
			foreach (var assetBundleInfo in m_assetBundleInfos)
			{
				assetBundleInfos.Add(assetBundleInfo.Value);
			}
			return assetBundleInfos;
		}

		public AssetBundleInfo GetAssetBundleInfoByBundleId(int _id)
		{
			AssetBundleInfo assetBundleInfo = null;
			// Returns null when no bundle with that id was kept for the chosen quality.
			m_assetBundleInfos.TryGetValue(_id, out assetBundleInfo );

			return assetBundleInfo;
		}

		public SubDB GetSubDB(Type _type)
		{
			return m_subDBs[_type];
		}

		/// <summary>
		/// Gets the type of the sub DB.
		/// </summary>
		/// <param name="_dbEntry">The DB entry.</param>
		/// <returns></returns>
		private Type GetSubDbType(DBEntry _dbEntry)
		{
			Type type = _dbEntry.GetType();

			object[] subDbAttribs = type.GetCustomAttributes(typeof(DatabaseAttribute), false) as object[];

			// Walks up from the concrete type to the first type declaring DatabaseAttribute
			// itself. That type is the SubDB key.
			while ( subDbAttribs.Length == 0 && type != null)
			{
				type = type.BaseType;
				subDbAttribs = type.GetCustomAttributes(typeof(DatabaseAttribute), false) as object[];
			}

			return type;
		}
		
		public static string ConvertGUIDToName(int _guidInput)
		{
			GameID gameID = GameID.Invalid;
			// Uses the global database instance. An unknown hash or a hash that is not a valid
			// NpcType gives "Undefined".
			bool bValidGUID = Main.Instance.GameDB.FindGameIdFromGuidHash(_guidInput, ref gameID);
			if( bValidGUID )
			{
				NpcType npcType = new NpcType(gameID);
                if (npcType.IsValid)
                {
                    return npcType.Definition.Name;
                }
			}
			return "Undefined";
		}


	}
}
