/*
 * Keeps one JSON dictionary of per-device UI state in memory and on disk: codex unlocks, item,
 * module and decryption notification flags, achievements, entitlements, general-purpose settings,
 * shop event marks, call-to-action counters, recent mission stats and mission progress flags. Each
 * section is a nested dictionary inside m_data, so changing a section and calling Save writes the
 * whole tree. Writes go to a temporary file first and are then moved over the data file, and on
 * load a complete temporary file wins over the data file. Codex, mission progress and CTA mission
 * history are mirrored in typed indices that only BuildIndices fills, and their writers record
 * nothing on disk until it has run. BeginGroupEdit and EndGroupEditAndSave batch many changes into
 * one write.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SharedBaseLib.Core;
using SolraDor.Utils;
using Database;
using Assets.Scripts.UI.State;
using MiniJSON;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.Database {
	/// <summary>
	/// All state lives in memory after construction and is re-read from disk only by Clear.
	/// </summary>
	public class LocalStorage : Singleton<LocalStorage> {
		/// <summary>
		/// Load compares the stored version with this; any other value, including a missing one
		/// read as -1, sets VersionIncrease and overwrites the stored number without touching the
		/// sections.
		/// </summary>
		private const int CurrentVersion = 7;
		/// <summary>
		/// Resolved once, during static initialisation, from Main.LoadSavedDataPath().
		/// </summary>
		private static readonly string DataFile = Main.LoadSavedDataPath() + "/localstorage.json";
		/// <summary>
		/// SaveInternal writes here first and then moves the file onto DataFile; Load prefers it
		/// when it holds every section, which covers a stop between deleting DataFile and the move.
		/// </summary>
		private static readonly string TmpFile = DataFile + ".tmp";
		private const string VersionKey = "version";
		private const string CodexKey = "codex";
		private const string ItemsKey = "items";
		private const string DecryptionKey = "decryption";
		private const string ModulesKey = "modules";
		private const string AchievementsKey = "achievements";
		private const string TrackingKey = "tracking";
		private const string GeneralPurposeKey = "generalpurpose";
		private const string ShopKey = "shop";
		private const string CTAKey = "cta";
		private const string MissionProgressKey = "missionprogress";
		private const string EntitlementKey = "entitlement";

		public delegate void ItemSeen(GameID _id);
		public ItemSeen OnItemSeen;

		public delegate void ItemReceived(GameID _id);
		public ItemReceived OnItemReceived;

		public delegate void EntryUnlocked(GameID _id);
		public event EntryUnlocked OnCodexEntryUnlocked;

		public delegate void EntryRead(GameID _id);
		public EntryRead OnCodexEntryRead;
		
		public delegate void GPChanged(string _key, object _oldValue, object _newValue);
		public GPChanged OnGPChanged;
		
		/// <summary>
		/// Root of the JSON tree; each m_*Data field below refers to one of its sub-dictionaries,
		/// so replacing a section field also requires replacing its entry here, as
		/// UpdateItemNotificationStatusOnPlayerProfileUpdated does.
		/// </summary>
		private Dictionary<string, object> m_data;
		private Dictionary<string, object> m_codexData;
		private Dictionary<string, object> m_itemsData;
		private Dictionary<string, object> m_decryptionData;
		private Dictionary<string, object> m_modulesData;
		private Dictionary<string, object> m_achievementsData;
		private Dictionary<string, object> m_generalPurposeData;
		private Dictionary<string, object> m_shopData;
		private Dictionary<string, object> m_ctaData;
		private Dictionary<string, object> m_missionProgressData;
		private Dictionary<string, object> m_entitlementNotificationData;

		public static string GPKeyModuleScreenVisited = "GPKeyModuleScreenVisited";
		public static string GPKeyAppRatingChangeList = "GPKeyAppRatingChangeList";
		public static string GPKeyAppRatingMissions = "GPKeyAppRatingMissions";
		public static string GPKeyAppRatingDisplayed = "GPKeyAppRatingDisplayed";
		public static string GPKeyMysteryBoxSlotCount = "MysteryBoxSlotCount";
		public static string GPKeyAssetBundlesQuality = "AssetBundlesQuality";
		public static string GPKeyQualityDeviceProfileName = "QualityDeviceProfileName";
		private string GPKeyCheckAppSignatureForLicenseCheck = "GPKeyCheckAppSignatureForLicenseCheck";

		/// <summary>
		/// Codex entries keyed by GameID, holding only definitions whose StructureType is Entry;
		/// cleared by every Load.
		/// </summary>
		private readonly Dictionary<GameID, CodexEntry> m_codexIndex = new Dictionary<GameID, CodexEntry>();
		/// <summary>
		/// Mirror of the mission records in m_ctaData["missions"], trimmed in step with that list
		/// by CTAMissionDataAdd.
		/// </summary>
		private readonly BBList<ICTAMissionData> m_ctaMissionIndex = new BBList<ICTAMissionData>(CTAStoredMissions);
		private readonly Dictionary<string, MissionProgressData> m_missionProgressIndex = new Dictionary<string, MissionProgressData>();

		/// <summary>
		/// Set when memory differs from disk; it stays true while a group edit or a failed write
		/// defers the save, so EndGroupEditAndSave or BuildIndices can flush it later.
		/// </summary>
		private bool m_shouldSave = false;
		private bool m_groupEdit = false;
		/// <summary>
		/// False after every Load until BuildIndices completes; the codex, mission progress and CTA
		/// mission writers check it.
		/// </summary>
		private bool m_haveBuildIndex = false;

		/// <summary>
		/// Set by Load when the stored version differs from CurrentVersion; nothing in this class
		/// sets it back to false.
		/// </summary>
		public bool VersionIncrease { get; private set; }

		/// <summary>
		/// Loads from disk but does not build the indices, so a caller must invoke BuildIndices
		/// before codex, mission progress or CTA mission changes are recorded. With networking
		/// enabled the item flags are synced against the current profile right away, and again on
		/// each profile update.
		/// </summary>
		public LocalStorage() {
			Load();
			StateManager.Instance.ProfileManager.OnProfileUpdate.Add(OnProfileUpdated);
			if( Main.Instance.IsNetworkEnabled ) {
				UpdateItemNotificationStatusOnPlayerProfileUpdated();
			}
		}

		/// <summary>
		/// Until EndGroupEditAndSave, every save only leaves m_shouldSave set.
		/// </summary>
		public void BeginGroupEdit() {
			m_groupEdit = true;
		}

		/// <summary>
		/// Nesting is not counted: the first call ends the group even if BeginGroupEdit ran twice.
		/// It writes only if a change was deferred.
		/// </summary>
		public void EndGroupEditAndSave() {
			m_groupEdit = false;
			if (m_shouldSave) {
				SaveInternal();
			}
		}
		
		/// <summary>
		/// When both the achievements and entitlement sections are empty, asks the profile to
		/// repopulate local storage through UpdateLocalStorageForNewProfile.
		/// </summary>
		public void ValidateStorageForOldUserOnStartUp()
		{
			if (m_achievementsData.Count == 0 && m_entitlementNotificationData.Count == 0)
			{
				StateManager.Instance.ProfileManager.Profile.UpdateLocalStorageForNewProfile();
			}
		}
		
		/// <summary>
		/// Deletes both files while ignoring IO errors; Load then recreates every section empty and
		/// saves because each is missing, and BuildIndices rebuilds the now empty indices.
		/// </summary>
		public void Clear() {
			try {
				if (File.Exists(DataFile)) {
					File.Delete(DataFile);
				}
				if (File.Exists(TmpFile)) {
					File.Delete(TmpFile);
				}
			}
			catch (Exception) {
				// We can still try to clear it in memory even if we couldn't delete the file.
			}
			Load();
			BuildIndices();
		}

		/// <summary>
		/// Rebuilds the three typed indices from the raw sections, drops codex keys that no longer
		/// resolve and creates the CTA missions list if absent, then marks the indices ready and
		/// writes if anything changed. It must run after each Load, including the one in the
		/// constructor.
		/// </summary>
		public void BuildIndices() {
			//-------------------------------------------------------------------------------------
			// Codex

			m_codexIndex.Clear();
			GameDB gameDB = Main.Instance.GameDB;
			BBList<string> corruptCodexEntries = new BBList<string>(0);
			foreach (KeyValuePair<string, object> kvp in m_codexData) {
				string guid = kvp.Key;
				GameID id = GameID.Invalid;
				// Keys are normally GUID strings; a key that fails that lookup but parses as an
				// int, e.g. "12345", is resolved with FindGameIdFromGuidHash instead.
				if (!gameDB.TryFindGameIdFromGuid(guid, out id)) {
					// To support debug codex, try to convert the guid into an actual guid
					int intVal = 0; 
					if (int.TryParse(guid, out intVal)) {
						gameDB.FindGameIdFromGuidHash(intVal, ref id);
					}
				}
				// Keep only champion codex entries, not the structure ones.
				if (!GameID.IsValid(id) || gameDB.GetItem<CodexDefinition>(id).StructureType != CodexDefinition.EStructureType.Entry) {
					// Unresolvable keys and non-entry definitions are gathered here and removed
					// after the loop, which also forces a save.
					corruptCodexEntries.Add(guid);
					continue;
				}
				// A stored non-bool value reads as true through GetBool, so such an entry counts
				// as read.
				m_codexIndex[id] = new CodexEntry(id, GetBool(kvp));
			}

			// Add removal to iteration since we are not allowed to change
			// a collection that we are iterating on.
			for (int i = 0; i < corruptCodexEntries.Count; ++i) {
				m_codexData.Remove(corruptCodexEntries[i]);
				m_shouldSave = true;
			}
			
			//-------------------------------------------------------------------------------------
			// CTA

			List<Object> ctaMissionData;
			object ctaMissionDataObj;
			// A missing or wrongly typed missions value is replaced with an empty list, discarding
			// whatever was there.
			if (m_ctaData.TryGetValue(CTAMissions, out ctaMissionDataObj) && ctaMissionDataObj is List<Object>) {
				ctaMissionData = ctaMissionDataObj as List<Object>;
			}
			else {
				m_ctaData[CTAMissions] = ctaMissionData = new List<Object>();
				m_shouldSave = true;
			}
			m_ctaMissionIndex.Clear();
			for (int ii = 0; ii < ctaMissionData.Count; ++ii) {
				var missionData = ctaMissionData[ii] as Dictionary<string, Object>;
				// Non-dictionary items are skipped in the index but stay in the raw list.
				if (missionData == null) continue;

				// Missing fields default to Died 0, UsedDoctor and UsedSkill true, LowDamage and
				// LowHealth false.
				var data = new CTAMissionData {
					Died = GetInt(GetOrNull(missionData, "Died")),
					UsedDoctor = GetBool(GetOrNull(missionData, "UsedDoctor"), true),
					UsedSkill = GetBool(GetOrNull(missionData, "UsedSkill"), true),
					LowDamage = GetBool(GetOrNull(missionData, "LowDamage"), false),
					LowHealth = GetBool(GetOrNull(missionData, "LowHealth"), false),
				};
				m_ctaMissionIndex.Add(data);
			}
			
			//-------------------------------------------------------------------------------------
			// Mission progress

			m_missionProgressIndex.Clear();
			foreach (KeyValuePair<string, Object> kvp in m_missionProgressData) {
				var missionProgressData = kvp.Value as Dictionary<string, Object>;
				if (missionProgressData == null) continue;

				var data = new MissionProgressData {
					WasCompletedShown = GetBool(missionProgressData["WasCompletedShown"]),
					WasUnlockShown = GetBool(missionProgressData["WasUnlockShown"])
				};

				m_missionProgressIndex.Add(kvp.Key, data);
			}
			
			//-------------------------------------------------------------------------------------
			// Save        
			
			m_haveBuildIndex = true;
			// The ready flag is set before this write, so the indices count as built even if the
			// write fails.
			if (m_shouldSave) {
				SaveInternal();
			}
		}

		/// <summary>
		/// Adds only if absent, so an existing id keeps its old value; the stored value is the
		/// _enum string, which GetBool treats as true.
		/// </summary>
		public void ModuleAdd(string _id, string _enum) {
			if (m_modulesData.ContainsKey(_id)) {
				return;
			}
			m_modulesData.Add(_id, _enum);
			Save();
		}
		public bool ModuleRemove(string _id) {
			m_modulesData.Remove(_id);
			Save();
			return false;
		}
		/// <summary>
		/// Checks keys only, so it returns true whenever _id is stored, whatever its value.
		/// </summary>
		public bool SpecificModuleUnseen(string _id) {
			foreach (KeyValuePair<string, object> kvp in m_modulesData) {
				if (kvp.Key == _id)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Entries added by ModuleAdd hold strings, which GetBool reads as true, so any such entry
		/// makes this true; only a stored false is passed over.
		/// </summary>
		public bool ModuleUnseen {
			get {
				foreach (KeyValuePair<string, object> kvp in m_modulesData) {
					if (GetBool(kvp))     // return true if not seen = true
						return true;
				}
				return false;
			}
		}

		public void ModulesRemoveAll() {
			m_modulesData.Clear();
			Save();
		}

		/// <summary>
		/// Same add-if-absent rule as ModuleAdd, for the decryption section.
		/// </summary>
		public void DecryptionResourceAdd(string _id, string _enum) {
			if (m_decryptionData.ContainsKey(_id)) {
				return;
			}
			m_decryptionData.Add(_id, _enum);
			Save();
		}

		/// <summary>
		/// As with ModuleUnseen, a string value counts as unseen.
		/// </summary>
		public bool DecryptionItemUnseen {
			get {
				foreach (KeyValuePair<string, object> kvp in m_decryptionData) {
					if (GetBool(kvp))     // return true if not seen = true
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// A key-presence check, like SpecificModuleUnseen.
		/// </summary>
		public bool SpecificDecryptionItemUnseen(string _id) {
			foreach (KeyValuePair<string, object> kvp in m_decryptionData) {
				if (kvp.Key == _id)
					return true;
			}
			return false;
		}

		public bool DecryptionResourceRemove(string _id) {
			m_decryptionData.Remove(_id);
			Save();
			return false;
		}

		public void DecryptionRemoveAll() {
			m_decryptionData.Clear();
			Save();
		}

		/// <summary>
		/// New items start as false, meaning not yet seen; an existing id keeps its seen state.
		/// </summary>
		public void ItemAdd(string _id) {
			if (m_itemsData.ContainsKey(_id)) {
				return;
			}
			m_itemsData[_id] = false;
			Save();
		}

		public void ItemRemove(string _id) {
			m_itemsData.Remove(_id);
			Save();
		}

		/// <summary>
		/// The opposite rule to modules: only a stored false marks an unseen item, and a non-bool
		/// value counts as seen.
		/// </summary>
		public bool ItemUnseen {
			get {
				foreach (KeyValuePair<string, object> kvp in m_itemsData) {
					if (!GetBool(kvp))     // return true if not seen = false
						return true;
				}
				return false;
			}
		}

		public int ItemCount {
			get {
				return m_itemsData.Count;
			}
		}

		public void ItemRemoveAll() {
			m_itemsData.Clear();
			Save();
		}

		/// <summary>
		/// Also creates the entry if the id was not stored yet.
		/// </summary>
		public void ItemSetSeen(string _item, bool _seen = true) {
			m_itemsData[_item] = _seen;
			Save();
		}
		/// <summary>
		/// Unknown ids report true, and so do stored non-bool values.
		/// </summary>
		public bool ItemIsSeen(string _id) {
			
			if ( m_itemsData.TryGetValue(_id, out var isSeen) )
			{
				return GetBool(isSeen);
			}
				
			return true;
		}

		/// <summary>
		/// Resolves the GUID and refuses unknown ids, non-entry definitions and entries already
		/// unlocked; otherwise stores the entry as unread in both the raw section and the index,
		/// saves, then raises OnCodexEntryUnlocked. Does nothing before BuildIndices.
		/// </summary>
		public void CodexUnlockEntry(string _guid) {
			if (!m_haveBuildIndex) {
				return;
			}

			GameDB gameDB = Main.Instance.GameDB;
			GameID id = gameDB.FindGameIdFromGuid(_guid);
			if (!GameID.IsValid(id)) {
				return;
			}

			CodexDefinition def = gameDB.GetItem<CodexDefinition>(id);
			if (def.StructureType != CodexDefinition.EStructureType.Entry) {
				return;
			}
			if (CodexEntryIsUnlocked(id)) {
				return;                             // already got this
			}

			// The raw key is the GameID hash code as a decimal string, which BuildIndices resolves
			// through its int.TryParse branch.
			string idStr = id.GetHashCode().ToString();

			m_codexData[idStr] = false;
			m_codexIndex[id] = new CodexEntry(id, false);
			Save();

			if (OnCodexEntryUnlocked != null) {
				OnCodexEntryUnlocked(id);
			}
		}
		
		/// <summary>
		/// Takes the id directly and skips the structure-type check done by the string overload;
		/// otherwise records an unread entry the same way.
		/// </summary>
		public void CodexUnlockEntry(GameID _gameId) {
			if (!m_haveBuildIndex) {
				return;
			}

			GameDB gameDB = Main.Instance.GameDB;
			CodexDefinition def = gameDB.GetItem<CodexDefinition>(_gameId);
			
			if (CodexEntryIsUnlocked(_gameId)) {
				return;                             // already got this
			}

			string idStr = _gameId.GetHashCode().ToString();

			m_codexData[idStr] = false;
			m_codexIndex[_gameId] = new CodexEntry(_gameId, false);
			Save();

			if (OnCodexEntryUnlocked != null) {
				OnCodexEntryUnlocked(_gameId);
			}
		}
		
		/// <summary>
		/// True while any indexed entry is unread; false before BuildIndices, since the index is
		/// empty then.
		/// </summary>
		public bool CodexUnreadEntries {
			get {
				foreach (KeyValuePair<GameID, CodexEntry> kvp in m_codexIndex) {
					if (!kvp.Value.Read) {
						return true;
					}
				}

				return false;
			}
		}

		public bool CodexEntryIsUnlocked(GameID _gameID) {
			return m_haveBuildIndex && m_codexIndex.ContainsKey(_gameID);
		}

		/// <summary>
		/// When the entry is not unlocked, _read comes back as true.
		/// </summary>
		public bool CodexEntryIsUnlocked(GameID _gameID, out bool _read) {
			if (m_haveBuildIndex && m_codexIndex.TryGetValue(_gameID, out var entry)) {
				_read = entry.Read;
				return true;
			}
			_read = true;
			return false;
		}

		/// <summary>
		/// Ignored before BuildIndices or for ids not unlocked. One assignment updates the index
		/// and the raw section, keyed by the id's Guid string, then OnCodexEntryRead is raised
		/// before the save.
		/// </summary>
		public void CodexSetEntryReadFlag(GameID _gameID, bool _read = true) {
			if (!m_haveBuildIndex) {
				return;
			}

			CodexEntry entry;
			if (!m_codexIndex.TryGetValue(_gameID, out entry)) {
				return;
			}
			
			string idStr = _gameID.Guid.ToString();
			m_codexData[idStr] = entry.Read = _read;
			OnCodexEntryRead(_gameID);
			Save();
		}
		
		/// <summary>
		/// For example id "A" and rank 2 give the key "A_2".
		/// </summary>
		private string BuildAchievementKey(string _id, int _rankdIdx) {
			return _id + "_" + _rankdIdx;
		}
		
		public void SetAchievementRead(string _id, int _rankdIdx) {
			string achievementKey = BuildAchievementKey(_id, _rankdIdx);
			m_achievementsData[achievementKey] = true;
			Save();
		}

		/// <summary>
		/// Unknown keys are unread; a stored non-bool value reads as true.
		/// </summary>
		public bool IsAchievementRead(string _id, int _rankdIdx) {
			string achievementKey = BuildAchievementKey(_id, _rankdIdx);
			object achievementRead = null;

			if (m_achievementsData.TryGetValue(achievementKey, out achievementRead))
			{
				return GetBool(achievementRead);
			}

			return false;
		}

		public void AchievementRemoveAll()
		{ 	
			m_achievementsData.Clear();
			Save();
		}
		
		// Mark entitlement as shown or not-shown.
		public void SetEntitlementShown(string _guid, bool _shown = true) {
			m_entitlementNotificationData[_guid] = _shown;
			Save();
		}

		// Return true if the entitlement with this guid has been shown.
		public bool WasEntitlementShown(string _guid) {
			object value;
			if (m_entitlementNotificationData.TryGetValue(_guid, out value)) {
				return GetBool(value);
			}
			return false;
		}
		
		// Set all entitlement in storage to not-shown:
		public void ResetAllEntitlementShown() {
			// Only memory is cleared here; the disk copy changes at the next save made by any
			// other call.
			m_entitlementNotificationData.Clear();
		}
		
		/// <summary>
		/// Stored as the enum name string. A missing key gives null, and Enum.Parse throws if the
		/// stored text is not a member name. Setting null stores Undefined, so the getter then
		/// returns Undefined rather than null.
		/// </summary>
		public AcierProtocol.EQualityAssetBundle? AssetBundlesQuality {
			get {
				if ( !GPKeyExists(GPKeyAssetBundlesQuality) ) 
				{
					return null;
				}
				
				return (AcierProtocol.EQualityAssetBundle)Enum.Parse(typeof(AcierProtocol.EQualityAssetBundle), GPGetValue(GPKeyAssetBundlesQuality).ToString());
			}
			set {
				GPSetValue(GPKeyAssetBundlesQuality, (value ?? AcierProtocol.EQualityAssetBundle.Undefined).ToString());
			}
		}
		
		/// <summary>
		/// Empty string when unset. Setting null or empty removes the key directly, without Save or
		/// OnGPChanged, so the removal reaches disk with the next save.
		/// </summary>
		public string QualityDeviceProfileName {
			get {
				if ( !GPKeyExists(GPKeyQualityDeviceProfileName) ) 
				{
					return string.Empty;
				}
				
				return GPGetValue(GPKeyQualityDeviceProfileName).ToString();
			}
			set {

				if (string.IsNullOrEmpty(value))
				{
					m_generalPurposeData.Remove(GPKeyQualityDeviceProfileName);
				}
				else
				{
					GPSetValue(GPKeyQualityDeviceProfileName, value);
				}
			}
		}
		
		/// <summary>
		/// Returns -1 when the key is absent or its text does not parse. Going through ToString
		/// reads both the int the setter stores and the long MiniJSON produces after a reload.
		/// </summary>
		public int MysteryBoxSlotCount {
			get {
				if (GPKeyExists(GPKeyMysteryBoxSlotCount) && int.TryParse(GPGetValue(GPKeyMysteryBoxSlotCount).ToString(), out int lCount)) 
				{
					return lCount;
				}
				
				return -1;
			}
			set {
				GPSetValue(GPKeyMysteryBoxSlotCount, value);
			}
		}
		
		public bool CheckAppSignature {
			get { 
					return true;
			}
			set { 
				GPSetValue(GPKeyCheckAppSignatureForLicenseCheck, value); 
			}
		}

		/// <summary>
		/// The change check compares references, so setting a freshly boxed 3 over a stored 3 still
		/// raises OnGPChanged; the event fires before the save.
		/// </summary>
		public void GPSetValue(string _key, object _value) {
			object oldValue = null;
			m_generalPurposeData.TryGetValue(_key, out oldValue);
			m_generalPurposeData[_key] = _value;
			if (OnGPChanged != null && oldValue != _value)
				OnGPChanged(_key, oldValue, _value);
			Save();
		}

		public bool GPKeyExists(string _key) {
			return m_generalPurposeData.ContainsKey(_key);
		}
		
		/// <summary>
		/// Returns null both for a missing key and for a stored null; GPKeyExists tells them apart.
		/// </summary>
		public object GPGetValue(string _key) {
			object value = null;
			m_generalPurposeData.TryGetValue(_key, out value);
			return value;
		}
		
		public void GPRemoveAll() {
			m_generalPurposeData.Clear();
			Save();
		}
		
		/// <summary>
		/// Each event type maps to one string of "#crc;" tokens. For example CRC 123 and then 45
		/// give "#123;#45;", and a repeated 45 is not added again. The # and ; delimiters keep
		/// "#5;" from matching inside "#45;".
		/// </summary>
		public void SHOPAddValue(AcierProtocol.EEventType _eventType, uint _activeEventCRC) {
			
			string strshopval = _eventType.ToString();
			string strCRC = String.Format("#{0};", _activeEventCRC.ToString("D")); //get CRC and add to string
			
			if( !m_shopData.ContainsKey(strshopval) ) {
				m_shopData[strshopval] = strCRC;
			} else {
				string strOldEvents = (string)m_shopData[strshopval];
				if( !strOldEvents.Contains(strCRC) ) //if already exist dont add
					m_shopData[strshopval] = String.Format("{0}{1}", strOldEvents, strCRC);
			}

			Save();
		}
		
		/// <summary>
		/// True only if this exact CRC token was recorded for the event type.
		/// </summary>
		public bool SHOPGetValue(AcierProtocol.EEventType _eventType, uint _activeEventCRC) {
			
			string strshopval = _eventType.ToString();
			string strCRC = String.Format("#{0};", _activeEventCRC.ToString("D")); //get CRC and add to string
			
			if( !m_shopData.ContainsKey(strshopval) )
				return false;

			string strvalues = (string)m_shopData[strshopval];
			
			if(strvalues.Contains(strCRC))
				return true;
			
			return false;
		}

		public void SHOPRemoveAll() {
			m_shopData.Clear();
			Save();
		}
		
		/// <summary>
		/// Read-only view handed out by GetMissionProgressData.
		/// </summary>
		public interface IMissionProgressData {
			bool WasUnlockShown { get; }
			bool WasCompletedShown { get; }
		}
		
		/// <summary>
		/// Returns null for missions with no record.
		/// </summary>
		public IMissionProgressData GetMissionProgressData(string _id) {
			MissionProgressData data = null;
			m_missionProgressIndex.TryGetValue(_id, out data);
			return data;
		}

		/// <summary>
		/// The flag lands in the index at once but reaches the raw section only after BuildIndices
		/// has run, and BuildIndices clears any index entries made before it.
		/// </summary>
		public void SetMissionProgressUnlocked(string _missionId, bool _wasUnlockShown) {
			MissionProgressData data = AddOrGetMissionProgressData(_missionId);
			data.WasUnlockShown = _wasUnlockShown;
			UpdateMissionProgressDate(_missionId, data);
		}

		public void SetMissionProgressCompleted(string _missionId, bool _wasCompletedShown) {
			MissionProgressData data = AddOrGetMissionProgressData(_missionId);
			data.WasCompletedShown = _wasCompletedShown;
			UpdateMissionProgressDate(_missionId, data);
		}
		
		/// <summary>
		/// Adds the record to the index if absent, then writes both flags into the mission's raw
		/// dictionary, creating it when missing. Returns early before BuildIndices.
		/// </summary>
		private void UpdateMissionProgressDate(string _missionId, MissionProgressData _missionData) {
			if (!m_haveBuildIndex) {
				return;
			}
			
			if (!m_missionProgressIndex.ContainsKey(_missionId))
				m_missionProgressIndex.Add(_missionId, _missionData);

			object missionData = null;
			Dictionary<string, Object> missionProgressData = null;
			
			if (!m_missionProgressData.TryGetValue(_missionId, out missionData)) {
				missionProgressData = new Dictionary<string, Object>();
				m_missionProgressData.Add(_missionId, missionProgressData);
			}
			else
			{
				missionProgressData = (Dictionary<string, Object>) missionData;
			}

			missionProgressData["WasCompletedShown"] = _missionData.WasCompletedShown;
			missionProgressData["WasUnlockShown"] = _missionData.WasUnlockShown;
			Save();
		}

		/// <summary>
		/// Returns the instance held by the index, so the caller's changes show in the index
		/// directly.
		/// </summary>
		private MissionProgressData AddOrGetMissionProgressData(string _id) {
			MissionProgressData data = null;
			if (!m_missionProgressIndex.TryGetValue(_id, out data)) {
				data = new MissionProgressData();
				m_missionProgressIndex.Add(_id, data);
			}
			return data;
		}

		/// <summary>
		/// Wraps the values in a CTAMissionData record and hands it to the private overload.
		/// </summary>
		public void CTAMissionDataAdd(int _died, bool _usedDoctor, bool _usedSkill, bool _lowDamage, bool _lowHealth) {
			var ctaData = new CTAMissionData {
				Died = _died,
				UsedDoctor = _usedDoctor,
				UsedSkill = _usedSkill,
				LowDamage = _lowDamage,
				LowHealth = _lowHealth
			};
			CTAMissionDataAdd(ctaData);
		}

		/// <summary>
		/// Keeps at most CTAStoredMissions records in both the index and the raw list. With 10
		/// stored, the oldest one is removed before appending; if a file held 12, three are
		/// removed, so the list ends at 10 again. Requires BuildIndices, which makes sure the raw
		/// list exists.
		/// </summary>
		private void CTAMissionDataAdd(ICTAMissionData _missionData) {

			if (!m_haveBuildIndex) {
				return;
			}

			List<Object> ctaMissionData = (List<Object>)m_ctaData[CTAMissions];
			if (m_ctaMissionIndex.Count >= CTAStoredMissions) {
				m_ctaMissionIndex.RemoveRange(0, m_ctaMissionIndex.Count - CTAStoredMissions + 1);
			}
			m_ctaMissionIndex.Add(_missionData);
			if (ctaMissionData.Count >= CTAStoredMissions) {
				ctaMissionData.RemoveRange(0, ctaMissionData.Count - CTAStoredMissions + 1);
			}

			// Died is boxed as long to match what MiniJSON returns for integers, so GetInt reads
			// it the same way before and after a reload.
			var data = new Dictionary<string, object> {
				{ "Died", (long)_missionData.Died },
				{ "UsedDoctor", _missionData.UsedDoctor },
				{ "UsedSkill", _missionData.UsedSkill },
				{ "LowDamage", _missionData.LowDamage },
				{ "LowHealth", _missionData.LowHealth },
			};

			ctaMissionData.Add(data);
			Save();
		}

		/// <summary>
		/// Records are in insertion order, oldest first.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<LocalStorage.ICTAMissionData> CTAMissionDataGet() {
			return m_ctaMissionIndex.AsReadOnly();
		}

		/// <summary>
		/// Returns _default when the counter section or key is missing or the value is not a long;
		/// values are narrowed to int.
		/// </summary>
		public int CTACounterGet(string _key, int _default = 0) {
			Dictionary<string, Object> data;
			object dataObj;
			if (m_ctaData.TryGetValue(CTACounter, out dataObj) && dataObj is Dictionary<string, Object>) {
				data = dataObj as Dictionary<string, Object>;
			}
			else {
				return _default;
			}
			
			object valueObj;
			if (data.TryGetValue(_key, out valueObj) && valueObj is long) {
				return (int)(long)valueObj;
			}
			
			return _default;
		}

		/// <summary>
		/// Creates the counter section if needed and stores the value as long, for the same reason
		/// as the mission records.
		/// </summary>
		public void CTACounterSet(string _key, int _value) {
			Dictionary<string, Object> data;
			object dataObj;
			if (m_ctaData.TryGetValue(CTACounter, out dataObj) && dataObj is Dictionary<string, Object>) {
				data = dataObj as Dictionary<string, Object>;
			}
			else {
				m_ctaData[CTACounter] = data = new Dictionary<string, object>();
			}

			data[_key] = ((long)_value);
			Save();
		}

		/// <summary>
		/// Reads the current value or _default, adds _value and clamps to int range before storing.
		/// For example a stored 2147483647 plus 1 gives 2147483648, which is clamped back to
		/// 2147483647. Returns the stored result.
		/// </summary>
		public int CTACounterAdd(string _key, int _value = 1, int _default = 0) {
			Dictionary<string, Object> data;
			object dataObj;
			if (m_ctaData.TryGetValue(CTACounter, out dataObj) && dataObj is Dictionary<string, Object>) {
				data = dataObj as Dictionary<string, Object>;
			}
			else {
				m_ctaData[CTACounter] = data = new Dictionary<string, object>();
			}

			long value = _default;
			object valueObj;
			if (data.TryGetValue(_key, out valueObj) && valueObj is long) {
				value = (long)valueObj;
			}

			value = CTAClampToInt(value + _value);
			data[_key] = value;
			Save();
			return (int)value;
		}

		/// <summary>
		/// Stores the current CTAUtcTimestamp under the key, sharing the counter section with plain
		/// counters.
		/// </summary>
		public void CTACounterSetTimestamp(string _key) {
			Dictionary<string, Object> data;
			object dataObj;
			if (m_ctaData.TryGetValue(CTACounter, out dataObj) && dataObj is Dictionary<string, Object>) {
				data = dataObj as Dictionary<string, Object>;
			}
			else {
				m_ctaData[CTACounter] = data = new Dictionary<string, object>();
			}

			data[_key] = CTAUtcTimestamp();
			Save();
		}

		/// <summary>
		/// Returns -1 when no timestamp exists, otherwise the seconds left in the window, which go
		/// negative once it has passed. For example stamped at 1000, now 1300 and a window of 600
		/// give 300.
		/// </summary>
		public long GetCTACounterCheckTimeLeft(string _key, long _timeInSeconds) {
			Dictionary<string, Object> data;
			object dataObj;
			if (m_ctaData.TryGetValue(CTACounter, out dataObj) && dataObj is Dictionary<string, Object>) {
				data = dataObj as Dictionary<string, Object>;
			}
			else {
				return -1L;
			}
			
			object valueObj;
			if (data.TryGetValue(_key, out valueObj) && valueObj is long) {
				long timePassed = CTAUtcTimestamp() - (long)valueObj;
				return _timeInSeconds - timePassed;
			}
			
			return -1L;
		}

		/// <summary>
		/// True when no timestamp exists or more than _timeInSeconds have passed; with the numbers
		/// above, 300 &gt; 600 is false.
		/// </summary>
		public bool CTACounterCheckTimeDiff(string _key, long _timeInSeconds) {
			Dictionary<string, Object> data;
			object dataObj;
			if (m_ctaData.TryGetValue(CTACounter, out dataObj) && dataObj is Dictionary<string, Object>) {
				data = dataObj as Dictionary<string, Object>;
			}
			else {
				return true;
			}
			
			object valueObj;
			if (data.TryGetValue(_key, out valueObj) && valueObj is long) {
				long timePassed = CTAUtcTimestamp() - (long)valueObj;
				return timePassed > _timeInSeconds;
			}
			
			return true;
		}
		
		/// <summary>
		/// Key names for the CTACounter* methods.
		/// </summary>
		public static readonly string CTACounterMission = "Mission";
		public static readonly string CTACounterMissionLastCTA = "MissionLastCTA";
		public static readonly string CTACounterUsedSkillsOutOfTutorial = "UsedSkillsOutOfTutorial";
		public static readonly string CTACounterReviveNotPossible = "ReviveNotPossible";
		public static readonly string CTACounterExceedingRankCurrent = "ExceedingRankCurrent";
		public static readonly string CTACounterExceedingRankNextAvail = "ExceedingRankNextAvail";
		public static readonly string CTACounterHeroicRank = "HeroicRankShown";
		public static readonly string CTACounterLastShopEvent = "LastShopEvent";
		
		public static readonly string CTACounterLastLeaderboardShown = "LastLeaderboardShown";
		public static readonly string CTACounterLastReachedLeaderboardRank = "LastReachedLeaderboardRank";
		public static readonly string CTACounterLastUnlockCampaign = "LastUnlockCampaign";
		public static readonly string CTACounterLastAdColony = "LastAdColony";
		
		private const string CTAMissions = "missions";
		private const string CTACounter = "counter";
		/// <summary>
		/// Length of the rolling mission history.
		/// </summary>
		private const int CTAStoredMissions = 10;

		static long CTAClampToInt(long _value) {
			if (_value > Int32.MaxValue) {
				_value = Int32.MaxValue;
			}
			else if (_value < Int32.MinValue) {
				_value = Int32.MinValue;
			}
			return _value;
		}

		/// <summary>
		/// Whole seconds since ServerTimeManager.UnixTimeReference by the device's UTC clock;
		/// fractions are truncated.
		/// </summary>
		static long CTAUtcTimestamp() {
			return (long)(DateTime.UtcNow - ServerTimeManager.UnixTimeReference).TotalSeconds;
		}

		/// <summary>
		/// Tries the temporary file in strict mode first; if it exists and has every section, it is
		/// kept and saved at once so it replaces the data file. Otherwise the data file is loaded
		/// leniently, creating any missing pieces. The indices must be rebuilt afterwards.
		/// </summary>
		private void Load() {
			m_shouldSave = false;
			if (File.Exists(TmpFile) && Load(TmpFile, true)) {
				m_shouldSave = true;
			}
			else {
				Load(DataFile, false);
			}
			if (m_shouldSave) {
				SaveInternal();
			}
		}

		private void OnProfileUpdated(params object[] _params) {
			UpdateItemNotificationStatusOnPlayerProfileUpdated();
		}

		/// <summary>
		/// Rebuilds the items section from the profile: inventory ids keep their stored seen flag
		/// or start unseen, equipped ids are forced to seen, and ids not in the profile are
		/// dropped. Writes only if a new id appeared, an equipped id was missing or unseen, or the
		/// count differs, e.g. five stored ids against four in the profile.
		/// </summary>
		private void UpdateItemNotificationStatusOnPlayerProfileUpdated() {

			var profile = StateManager.Instance.ProfileManager.Profile;
			bool itemDataChanged = false;
			object objValue;

			// Iterate basic rewards
			var itemsData = new BBDictionary<string, object>(m_itemsData.Count);
			for (int i = 0; i < profile.Inventory.elements.Length; ++i) {
				string id = profile.Inventory.elements[i].id;

				// Item key doesn't exist we set it to false i.e its seen for the first time
				if (!m_itemsData.TryGetValue(id, out objValue)) {
					objValue = false;
					itemDataChanged = true;
				}
				itemsData.Add(id, objValue);
			}

			// Iterate champion ands rewards
			for (var i = 0; i < profile.assassins.assassins.Length; i++) {
				var newerItems = profile.assassins.assassins[i].equippedElements;
				for (int j = 0; j < newerItems.Length; j++) {
					string id = newerItems[j].element.id;

					// items are considered seen by default
					itemDataChanged |= !m_itemsData.TryGetValue(id, out objValue) || !GetBool(objValue);

					// since these items can no longer be worn its not a new addition. However we still need to preserve it.
					// hence mark it seen.
					itemsData.Add(id, true);
				}
			}

			// This ensures that the count of items we are dealing with has not changed at all.
			itemDataChanged |= !(m_itemsData.Count == itemsData.Count);

			if (itemDataChanged) {
				// Both references must change, since m_data is what gets serialised and
				// m_itemsData is what the item methods read.
				m_itemsData = itemsData;
				m_data[ItemsKey] = m_itemsData;
				Save();
			}
		}

		/// <summary>
		/// Resets state and parses the file with MiniJSON. In strict mode (_tryLoad) an unreadable
		/// file or any missing section returns false so the caller can fall back; in lenient mode
		/// the root and any missing sections are created empty and marked for saving.
		/// </summary>
		private bool Load(string _file, bool _tryLoad) {
			m_data = null;
			m_codexData = null;
			m_itemsData = null;
			m_generalPurposeData = null; 
			m_shopData = null;
			m_ctaData = null;

			m_haveBuildIndex = false;
			m_codexIndex.Clear();
			
			bool success = true;

			try {
				if (File.Exists(_file)) {
					string content = File.ReadAllText(_file);
					m_data = Json.Deserialize(content) as Dictionary<string, object>;
				}
			}
			catch (Exception) {
				m_data = null;
			}

			if (m_data == null) {
				if (_tryLoad) {
					return false;
				}
				success = false;
				m_shouldSave = true;
				m_data = new BBDictionary<string, object>();
			}

			int version = -1;
			object versionObj;
			// MiniJSON yields integers as long, so a value of any other type counts as no version.
			if (m_data.TryGetValue(VersionKey, out versionObj) && versionObj is long) {
				version = (int)(long)versionObj;
			}
			
			if (version != CurrentVersion) {
				VersionIncrease = true;
				m_data[VersionKey] = CurrentVersion;
				m_shouldSave = true;
			}
			
			// The non-short-circuit &= makes every section load even after one has failed.
			success &= LoadDataSection(CodexKey, out m_codexData, _tryLoad);
			success &= LoadDataSection(ItemsKey, out m_itemsData, _tryLoad);
			success &= LoadDataSection(DecryptionKey, out m_decryptionData, _tryLoad);
			success &= LoadDataSection(ModulesKey, out m_modulesData, _tryLoad);
			success &= LoadDataSection(AchievementsKey, out m_achievementsData, _tryLoad);
			success &= LoadDataSection(GeneralPurposeKey, out m_generalPurposeData, _tryLoad);
			success &= LoadDataSection(ShopKey, out m_shopData, _tryLoad);
			success &= LoadDataSection(CTAKey, out m_ctaData, _tryLoad);
			success &= LoadDataSection(MissionProgressKey, out m_missionProgressData, _tryLoad);
			success &= LoadDataSection(EntitlementKey, out m_entitlementNotificationData, _tryLoad);
			
			return success;
		}

		/// <summary>
		/// A section whose value is not a dictionary counts as missing; in lenient mode it is
		/// replaced with an empty one, discarding the old value.
		/// </summary>
		private bool LoadDataSection(string _dataKey, out Dictionary<string, Object> _dictionary, bool _tryLoad) {
			object dictionaryObj;
			if (m_data.TryGetValue(_dataKey, out dictionaryObj)) {
				_dictionary = dictionaryObj as Dictionary<string, Object>;
			}
			else {
				_dictionary = null;
			}

			if (_dictionary != null) {
				return true;
			}
			if (_tryLoad) {
				return false;
			}
			m_shouldSave = true;
			_dictionary = new BBDictionary<string, Object>();
			m_data[_dataKey] = _dictionary;
			return true;
		}

		/// <summary>
		/// Marks the data dirty before writing, so a deferred or failed write is retried by a later
		/// flush.
		/// </summary>
		void Save() {
			m_shouldSave = true;
			SaveInternal();
		}

		/// <summary>
		/// Writes the whole tree to the temporary file, then deletes the data file and moves the
		/// temporary file into its place. Errors are swallowed, and m_shouldSave is cleared only
		/// after the move succeeds.
		/// </summary>
		void SaveInternal() {
			if (m_groupEdit) {
				return;
			}

			bool success = true;

			try {
				string json = Json.Serialize(m_data);
				File.WriteAllText(TmpFile, json);
			}
			catch (Exception) {
				success = false;
			}

			if (success) {
				try {
					if (File.Exists(DataFile)) {
						File.Delete(DataFile);
					}
					File.Move(TmpFile, DataFile);
					m_shouldSave = false;
				}
				catch (Exception) {
					success = false;
				}
			}
		}

		static bool GetBool(KeyValuePair<string, object> _entry) {
			return GetBool(_entry.Value);
		}

		/// <summary>
		/// Any non-bool, including null or a string, counts as true; only a stored false gives
		/// false.
		/// </summary>
		static bool GetBool(object _value) {
			return !(_value is bool) || ((bool)_value);
		}

		/// <summary>
		/// Unlike the one-argument form, non-bool values fall back to _default.
		/// </summary>
		static bool GetBool(object _value, bool _default) {
			return _value is bool ? (bool)_value : _default;
		}

		/// <summary>
		/// MiniJSON returns integers as long; any other value yields _default.
		/// </summary>
		static int GetInt(object _value, int _default = 0) {
			return _value is long ? (int)(long)_value : _default;
		}

		static object GetOrNull(Dictionary<string, object> _dictionary, string _key) {
			object value;
			return _dictionary.TryGetValue(_key, out value) ? value : null;
		}

		/// <summary>
		/// Index entry; CodexSetEntryReadFlag changes Read in place.
		/// </summary>
		class CodexEntry {
			public GameID GameID { get; private set; }
			public bool Read { get; set; }
			public CodexEntry(GameID _gameID, bool _read) {
				// A null id becomes GameID.Invalid.
				GameID = _gameID ?? GameID.Invalid;
				Read = _read;
			}
		}

		class MissionProgressData : IMissionProgressData {
			public bool WasUnlockShown { get; set; }
			public bool WasCompletedShown { get; set; }
		}

		/// <summary>
		/// Read-only view of one mission record as returned by CTAMissionDataGet.
		/// </summary>
		public interface ICTAMissionData {
			int Died { get; }
			bool UsedDoctor { get; }
			bool UsedSkill { get; }
			bool LowDamage { get; }
			bool LowHealth { get; }
		}
        
		class CTAMissionData : ICTAMissionData {
			public int Died { get; set; }
			public bool UsedDoctor { get; set; }
			public bool UsedSkill { get; set; }
			public bool LowDamage { get; set; }
			public bool LowHealth { get; set; }
		}
	}
}
