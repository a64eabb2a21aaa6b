/*
 * Builds an immediate-mode GUI cheat panel that changes the signed-in player's profile, mostly
 * through ProfileManager.UserProfileCheat requests and partly through local flags and
 * LocalStorage. When Awake runs it registers named categories, each mapped to an array of draw
 * methods. OnMenu then draws a category column and runs the draw methods of the selected category
 * on every GUI pass. Numeric deltas such as level, experience, resources, counters and event
 * progress build up in fields through the +/- fields and are sent only when OnApply runs, after
 * which Reset zeroes them. Most buttons send their cheat at once instead. Several name lists are
 * built lazily and cached, and the entitlement label cache is dropped after a grant or removal so
 * the ownership markers are rebuilt.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using System.Linq;
using System;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Debug.UI;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Native;
using Assets.Scripts.Network;
using Assets.Scripts.VallaraPlayground;
using Assets.Scripts.UI.Ingame.Implementation;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Generic;
using Assets.Scripts.UI.Screens.ModuleScreen;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using Assets.Scripts.Mission.UI;
using StateManager = Assets.Scripts.UI.State.StateManager;

/// <summary>
/// Cheat user profile attributes and resources, including experience and level.
/// </summary>
public class DebugMenuPlayerProfile : DebugMenuItem
{
    #region EntitlementsData subclass

    /// <summary>
    /// Holds one entitlement database entry flattened for the selection grid: its display name, its
    /// integer Guid and its Guid string. Instances are built and sorted by EntitlementInfos.
    /// </summary>
    private class EntitlementsData
    {
        public String OriginalName;
        /// <summary>
        /// Integer form of the entitlement id, used for HasEntitlement lookups and sent as Param1
        /// of GRANT_ENTITLEMENT and REMOVE_ENTITLEMENT.
        /// </summary>
        public Int32 Guid;
        public String GuidIds;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Bold label style used by DrawIncDecField to highlight non-zero values. It is created on the
    /// first OnMenu pass rather than at construction because it copies the current GUI.skin label
    /// style, which is read inside GUI drawing.
    /// </summary>
    private GUIStyle m_styleLabelBold;

    //---------------------------------------------------------
    // Settings
    //---------------------------------------------------------
    private readonly List<int> m_increaseList = new List<int>(new [] { 1, 5, 10, 100, 1000, 10000, 100000, 1000000, 10000000 });
    /// <summary>
    /// One toggle flag per entry of m_increaseList, in the same order, filled by Awake.
    /// GetIncreaseCount adds up every value whose flag is set, so selecting 10 and 100 gives a step
    /// of 110 for every +/- button.
    /// </summary>
    private List<bool> m_increaseButtonBools = new List<bool>();

    //---------------------------------------------------------
    // Resource Region
    //---------------------------------------------------------
    private int m_selectedResourceIndex = 1; // 0 is "unspecified", start by "creds"
    /// <summary>
    /// Whether the resource list is expanded below the Resource toggle button. DrawResourceSelector
    /// clears it again as soon as a different resource is picked.
    /// </summary>
    private bool m_showResourceSelectionBox = false;
    /// <summary>
    /// Pending resource delta. OnApply sends it as ADD_RESOURCES for the resource at
    /// m_selectedResourceIndex, and a value of zero sends nothing.
    /// </summary>
    private int m_resource = 0;
    private Vector2 m_resourceScrollPosition = Vector2.zero;

    //---------------------------------------------------------
    // Assassin Section
    //---------------------------------------------------------
    private string m_currentAssassinId = "Invalid";
    /// <summary>
    /// Level, experience, skill point and energy deltas for the assassin in m_currentAssassinId.
    /// OnApply sends each one only when it is non-zero, as LEVEL_UP, ADD_XP, ADD_SKILLPOINTS or
    /// EXTEND_ENERGY, and Reset then sets them back to 0.
    /// </summary>
    private int m_level = 0;
    private int m_exp = 0;
    private int m_skillpoints = 0;
    private int m_energy = 0;

    //---------------------------------------------------------
    // Items Region
    //---------------------------------------------------------
    private int m_itemLevelMin = 1;
    /// <summary>
    /// Item level range sent as Param1 and Param2 of ADD_ITEM. DrawItems clamps the minimum to
    /// 1..30 and the maximum to 3..30, and raises the maximum to the minimum when they cross.
    /// </summary>
    private int m_itemLevelMax = 3;
    /// <summary>
    /// Quality name sent as Param3 of ADD_ITEM. An empty string is the Random choice, which the
    /// labels show as "Random"; the same value is also spliced into the Item mystery box template
    /// name.
    /// </summary>
    private string m_quality = Quality.EQuality.Common.ToString();
    /// <summary>
    /// Item category name sent as Param4 of ADD_ITEM; an empty string stands for any category.
    /// </summary>
    private string m_itemType = string.Empty;
    /// <summary>
    /// Free-text template name sent as Param3 of INSTANTIATE_LOOT_TEMPLATE by the Add loot button.
    /// </summary>
    private string m_lootTemplateNameToCheatAdd = string.Empty;
    /// <summary>
    /// Text passed to ProfileManager.SimulateLootRoll when the Roll by code button is pressed.
    /// </summary>
    private string m_rollingCode = string.Empty;

    //---------------------------------------------------------
    // Profile Region
    //---------------------------------------------------------
    private string m_copyProfileId = string.Empty;

    //---------------------------------------------------------
    // Event Progression
    //---------------------------------------------------------
    private int m_eventScore = 0;
    /// <summary>
    /// Pending increments for the running challenge events, indexed like
    /// eventsProgress.challengeEvents. DrawEventProgressionMenu grows it with zeros to match the
    /// event count, and OnApply sends each positive entry as INC_COUNTER for that event's counter.
    /// Reset empties it; nothing else here shrinks it.
    /// </summary>
    private readonly List<int> m_eventCounter = new List<int>();

    //---------------------------------------------------------
    // Counter
    //---------------------------------------------------------
    private int m_selectedCounterIndex = 0;
    /// <summary>
    /// Whether the counter list is expanded. DrawCounterSelector clears it when a different counter
    /// is picked.
    /// </summary>
    private bool m_showCounterSelectionBox = false;
    /// <summary>
    /// Pending counter increment. OnApply sends it as INC_COUNTER for the counter named at
    /// m_selectedCounterIndex in CounterNames.
    /// </summary>
    private int m_counter = 0;
    private Vector2 m_counterScrollPosition = Vector2.zero;
    /// <summary>
    /// Lazy cache behind CounterNames; it stays null until the first read.
    /// </summary>
    private string[] m_counterNames = null;

    /// <summary>
    /// ECounterType names sorted by ordinal string order and cached after the first read. An index
    /// into this array is therefore an alphabetical position, not an enum value, so every use turns
    /// the name back into a value with Enum.Parse.
    /// </summary>
    private string[] CounterNames
    {
        get
        {
            if (m_counterNames == null)
            {
                m_counterNames = Enum.GetNames(typeof(ECounterType));
                // Ordinal comparison keeps the order independent of culture; for example, any
                // uppercase letter sorts before any lowercase one.
                Array.Sort(m_counterNames, (string _nameA, string _nameB) => { return String.Compare(_nameA, _nameB, StringComparison.Ordinal); });
            }
            return m_counterNames;
        }
    }

    //---------------------------------------------------------
    // Module 
    //---------------------------------------------------------
    private int m_moduleCount = 1;
    /// <summary>
    /// Module quality sent as Param2 of ADD_MODULES. DrawModules clamps it to 0..5, with 0 as
    /// random and 1 to 5 running from worst to best.
    /// </summary>
    private int m_moduleQuality = 1;
    /// <summary>
    /// Seconds or mission count sent as Param1 of MODULE_SET_REMAINING_TIME.
    /// </summary>
    private int m_moduleRemainingTime = 30;
    private bool m_showModuleTypeSelectionBox = false;
    /// <summary>
    /// Index into ModuleTypeNames. Index 0 is the "&lt;random&gt;" entry and makes ADD_MODULES send
    /// an empty Param3.
    /// </summary>
    private int m_selectedModuleTypeIndex = 0;
    private Vector2 m_moduleTypeScrollPosition = Vector2.zero;
    private string[] m_moduleTypeNames = null;

    /// <summary>
    /// EModuleType names in enum order, shifted one place to make room for a leading
    /// "&lt;random&gt;" entry. With three enum names the array has four items, and index 2 holds
    /// the second enum name.
    /// </summary>
    private string[] ModuleTypeNames
    {
        get
        {
            if (m_moduleTypeNames == null)
            {
                string[] moduleTypeNames = Enum.GetNames(typeof(EModuleType));
                m_moduleTypeNames = new string[moduleTypeNames.Length + 1];
                m_moduleTypeNames[0] = "<random>";
                // Slot i takes enum name i-1, which leaves slot 0 for the random label.
                for (int i = 1; i < m_moduleTypeNames.Length; i++)
                    m_moduleTypeNames[i] = moduleTypeNames[i - 1];
            }
            return m_moduleTypeNames;
        }
    }
    //---------------------------------------------------------
    // Achievements
    //---------------------------------------------------------
    private string m_achievementId = string.Empty;
    /// <summary>
    /// Rank index sent as Param1 of the per-achievement cheats. An emptied text field sets it back
    /// to 1.
    /// </summary>
    private int m_achievementRank = 1;
    /// <summary>
    /// Index shared by AchievementNames and the template AchievementMapping.achievements array;
    /// DrawAchievements reads the template id at this index into m_achievementId on every pass.
    /// </summary>
    private int m_selectedAchievementIndex = 0;
    private Vector2 m_achievementScrollPosition = Vector2.zero;
    private string[] m_achievementNames = null;

    /// <summary>
    /// Display names for the achievements in template order. They are built once from the template
    /// mapping, and each template is looked up through AchievementsManager to get its definition
    /// name.
    /// </summary>
    private string[] AchievementNames
    {
        get
        {
            if (m_achievementNames == null)
            {
                AchievementMapping.Definition[] achievementDefs = StateManager.Instance.TemplateManager.AchievementMapping.achievements;

                m_achievementNames = new string[Math.Max(1, achievementDefs.Length)]; // Set array size to at least 1 -> prevent out of bounds Exceptions in Unity editor

                if (achievementDefs.Length == 0)
                {
                    m_achievementNames[0] = "<none>";
                }
                else
                {
                    for (int i = 0; i < achievementDefs.Length; i++)
                    {
                        // Get local achievement definition for properly-translated achievement names
                        AchievementDefinition def = StateManager.Instance.AchievementsManager.GetAchievementDefinition(achievementDefs[i]);
                        // When the definition lookup yields null, that slot is left unset.
                        if (def != null)
                        {
                            m_achievementNames[i] = def.Name;
                        }
                    }
                }
            }
            return m_achievementNames;
        }
    }

    /// <summary>
    /// Completion callback for MODULE_SET_REMAINING_TIME. It reads the cheat response and then, if
    /// the module slot of ProfileManager.CurrentAssassin holds a module, asks
    /// PushNotificationsProvider to schedule the newly-activated-module notifications again with
    /// that module's current data.
    /// </summary>
    private void RescheduleModuleNotifications(IAsyncResult _result)
    {
        IAsyncDataResult<CheatResponse> response = _result as IAsyncDataResult<CheatResponse>;
        CheatResponse cheatResponse = response.Result();

        // The slot is read from ProfileManager.CurrentAssassin, not from the assassin picked in
        // m_currentAssassinId.
        InventoryElement moduleElement = StateManager.Instance.ProfileManager.CurrentAssassin.GetElementForSlot(EInventorySlot.Module);
        if (moduleElement != null && moduleElement.IsModule())
        {
            ModuleData moduleData = moduleElement.moduleData;
            long remainingMilliSeconds = ModuleFormatHelper.ComputeRemainingMilliSeconds(moduleData);
            long remainingSeconds = remainingMilliSeconds / 1000;
            PushNotificationsProvider.ScheduleNotificationsForNewlyActivatedModule(StateManager.Instance.ProfileManager.CurrentAssassin.id, moduleData);
        }
    }

    //---------------------------------------------------------
    // CustomLoot
    //---------------------------------------------------------
    private EMysteryBoxType m_mysteryBoxType = EMysteryBoxType.Item;

    /// <summary>
    /// Text for the mystery box chain duration. It is parsed as whole seconds only when Set is
    /// pressed.
    /// </summary>
    private string m_activeTimeMystery = String.Empty;

    /// <summary>
    /// Index into the sorted CustomLootNames. The name at this index is shown on the Add button and
    /// sent as Param5 of ADD_ITEM.
    /// </summary>
    private int m_selectedCustomLootIndex = 0;
    private bool m_showCustomLootSelectionBox = false;
    private Vector2 m_customLootScrollPosition = Vector2.zero;
    private string[] m_customLootNames = null;


    /// <summary>
    /// ECustomLootTemplateType names in ordinal order, cached after the first read in the same way
    /// as CounterNames.
    /// </summary>
    private string[] CustomLootNames
    {
        get
        {
            if (m_customLootNames == null)
            {
				m_customLootNames = Enum.GetNames(typeof(ECustomLootTemplateType));
                Array.Sort(m_customLootNames, (string _nameA, string _nameB) => { return String.Compare(_nameA, _nameB, StringComparison.Ordinal); });
            }
            return m_customLootNames;
        }
    }


    //---------------------------------------------------------
    // Entitlements
    //---------------------------------------------------------
    private readonly Queue<String> m_tempEntitlemetnIds = new Queue<String>();

    /// <summary>
    /// Cached grid labels for the entitlements, each with an Owned marker when the entitlement is
    /// held. It is set to null after a grant, after a removal and in Reset, so the next read
    /// rebuilds the labels against current ownership.
    /// </summary>
    private String[] m_entitlementNames;

    /// <summary>
    /// Cached, name-sorted copy of the entitlement database entries. It is filled once and never
    /// reset in this class, unlike the label cache.
    /// </summary>
    private EntitlementsData[] m_entitlementsData;

    /// <summary>
    /// Reads every entry of the EntitlementDefinition sub-database, copies the name and both id
    /// forms into EntitlementsData, and sorts the result by name in ordinal order. EntitlementNames
    /// is built from this array index by index, so both stay aligned.
    /// </summary>
    private EntitlementsData[] EntitlementInfos
    {
        get
        {
            if (m_entitlementsData == null)
            {
                BBDictionary<Database.GameID, Database.DBEntry> dict = Main.Instance.GameDB.GetSubDB(typeof(EntitlementDefinition)).Data;
                // The array is sized from dict.Count and filled in enumeration order by the
                // counter before it is sorted.
                m_entitlementsData = new EntitlementsData[dict.Count];

                int counter = 0;
                foreach (KeyValuePair<Database.GameID, Database.DBEntry> kv in dict)
                {
                    m_entitlementsData[counter] = new EntitlementsData { Guid = kv.Value.GameID.Guid, GuidIds = kv.Value.GameID.GuidString, OriginalName = kv.Value.Name };
                    counter++;
                }

                Array.Sort(m_entitlementsData, (EntitlementsData _nameA, EntitlementsData _nameB) => String.Compare(_nameA.OriginalName, _nameB.OriginalName, StringComparison.Ordinal));
            }
            return m_entitlementsData;
        }
    }

    /// <summary>
    /// Builds one label per EntitlementInfos entry at the same index, made of the name, " ID: ",
    /// the Guid string and " -&gt; Owned" when HasEntitlement reports the integer Guid as held.
    /// </summary>
    private String[] EntitlementNames
    {
        get
        {
            if (m_entitlementNames == null)
            {
                m_entitlementNames = new String[EntitlementInfos.Length];
                for (int i = 0; i < EntitlementInfos.Length; i++)
                {
                    bool has = StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(EntitlementInfos[i].Guid);
                    m_entitlementNames[i] = EntitlementInfos[i].OriginalName + " ID: " + EntitlementInfos[i].GuidIds + (has ? " -> Owned" : String.Empty);
                }
            }
            return m_entitlementNames;
        }
    }

    private Vector2 m_entitlementScrollPosition = Vector2.zero;
    /// <summary>
    /// Index shared by EntitlementNames and EntitlementInfos. Because both arrays come from the
    /// same sorted data, the label shown and the Guid sent refer to the same entry.
    /// </summary>
    private int m_selectedEntitlementIndex = 0;

    //---------------------------------------------------------
    // DailyReward
    //---------------------------------------------------------
    private string m_dailyRewardParam1 = string.Empty;
    private bool m_dailyRewardCreateNewChain = false;

    //---------------------------------------------------------
    // MissionQuest
    //---------------------------------------------------------
    private string m_missionQuestParam1 = String.Empty;
    /// <summary>
    /// Static, so the elite-missions choice is shared by every instance of this menu. When it is
    /// set, REPOPULATE_MISSIONS is sent with Param1 = 1; otherwise it is sent with null parameters.
    /// </summary>
    static private bool m_doPolupateEliteMissions = false;

    //---------------------------------------------------------
    // Push Notifications
    //---------------------------------------------------------
    private string m_pushNotificationTitle = string.Empty;
    private string m_pushNotificationMessage = string.Empty;
    /// <summary>
    /// Alert key for the local notification. When it is empty, the selected group's name is used
    /// instead.
    /// </summary>
    private string m_pushNotificationKey = string.Empty;
    /// <summary>
    /// Delay in seconds for the local notification. A value of zero or less is replaced by 60 when
    /// the notification is scheduled.
    /// </summary>
    private long m_pushNotificationDuration = 30;
    /// <summary>
    /// Group used for local notifications.
    /// </summary>
    private EPushNotificationGroup m_selectedPushNotificationGroup = EPushNotificationGroup.NEW_CONTRACT_NORMAL;

    //---------------------------------------------------------
    // Menu functions
    //---------------------------------------------------------
    private string[] m_categories = new string[0];
    /// <summary>
    /// Maps each category name to the draw methods that run, in order, for it. m_categories keeps
    /// the names in registration order for the category grid.
    /// </summary>
    private BBDictionary<string, Action[]> m_cheatMenuDrawMethods = new BBDictionary<string, Action[]>();

    /// <summary>
    /// Index into m_categories picked in the category grid. It starts at 0, which is the first
    /// registered category, Profile.
    /// </summary>
    private int m_selectedCategoryIndex;

    /// <summary>
    /// Override flag copied to FacebookManager, WeiboManager and VallaraPlaygroundManager in Awake
    /// and each time the social network button flips it.
    /// </summary>
    private bool m_overrideSocialNetworkAvailability = false;

    #endregion

    #region Methods

    public DebugMenuPlayerProfile()
    {

    }

    public override string GetName()
    {
        return "Cheat";
    }

    /// <summary>
    /// Copies the initial override flag to the three social managers, seeds the step toggles so
    /// that only the first value, 1, is selected, and registers the categories.
    /// </summary>
    void Awake()
    {
        FacebookManager.OverrideIsFacebookAvailable = m_overrideSocialNetworkAvailability;
        WeiboManager.OverrideIsWeiboAvailable = m_overrideSocialNetworkAvailability;
        VallaraPlaygroundManager.OverrideIsUplayAvailable = m_overrideSocialNetworkAvailability;

        // init toggle to true
        m_increaseButtonBools.Add(true);
        // The remaining toggles start off, so the two lists have equal length. GetIncreaseCount
        // and DrawHeaderIncreaseButtons both index them together.
        for (int i = 1; i < m_increaseList.Count; i++)
        {
            m_increaseButtonBools.Add(false);
        }

        // Registration fills m_categories, which DrawActiveCategory indexes, so OnMenu must not
        // run before this.
        SetupCheatMenu();
    }

    /// <summary>
    /// Declares the category order and content. A category with two methods, such as Profile, draws
    /// both panels one after the other in the same window.
    /// </summary>
    private void SetupCheatMenu()
    {
        AddCheatMenuCategory("Profile", new Action[] {DrawPlayerProfile, DrawProfile});
        AddCheatMenuCategory("Entitlements", new Action[] { DrawEntitlements });
		AddCheatMenuCategory("Items & Reward", new Action[] { DrawItems, DrawModules });
        AddCheatMenuCategory("Mission & Quests", new Action[] { DrawMissions, DrawMissionQuest });
        AddCheatMenuCategory("Tutorial", new Action[] { DrawTutorial });
        AddCheatMenuCategory("Achievements", new Action[] { DrawAchievements });
        AddCheatMenuCategory("Push", new Action[] { DrawPushNotifications });
        AddCheatMenuCategory("Native Tools", new Action[] { DrawNativeTools });
        AddCheatMenuCategory("Advertisement", new Action[] { DrawAdColony });
        AddCheatMenuCategory("Event", new Action[] { DrawEventProgressionMenu });
        AddCheatMenuCategory("SocialNetwork", new Action[] { DrawSocialNetworkMenu });
    }

    /// <summary>
    /// m_categories is replaced by the array returned from Add with the new name, and the name's
    /// draw methods are stored under it in the dictionary.
    /// </summary>
    private void AddCheatMenuCategory(string _name, Action[] _actions)
    {
        m_categories = m_categories.Add(_name);
        m_cheatMenuDrawMethods[_name] = _actions;
    }

    /// <summary>
    /// Step for every +/- button: the sum of each selected value in m_increaseList. With 5, 100 and
    /// 1000 selected it returns 1105; with nothing selected it returns 0, and the buttons then
    /// change nothing.
    /// </summary>
    private int GetIncreaseCount()
    {
        var result = 0;
        for (var i = 0; i < m_increaseList.Count; i++)
        {
            if (m_increaseButtonBools[i])
            {
                result += m_increaseList[i];
            }
        }
        return result;
    }

    /// <summary>
    /// Sends each pending delta as its own cheat request for the selected assassin, skipping zero
    /// values, and then zeroes them all through Reset. When the data store is not ready it returns
    /// before Reset, so the pending values are kept for a later apply.
    /// </summary>
    public override void OnApply()
    {
        if (!IsDataStoreInitialized)
            return;

        if (m_level != 0)
            StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.LEVEL_UP, m_currentAssassinId, new CheatParameters { Param1 = m_level });
        if (m_exp != 0)
            StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_XP, m_currentAssassinId, new CheatParameters { Param1 = m_exp });
        if (m_skillpoints != 0)
            StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_SKILLPOINTS, m_currentAssassinId, new CheatParameters { Param1 = m_skillpoints });
        if (m_eventScore != 0)
            StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.SET_EVENT_SCORE, m_currentAssassinId, new CheatParameters { Param1 = m_eventScore });

        // Event increments are matched to challengeEvents by position, and only positive ones are
        // sent, so a negative value entered for an event is dropped.
        if (m_eventCounter.Count > 0)
        {
            var eventProgress = StateManager.Instance.ProfileManager.Profile.eventsProgress;
            if (eventProgress != null)
            {
                for (int i = 0; i < m_eventCounter.Count; i++)
                {
                    var progressValue = m_eventCounter[i];
                    if (progressValue > 0)
                    {
                        // The counter type is read from the live event list at the same index, so
                        // entry i must still be the event that DrawEventProgressionMenu showed at
                        // i.
                        ECounterType counterType = eventProgress.challengeEvents[i].challengeCounter;
                        StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.INC_COUNTER, m_currentAssassinId, new CheatParameters { Param1 = progressValue, Param2 = (int)counterType });
                    }
                }
            }
        }

        if (m_energy != 0 )
			StateManager.Instance.ProfileManager.UserProfileCheat( CheatRequest.CheatType.EXTEND_ENERGY, m_currentAssassinId, new CheatParameters { Param1 = m_energy });

        // The resource index addresses the Enum.GetValues order, which is the same order as the
        // Enum.GetNames list shown in the resource grid. The bound check skips the request when
        // the index is past the end.
        if (m_resource != 0)
        {
            var resourceArray = Enum.GetValues(typeof(EResourceType));
            if (m_selectedResourceIndex < resourceArray.Length)
            {
                // Param2 carries the numeric value of the chosen EResourceType, not its grid
                // position.
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_RESOURCES, m_currentAssassinId, new CheatParameters {
                    Param1 = m_resource,
                    Param2 = (int)resourceArray.GetValue(m_selectedResourceIndex)});
            }
        }

        // The counter name is parsed back to its enum value because CounterNames is sorted by
        // name, not by value.
        if (m_counter != 0 && m_selectedCounterIndex < CounterNames.Length)
        {
            var counterType = (ECounterType)Enum.Parse(typeof(ECounterType), CounterNames[m_selectedCounterIndex]);
            StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.INC_COUNTER, m_currentAssassinId, new CheatParameters { Param1 = m_counter, Param2 = (int)counterType });
        }

        Reset();
    }

    /// <summary>
    /// Opening the menu discards any deltas left from an earlier session and makes the entitlement
    /// labels rebuild.
    /// </summary>
    public override void OnOpen()
    {
        Reset();
    }

    /// <summary>
    /// Draws the category column, 150 pixels wide with one entry per row, beside the panel of the
    /// selected category on each GUI pass.
    /// </summary>
    public override void OnMenu()
    {
        if (m_styleLabelBold == null)
        {
            // set some cute styles and reuse them
            m_styleLabelBold = new GUIStyle(GUI.skin.GetStyle("Label"));
            m_styleLabelBold.fontStyle = FontStyle.Bold;
        }
        GUILayout.BeginHorizontal();
        m_selectedCategoryIndex = GUILayout.SelectionGrid(
            m_selectedCategoryIndex, m_categories, 1, GUILayout.Width(150f));

        GUILayout.BeginVertical();
        {
            DrawActiveCategory();
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Wraps the debug drawing of FacebookManager.FacebookHandler in a vertical group.
    /// </summary>
    private void DrawFacebookMenu()
    {
        GUILayout.BeginVertical();
        FacebookManager.FacebookHandler.DrawDebugMenu();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the header increase buttons.
    /// </summary>
    private void DrawHeaderIncreaseButtons()
    {
        // Draws one toggle per step value, bound to m_increaseButtonBools by index, and then the
        // current sum, so the step used by every DrawIncDecField on the panel is visible.
        GUILayout.BeginHorizontal();
        {
            GUILayout.Label("Settings"); // Title
            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal("Box");
            for (var i = 0; i < m_increaseList.Count; i++)
            {
                m_increaseButtonBools[i] = GUILayout.Toggle(m_increaseButtonBools[i], m_increaseList[i].ToString());
            }
            GUILayout.FlexibleSpace();
            GUILayout.Label("Increase/Decrease sum: " + GetIncreaseCount()); // Value
            GUILayout.EndHorizontal();
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Draws the increase decrease field.
    /// </summary>
    /// <param name="_label">The label.</param>
    /// <param name="_value">The value.</param>
    private void DrawIncDecField(string _label, ref int _value)
    {
        // Non-zero values are drawn in bold so pending changes stand out.
        GUIStyle valueStyle = _value != 0 ? m_styleLabelBold : GUI.skin.GetStyle("Label");
        GUILayout.BeginHorizontal();
        {
            // A null or empty label leaves out the title, so a caller can put its own control on
            // the left; the resource and counter rows do this.
            if (!string.IsNullOrEmpty(_label))
                GUILayout.Label(_label, valueStyle, GUILayout.Width(300f)); // Title
            GUILayout.Space(10); // Space

            // Minus subtracts the current step, plus adds it and 0 clears the value. With a step
            // of 110 and a value of 0, one minus press gives -110. The value is a plain int and is
            // not bounded here; callers clamp it where they need to.
            if (GUILayout.Button("-" + GetIncreaseCount(), GUILayout.Width(60f)))
                _value -= GetIncreaseCount();
            GUILayout.Label(_value.ToString(), valueStyle, GUILayout.Width(100f)); // Value
            if (GUILayout.Button("+" + GetIncreaseCount(), GUILayout.Width(60f)))
                _value += GetIncreaseCount();

            GUILayout.Space(10); // Space

            if (GUILayout.Button("0", GUILayout.Width(80f)))
                _value = 0;
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Draws the assassin drop down.
    /// </summary>
    private void DrawSelectAssassinDropDown()
    {
        // Lists the profile's assassins as a one-column toggle grid and keeps m_currentAssassinId
        // pointing at a listed assassin. When there are none, only a message is drawn and the
        // stored id is left as it was.
        Assassin[] assassins = StateManager.Instance.ProfileManager.Profile.assassins.assassins;
        if (assassins.Length <= 0)
        {
            GUILayout.Label("You have no assassins. Go create some =)");
            return;
        }

        var labels = new string[assassins.Length];
        for (var i = 0; i < assassins.Length; ++i)
        {
            Assassin assassin = assassins[i];
            string assassinDesc = assassin.GetAssassinName() + " (Level:" + assassin.level + ") (Id:" + assassin.id + ")";
            // Max string length for the unity inspecor can not be set. Max length for SelectionGrid is "120"
            // Workaroud is to trim the string further down
            labels[i] = assassinDesc.Substring(0, Mathf.Min(assassinDesc.Length, 120));
        }

        // Grid index of the stored id, or -1 when the id is still the initial "Invalid" or the
        // assassin is no longer in the profile.
        int selected = Array.FindIndex(assassins, (_o) => { return _o.id == m_currentAssassinId; });

        // set assassiname default to the first one
        if (selected == -1)
        {
            // Falls back to the first assassin. selected stays -1 for this pass, so no entry shows
            // as chosen until the next pass finds index 0.
            m_currentAssassinId = assassins[0].id;
        }

        GUILayout.BeginVertical("Box");
        {
            GUILayout.Label("Select assassin");
            selected = GUILayout.SelectionGrid(selected, labels, 1, "toggle");
        }
        GUILayout.EndVertical();

        // GUI.changed is set by any control changed earlier in this GUI pass, not only by this
        // grid. When the grid itself was untouched, this just writes back the id that is already
        // stored.
        if (GUI.changed && selected != -1)
        {
            m_currentAssassinId = assassins[selected].id;
        }
    }

    /// <summary>
    /// Draws the resource selector.
    /// </summary>
    private void DrawResourceSelector()
    {
        // Expanded list of EResourceType names. Picking a different entry collapses the list by
        // clearing m_showResourceSelectionBox.
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(300));
        {
            m_resourceScrollPosition = GUILayout.BeginScrollView(m_resourceScrollPosition, GUILayout.MinHeight(200f));
            {
                // create names for the resource selection grid
                string[] resourceNames = Enum.GetNames(typeof(EResourceType));

                var selectedResource = m_selectedResourceIndex;
                m_selectedResourceIndex = GUILayout.SelectionGrid(
                    m_selectedResourceIndex, resourceNames, 1, "toggle");
                if (selectedResource != m_selectedResourceIndex)
                {
                    m_showResourceSelectionBox = false;
                }
            }
            GUILayout.EndScrollView();
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the achievement selector.
    /// </summary>
    private void DrawAchievementSelector()
    {
        // Scrollable grid over AchievementNames. The picked index is used directly by
        // DrawAchievements to read the template achievement id.
        GUILayout.BeginVertical("Box", GUILayout.ExpandWidth(true));
        {
            m_achievementScrollPosition = GUILayout.BeginScrollView(m_achievementScrollPosition, GUILayout.MinHeight(200f));
            {
                string[] achievementNames = AchievementNames;

                var selectedAchievement = m_selectedAchievementIndex;
                m_selectedAchievementIndex = GUILayout.SelectionGrid(
                    m_selectedAchievementIndex, achievementNames, 1, "toggle");
                if (selectedAchievement != m_selectedAchievementIndex)
                {
                    // Do nothing at this time
                }
            }
            GUILayout.EndScrollView();
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the counter selector.
    /// </summary>
    private void DrawCounterSelector()
    {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(300));
        {
            m_counterScrollPosition = GUILayout.BeginScrollView(m_counterScrollPosition, GUILayout.MinHeight(200f));
            {
                // show value count as well
                var counterNames = new string[CounterNames.Length];
                // Each label appends the profile's current amount for that counter in brackets,
                // such as a name followed by "(12)". The name is parsed back to its enum value for
                // the lookup because the list is in alphabetical order.
                for (int i = 0; i < CounterNames.Length; i++)
                {
                    counterNames[i] = CounterNames[i] + "(" + StateManager.Instance.ProfileManager.Profile.GetCounterAmountByType((ECounterType)Enum.Parse(typeof(ECounterType), CounterNames[i])) + ")";
                }

                var selectedCounter = m_selectedCounterIndex;
                m_selectedCounterIndex = GUILayout.SelectionGrid(
                    m_selectedCounterIndex, counterNames, 1, "toggle");
                if (selectedCounter != m_selectedCounterIndex)
                {
                    m_showCounterSelectionBox = false;
                }
            }
            GUILayout.EndScrollView();
        }
        GUILayout.EndVertical();
    }

	/// <summary>
	/// Same collapse-on-pick grid as the resource list, over the sorted custom loot names.
	/// </summary>
	private void DrawCustomLootSelector()
	{
		GUILayout.BeginVertical("Box", GUILayout.MinWidth(300));
		{
			m_customLootScrollPosition = GUILayout.BeginScrollView(m_customLootScrollPosition, GUILayout.MinHeight(200f));
			{
			    var selectedCustomLoot = m_selectedCustomLootIndex;
			    m_selectedCustomLootIndex = GUILayout.SelectionGrid(
			        m_selectedCustomLootIndex, CustomLootNames, 1, "toggle");
			    if (selectedCustomLoot != m_selectedCustomLootIndex)
			    {
			        m_showCustomLootSelectionBox = false;
			    }
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();
	}

    /// <summary>
    /// Grid over ModuleTypeNames, where entry 0 is the random option; a new pick collapses the
    /// list.
    /// </summary>
    private void DrawModuleTypeSelector()
    {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(300));
        {
            m_moduleTypeScrollPosition = GUILayout.BeginScrollView(m_moduleTypeScrollPosition, GUILayout.MinHeight(200f));
            {
                var selectedModuleType = m_selectedModuleTypeIndex;
                m_selectedModuleTypeIndex = GUILayout.SelectionGrid(
                    m_selectedModuleTypeIndex, ModuleTypeNames, 1, "toggle");
                if (selectedModuleType != m_selectedModuleTypeIndex)
                {
                    m_showModuleTypeSelectionBox = false;
                }
            }
            GUILayout.EndScrollView();
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the active cheat category.
    /// </summary>
    private void DrawActiveCategory()
    {
        // The title is read before the data store check, so m_selectedCategoryIndex must be a
        // valid index into m_categories even on passes that draw nothing.
        string title = m_categories[m_selectedCategoryIndex];
        if (!IsDataStoreInitialized)
            return;

        // The category name doubles as the title of the window-styled group.
        GUILayout.BeginVertical(title, "window");
        {
            // Runs the draw methods registered for this category, in registration order.
            Action[] drawMethods = m_cheatMenuDrawMethods[title];
            foreach(Action drawMethod in drawMethods)
            {
                drawMethod();
            }
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Shows one +/- field per challenge event of the running event, plus the event score, and a
    /// reset button that sends at once. The field values wait in m_eventCounter and m_eventScore
    /// until OnApply runs.
    /// </summary>
    private void DrawEventProgressionMenu()
    {
        GUILayout.BeginVertical("Box");
        DrawHeaderIncreaseButtons();
        EventsProgress ep = StateManager.Instance.ProfileManager.Profile.eventsProgress;

        if (ep != null)
        {
            for (int i = 0; i < ep.challengeEvents.Length; i++)
            {
                EventsProgress.ChallengeEvent ce = ep.challengeEvents[i];
                // Adds a zero slot for each event that does not yet have one, so m_eventCounter
                // has at least as many entries as there are events.
                if (i >= m_eventCounter.Count)
                    m_eventCounter.Add(0);

                // A list element cannot be passed by ref, so a local copy goes to the field and is
                // written back after the field may have changed it.
                var value = m_eventCounter[i];
                string counterText = ce.challengeCounter + "(" + StateManager.Instance.ProfileManager.Profile.GetCounterAmountByType(ce.challengeCounter) + ")";
                DrawIncDecField(counterText, ref value);
                m_eventCounter[i] = value;
            }
            GUILayout.Space(10);
            DrawIncDecField("Event Score", ref m_eventScore);

            if (GUILayout.Button("Reset Event progression"))
            {
                // Sent at once with an empty assassin id, unlike the pending event values above.
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.RESET_PROGRESSION_EVENTS_PROGRESS, string.Empty, new CheatParameters());
            }
        }
        else
        {
            GUILayout.Label("No Event is running");
        }

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the player profile.
    /// </summary>
    private void DrawPlayerProfile()
    {
        // Profile panel: first the buttons that send their cheat immediately, then the assassin
        // picker and the pending delta fields that OnApply sends later.
        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal();
            {
                // Each predefined assassin is chosen by a preset name passed in Param3 of
                // ADD_PREDEFINED_ASSASSIN.
                if (GUILayout.Button("Add Predefined Berserker"))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_PREDEFINED_ASSASSIN, string.Empty, new CheatParameters { Param3 = "GFX Preset Berserker" });
                if (GUILayout.Button("Add Predefined Shadowblade"))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_PREDEFINED_ASSASSIN, string.Empty, new CheatParameters { Param3 = "GFX Preset Shadowblade" });
                if (GUILayout.Button("Add Predefined Trickster"))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_PREDEFINED_ASSASSIN, string.Empty, new CheatParameters { Param3 = "GFX Preset Trickster" });
                if (GUILayout.Button("Add Predefined Thief"))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_PREDEFINED_ASSASSIN, string.Empty, new CheatParameters { Param3 = "GFX Preset Thief" });
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Clear Mission history"))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.CLEAR_MISSION_HISTORY, string.Empty, new CheatParameters { Param3 = "GFX Preset Berserker" });
            }
            GUILayout.EndHorizontal();

            DrawHeaderIncreaseButtons();
            DrawSelectAssassinDropDown();

            // Assassin fields
            DrawIncDecField("Level", ref m_level);
            DrawIncDecField("Experience", ref m_exp);
            DrawIncDecField("Skillpoints", ref m_skillpoints);
			DrawIncDecField( "Energy", ref m_energy );

            // reset button
            GUILayout.BeginHorizontal();
            {
                // RESET_SECOND_CLASS is sent for the picked assassin without a callback, and
                // RestartApp then closes the menu and shows the quit popup at once, without
                // waiting for the reply.
                if (GUILayout.Button("Reset Second Class"))
                {
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.RESET_SECOND_CLASS,
                        m_currentAssassinId);

                    // restart after profile reset
                    RestartApp();
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Assassins Selection Screen"))
                {
                    // Switches directly to the assassin selection screen with an empty tween
                    // handle.
                    Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.AssassinSelection, new UITweenHandle(null, null));
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Add Friend"))
                {
                    // Sends ADD_FRIEND with Param1 = 1.
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_FRIEND, string.Empty, new CheatParameters { Param1 = 1 });
                }
            }
            GUILayout.EndHorizontal();

            // Resource fields

            GUILayout.BeginHorizontal();
            {
                string[] resourceNames = Enum.GetNames(typeof(EResourceType));
                // The toggle works as a drop-down header: "^" while open and ">" while closed,
                // followed by the selected resource name.
                m_showResourceSelectionBox = GUILayout.Toggle(
                    m_showResourceSelectionBox, (m_showResourceSelectionBox ? "^" : ">") +
                    " Resource(" + resourceNames[m_selectedResourceIndex] + ")", "button", GUILayout.Width(300f));

                // A null label draws only the +/- controls, on the same row as the toggle.
                DrawIncDecField(null, ref m_resource);
            }
            GUILayout.EndHorizontal();
            if (m_showResourceSelectionBox)
            {
                DrawResourceSelector();
            }


            GUILayout.BeginHorizontal();
            {
                // Shows the live amount of the selected counter in square brackets. The value
                // edited beside it is an increment added when OnApply runs, not a new total.
                long countervalue = StateManager.Instance.ProfileManager.Profile.GetCounterAmountByType((ECounterType)Enum.Parse(typeof(ECounterType), CounterNames[m_selectedCounterIndex]));
                m_showCounterSelectionBox = GUILayout.Toggle(
                    m_showCounterSelectionBox, (m_showCounterSelectionBox ? "^" : ">") +
                    " Counter(" + CounterNames[m_selectedCounterIndex] + "[" + countervalue + "])", "button", GUILayout.Width(300f));

                DrawIncDecField(null, ref m_counter);
            }
            GUILayout.EndHorizontal();
            if (m_showCounterSelectionBox)
            {
                DrawCounterSelector();
            }
        }
        GUILayout.EndVertical();

        GUILayout.Space(10);
    }

    /// <summary>
    /// Flips the shared override flag on the three social managers. Only while it is on are the
    /// per-network test switches shown, and the Weibo section also offers Init while it is enabled
    /// but not yet initialized.
    /// </summary>
    private void DrawSocialNetworkMenu()
    {
        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginVertical("Box");
            if (GUILayout.Button(m_overrideSocialNetworkAvailability ? "DO NOT override Social Network availability" : "OVERRIDE social network availability"))
            {
                m_overrideSocialNetworkAvailability = !m_overrideSocialNetworkAvailability;
                // All three managers receive the same flag value, both here and in Awake.
                FacebookManager.OverrideIsFacebookAvailable = m_overrideSocialNetworkAvailability;
                WeiboManager.OverrideIsWeiboAvailable = m_overrideSocialNetworkAvailability;
                VallaraPlaygroundManager.OverrideIsUplayAvailable = m_overrideSocialNetworkAvailability;
            }
            GUILayout.EndVertical();

            if (m_overrideSocialNetworkAvailability)
            {
                GUILayout.Space(30);

                GUILayout.BeginVertical("Box");
                {
                    GUILayout.Label("Is Facebook enabled: " + FacebookManager.IsEnabledForTesting);
                    if (GUILayout.Button(FacebookManager.IsEnabledForTesting ? "Disable FB" : "Enable FB"))
                    {
                        FacebookManager.IsEnabledForTesting = !FacebookManager.IsEnabledForTesting;
                    }

                    GUILayout.Space(20);

                    GUILayout.Label("Is Weibo enabled: " + WeiboManager.IsEnabledForTesting);
                    if (GUILayout.Button(WeiboManager.IsEnabledForTesting ? "Disable Weibo" : "Enable Weibo"))
                    {
                        WeiboManager.IsEnabledForTesting = !WeiboManager.IsEnabledForTesting;
                    }


                    if (WeiboManager.IsEnabledForTesting)
                    {
                        GUILayout.Label("Is Weibo initialized: " + WeiboManager.IsInitialized);

                        if (!WeiboManager.IsInitialized && GUILayout.Button("Initialize Weibo"))
                        {
                            WeiboManager.Init();
                        }
                    }

                    GUILayout.Space(20);

                    GUILayout.Label("Is Uplay enabled: " + VallaraPlaygroundManager.IsEnabledForTesting);
                    if (GUILayout.Button(VallaraPlaygroundManager.IsEnabledForTesting ? "Disable Uplay" : "Enable Uplay"))
                    {
                        VallaraPlaygroundManager.IsEnabledForTesting = !VallaraPlaygroundManager.IsEnabledForTesting;
                    }

                    GUILayout.Space(20);

                    GUILayout.Label("IsLinkedToProfileForTesting: " + VallaraPlaygroundManager.IsLinkedToProfileForTesting);
                    if (GUILayout.Button(VallaraPlaygroundManager.IsLinkedToProfileForTesting ? "Fake unlink profile from Uplay" : "Fake link profile to Uplay"))
                    {
                        VallaraPlaygroundManager.IsLinkedToProfileForTesting = !VallaraPlaygroundManager.IsLinkedToProfileForTesting;
                    }
                }
                GUILayout.EndVertical();
            }
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the missions.
    /// </summary>
    private void DrawMissions()
    {
        GUILayout.BeginHorizontal("Box");
        {
            if (GUILayout.Button("Repopulate generated missions"))
            {
                // With the elite option set, Param1 = 1 is sent; otherwise null parameters are
                // passed.
                CheatParameters parameters = m_doPolupateEliteMissions ? new CheatParameters { Param1 = 1 } : null;
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.REPOPULATE_MISSIONS, string.Empty, parameters);
            }
            // The toggle is drawn after the button, so a change to it takes effect on the next
            // press.
            m_doPolupateEliteMissions = GUILayout.Toggle(m_doPolupateEliteMissions, "Populate with elite missions");

            if (GUILayout.Button("Reset elite timer"))
            {
                // RESET_ELITE_MISSION_TIMER and REPOPULATE_HIRELINGS are sent without parameters
                // and without a callback.
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.RESET_ELITE_MISSION_TIMER, string.Empty);
            }

			GUILayout.Space( 10 );
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal();
                if (GUILayout.Button("Repopulate hirelings list"))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.REPOPULATE_HIRELINGS, string.Empty);
            GUILayout.EndHorizontal();

            GUILayout.Space(10);
        }
        GUILayout.EndVertical();

        GUILayout.Space(10);
    }
    /// <summary>
    /// Draws the modules.
    /// </summary>

    private void DrawModules()
    {
        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal();
                GUILayout.Label("Count");
                // The text field is parsed on every pass. int.TryParse writes 0 when parsing
                // fails, so clearing the box sets the count to 0 and the box shows 0 on the next
                // pass.
                string countText = GUILayout.TextField(m_moduleCount.ToString());
                int.TryParse(countText, out m_moduleCount);
            GUILayout.EndHorizontal();

            DrawIncDecField("Module quality (1 worst, 5 best, 0 random)", ref m_moduleQuality);
            // The clamp runs after the +/- field, so a step of 100 from 1 lands on 5 and any
            // negative result lands on 0, the random quality.
            m_moduleQuality = Mathf.Clamp(m_moduleQuality, 0, 5);

            GUILayout.BeginHorizontal();
                m_showModuleTypeSelectionBox = GUILayout.Toggle(m_showModuleTypeSelectionBox, (m_showModuleTypeSelectionBox ? "^" : ">") + ModuleTypeNames[m_selectedModuleTypeIndex], "button", GUILayout.Width(300f));
            GUILayout.EndHorizontal();
            if (m_showModuleTypeSelectionBox)
            {
                DrawModuleTypeSelector();
            }


            GUILayout.BeginHorizontal();
                if (GUILayout.Button("Add modules"))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_MODULES, string.Empty,
                            new CheatParameters {
                                Param1 = m_moduleCount,
                                Param2 = m_moduleQuality,
                                Param3 = m_selectedModuleTypeIndex <= 0 ? string.Empty : ModuleTypeNames[m_selectedModuleTypeIndex]
                            });

                // Acts on the assassin picked in the profile panel, through m_currentAssassinId.
                if (GUILayout.Button("Deactivate module (current Assassin)"))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.DEACTIVATE_MODULE, m_currentAssassinId);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
                GUILayout.Label("Remaining time (in s) or mission count");
                string remainingTimeText = GUILayout.TextField(m_moduleRemainingTime.ToString());
                // Same parse-on-every-pass behavior as the count field: text that does not parse
                // sets the value to 0.
                int.TryParse(remainingTimeText, out m_moduleRemainingTime);
            GUILayout.EndHorizontal();

            // Passes RescheduleModuleNotifications as the completion callback, so the module's
            // notifications are scheduled again once the reply arrives.
            if(GUILayout.Button("Set for active module of selected assassin"))
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.MODULE_SET_REMAINING_TIME, m_currentAssassinId,
                    new CheatParameters { Param1 = m_moduleRemainingTime }, RescheduleModuleNotifications);
        }
        GUILayout.EndVertical();

        GUILayout.Space(10);
    }

    /// <summary>
    /// Draws the items.
    /// </summary>
    private void DrawItems()
    {
        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Remove all items"))
            {
                // Clears local item storage first, then sends CLEAR_ALL_ITEMS, then runs the
                // inventory notification change delegates so their listeners can react to the
                // empty inventory.
                LocalStorage.Instance.ItemRemoveAll();
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.CLEAR_ALL_ITEMS, string.Empty, new CheatParameters { Param1 = 1 });
                EventDelegate.Execute(StateManager.Instance.ItemNotificationManager.onInventoryNotificationChange);
            }

            GUILayout.Space(10);

            if (GUILayout.Button("Clear GP Entries in Local Storage"))
            {
                LocalStorage.Instance.GPRemoveAll();
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Space(10);
            if (GUILayout.Button("Unlock all Codexentries"))
            {
                // Unlocks codex entries locally. If the Animus scene is loaded, it also purges the
                // screen manager, turns profile updates back on, loads the Animus mission and
                // closes the debug menu.
                UnlockAllCodex();

                if (Main.Instance.SceneLoader.InAnimus)
                {
                    Singleton<UIScreenManager>.Instance.PurgeManager(); 
                    StateManager.Instance.ProfileManager.EnableUpdates = true;

                    //start Animus mission
                    Main.Instance.LoadMission(BuildDefinition.AnimusMission, null, false);
                    m_debugMenu.CloseDebugMenu();
                }
            }
            GUILayout.EndHorizontal();

        }
        GUILayout.EndVertical();

        GUILayout.Space(10);

        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal();
                GUILayout.Label("Choose Quality for Item/Mystery Box");
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
                // Each button stores an EQuality name. Random stores an empty string, which
                // ADD_ITEM receives as Param3 and which the labels show as "Random".
                if (GUILayout.Button("Common"))
                    m_quality = Quality.EQuality.Common.ToString();
                if (GUILayout.Button("Uncommon"))
                    m_quality = Quality.EQuality.Uncommon.ToString();
                if (GUILayout.Button("Mundane"))
                    m_quality = Quality.EQuality.Mundane.ToString();
                if (GUILayout.Button("Rare"))
                    m_quality = Quality.EQuality.Rare.ToString();
                if (GUILayout.Button("Perfect"))
                    m_quality = Quality.EQuality.Perfect.ToString();
                if (GUILayout.Button("Random"))
                    m_quality = string.Empty;
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.Space(10);

        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal();
                GUILayout.Label("Choose Item Type");
            GUILayout.EndHorizontal();


            GUILayout.BeginHorizontal();
                if (GUILayout.Button("Arms"))
                    m_itemType = Item.EItemCategory.Arms.ToString();
                // This button stores the lowercase literal "weapon" rather than an EItemCategory
                // name.
                if (GUILayout.Button("Weapon"))
                    m_itemType = "weapon";
                if (GUILayout.Button("Boots"))
                    m_itemType = Item.EItemCategory.Boots.ToString();
                if (GUILayout.Button("Chest"))
                    m_itemType = Item.EItemCategory.Chest.ToString();
                if (GUILayout.Button("Insignia"))
                    m_itemType = Item.EItemCategory.Insignia.ToString();
                if (GUILayout.Button("Legs"))
                    m_itemType = Item.EItemCategory.Legs.ToString();
                if (GUILayout.Button("Outfit"))
                    m_itemType = Item.EItemCategory.Outfit.ToString();
                if (GUILayout.Button("Shoulder"))
                    m_itemType = Item.EItemCategory.Shoulder.ToString();
                if (GUILayout.Button("Random"))
                    m_itemType = string.Empty;
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
                // Builds the button text; for example, Rare with Boots gives "Add Rare Boots", and
                // Random with no type gives "Add Random item".
                string quality = string.IsNullOrEmpty(m_quality.ToString()) ? "Random" : m_quality.ToString();
                string itemType = string.IsNullOrEmpty(m_itemType.ToString()) ? " item" : " " + m_itemType;
                if (GUILayout.Button("Add " + quality + itemType))
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_ITEM, string.Empty, new CheatParameters
                    {
                        Param1 = m_itemLevelMin,
                        Param2 = m_itemLevelMax,
                        Param3 = m_quality,
                        Param4 = m_itemType
                    });
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.Space(10);

        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal();
                GUILayout.Label("Choose Mystery Box Type");
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
                if (GUILayout.Button("Mystery Box Type : Item"))
                    m_mysteryBoxType = EMysteryBoxType.Item;
                if (GUILayout.Button("Mystery Box Type: Booty"))
                    m_mysteryBoxType = EMysteryBoxType.Booty;
                if (GUILayout.Button("Mystery Box Type: Movie"))
                    m_mysteryBoxType = EMysteryBoxType.Movie;
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            // The label uses m_quality as it is, so with Random chosen the quality part of the
            // text is blank.
            if (GUILayout.Button("Add : " + m_quality + " MysteryBox with " + m_mysteryBoxType))
            {
                string lootTemplateName;

                // Movie and Booty use fixed template names whatever the quality. Item builds
                // "T01_Mystery Box_Item_L01_" followed by the quality, for example ending in
                // "_L01_Rare", and with Random the name ends right after "_L01_".
                switch (m_mysteryBoxType)
                {
                    case EMysteryBoxType.Movie:
                        lootTemplateName = "MovieChestCommon";
                        break;
                    case EMysteryBoxType.Booty:
                        lootTemplateName = "BootyChestCommon";
                        break;
                    default:
                        lootTemplateName = "T01_Mystery Box_" + m_mysteryBoxType + "_L01_" + m_quality;
                        break;
                }

                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.INSTANTIATE_LOOT_TEMPLATE, string.Empty, new CheatParameters
                {
                    Param1 = 1,
                    Param2 = 0,
                    Param3 = lootTemplateName
                });
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal("Box");
            GUILayout.BeginVertical("Box");
                GUILayout.Label("Set active time of current mystery box chain (in sec)");
            GUILayout.EndVertical();

            GUILayout.BeginVertical("Box");
                m_activeTimeMystery = GUILayout.TextArea(this.m_activeTimeMystery);
            GUILayout.EndVertical();

            GUILayout.BeginVertical("Box");
            // The && stops the parse from running unless Set was pressed, and text that does not
            // parse makes the button do nothing.
            int durationInSeconds = 0;
            if (GUILayout.Button("Set") && int.TryParse(this.m_activeTimeMystery, out durationInSeconds))
            {
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.MYSTERY_BOX_SET_TIME, string.Empty,
                    new CheatParameters { Param1 = durationInSeconds });
            }
            GUILayout.EndVertical();
        GUILayout.EndHorizontal();

	        GUILayout.EndVertical();


        GUILayout.Space(10);

        GUILayout.BeginVertical("Box");
        {
            // The label and the Add button both use the name at the current index of the sorted
            // custom loot list.
            string selectedItemString = CustomLootNames[m_selectedCustomLootIndex];

            string showItemSelectionBoxString = m_showCustomLootSelectionBox ? "^" : ">";
            string lootTypeString = showItemSelectionBoxString + " Loot Type(" + selectedItemString;

            m_showCustomLootSelectionBox = GUILayout.Toggle(m_showCustomLootSelectionBox, lootTypeString, "button", GUILayout.Width(300f));
            if (m_showCustomLootSelectionBox)
            {
                DrawCustomLootSelector();
            }

            GUILayout.Space(5);

			// This ADD_ITEM sends the custom loot name in Param5 and no Param4, along with the
			// level range and quality.
			if (GUILayout.Button("Add " + selectedItemString))
				StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.ADD_ITEM, string.Empty, new CheatParameters
			{
				Param1 = m_itemLevelMin,
				Param2 = m_itemLevelMax,
				Param3 = m_quality,
                Param5 = selectedItemString
			});
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal();
            string outcome = string.IsNullOrEmpty(m_quality.ToString()) ? "Random" : m_quality.ToString();
            GUILayout.Label("Outcome: " + outcome);
            GUILayout.EndHorizontal();

            DrawIncDecField("Item Level Min", ref m_itemLevelMin);
            DrawIncDecField("Item Level Max", ref m_itemLevelMax);

            // The clamps run after both fields, so a decrement below a floor snaps back to it. If
            // min is 10 and max is 5, max becomes 10.
            m_itemLevelMin = Mathf.Clamp(m_itemLevelMin, 1, 30);
            m_itemLevelMax = Mathf.Clamp(m_itemLevelMax, 3, 30);
            if (m_itemLevelMin > m_itemLevelMax)
            {
                m_itemLevelMax = m_itemLevelMin;
            }


            GUILayout.BeginHorizontal();
            GUILayout.Label("Enter LootTemplate name to add");
            m_lootTemplateNameToCheatAdd = GUILayout.TextField(m_lootTemplateNameToCheatAdd);
            if (GUILayout.Button("Add loot (from template)"))
            {
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.INSTANTIATE_LOOT_TEMPLATE, string.Empty, new CheatParameters
                {
                    Param1 = 1,
                    Param2 = 0,
                    Param3 = m_lootTemplateNameToCheatAdd
                });
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            // Writes directly to the static ItemInfoHandler.s_ShowRollingCode flag.
            ItemInfoHandler.s_ShowRollingCode = GUILayout.Toggle(ItemInfoHandler.s_ShowRollingCode, "Show rolling code",
                GUILayout.Width(200));

            if (GUILayout.Button("Roll by code:", GUILayout.Width(150)))
            {
                StateManager.Instance.ProfileManager.SimulateLootRoll(m_rollingCode, true);
            }
            m_rollingCode = GUILayout.TextField(m_rollingCode, GUILayout.Width(300));
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
		GUILayout.Space(10);
    }

    private void DrawProfile()
    {
        GUILayout.BeginVertical("Box");
        {
            GUILayout.Label("Leaderboard");
            GUILayout.Space(10);

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Refresh Leaderboard"))
            {
                // Sends LeaderboardTop50 with empty parameters and no assassin id.
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.LeaderboardTop50, string.Empty, new CheatParameters());
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.Space(10);

        GUILayout.BeginVertical("Box");
        {
            GUILayout.Label("Profile");
            GUILayout.Space(10);

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Reset player profile (no confirmation!)"))
            {
                // Local storage is cleared before the abandon request. The mail cache is cleared
                // and the restart popup shown only when AbandonUserProfile returns true.
                LocalStorage.Instance.Clear();
                if (StateManager.Instance.ProfileManager.AbandonUserProfile())
                {
                    MailCache.Clear();
                    RestartApp();
                }
            }
            GUILayout.Space(10);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("ProfileId:", GUILayout.ExpandWidth(false));
            m_copyProfileId = GUILayout.TextField(m_copyProfileId);

            long newId = 0;

            string newProfileId = "USER::";
            // Only a positive number builds an id. Zeros pad it to 19 characters, so input "4207"
            // gets 15 zeros; input of 19 or more digits gets none, because the loop count is zero
            // or negative.
            if (long.TryParse(m_copyProfileId, out newId) && newId > 0)
            {
                // build new id
                // 111 => USER::0000000000000000111
                int numberOfZeroes = 19 - m_copyProfileId.Length;
                for (int i = 0; i < numberOfZeroes; i++)
                {
                    newProfileId += '0';
                }
                newProfileId += m_copyProfileId;

                // append profile flavor
                string oldProfileId = StateManager.Instance.ProfileManager.Profile.id;
                // Appends the current profile id from its last "::" onward, separator included;
                // for an id "A::B::C" that is "::C". When the current id has no "::", the new id
                // is emptied and Copy stays disabled.
                int startIdx = oldProfileId.LastIndexOf("::");
                if (startIdx >= 0)
                {
                    newProfileId += oldProfileId.Substring(startIdx);
                }
                else
                {
                    newProfileId = string.Empty;
                }
            }
            else
            {
                newProfileId = string.Empty;
            }

            // GUI.enabled is saved and restored so the disabled state applies only to the Copy
            // Profile button.
            bool guiIsEnabled = GUI.enabled;
            GUI.enabled = !(newProfileId.Length == 0);
            if (GUILayout.Button("Copy Profile"))
            {
                CheatParameters cheatParameters = new CheatParameters() { Param3 = newProfileId};
                AsyncCallback cb = delegate(IAsyncResult _response)
                {
                    // Restarts unless the result is an AsyncErrorResult that carries an exception;
                    // any other result type counts as success.
                    AsyncErrorResult response = _response as AsyncErrorResult;
                    if (response == null || response.Exception == null)
                    {
                        RestartApp();
                    }
                };
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.COPY_USER_PROFILE, string.Empty, cheatParameters, cb);
            }
            GUI.enabled = guiIsEnabled;

            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.Space(10);
    }

    /// <summary>
    /// Unlocks every codex entry that is still locked.
    /// </summary>
    private void UnlockAllCodex()
    {
        // Reads every CodexDefinition from the game database and unlocks the matching entries in
        // LocalStorage only; no cheat request is sent.
        List<KeyValuePair<Database.GameID, Database.DBEntry>> codexEntries = Main.Instance.GameDB.GetItems<CodexDefinition>();
        for (int i = 0; i < codexEntries.Count; i++)
        {
            CodexDefinition codex = (CodexDefinition)codexEntries[i].Value;
            // Only entries whose Status is Production are unlocked.
            if (codex.Status == Database.DBEntry.EStatus.Production)
            {
                LocalStorage.Instance.CodexUnlockEntry(codex.GameID);
            }
        }
    }

    /// <summary>
    /// Static because it uses only singletons. It draws Reinit, Finish All, and a Finish button for
    /// the first unfinished category from the current one onward.
    /// </summary>
    private static void DrawTutorial()
    {
        GUILayout.BeginVertical("Box");
        {
            GUILayout.Label("Tutorial");
            GUILayout.Space(10);
            GUILayout.BeginHorizontal();
            {
                UITutorialManager tutorialManager = SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager;

                // Reinit reloads the tutorial manager from the profile first and then sends
                // CLEAR_TUTORIAL_CATEGORIES without waiting for a reply.
                if (GUILayout.Button("Reinit", GUILayout.MaxWidth(100)))
                {
                    tutorialManager.InitFromProfile();

                    //Call the server if the test button is pressed
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.CLEAR_TUTORIAL_CATEGORIES, string.Empty);
                }

                TutorialCategory firstUnfinishedCategory = null;
                // Scans from the current category onward. The loop stops at the first unfinished
                // category, or ends on the last category when all are finished, which is why the
                // Finish button checks Finished again. When the start index is already past the
                // end, the variable stays null.
                for (int idx = tutorialManager.CurrentCategory.Index; idx < tutorialManager.Categories.Length; idx++)
                {
                    firstUnfinishedCategory = tutorialManager.Categories[idx];
                    if (!firstUnfinishedCategory.Finished)
                    {
                        break;
                    }
                }

                if (GUILayout.Button("Finish All", GUILayout.MaxWidth(100)))
                {
                    tutorialManager.FinishTutorial();
                }

                if (firstUnfinishedCategory != null && !firstUnfinishedCategory.Finished)
                {
                    ETutorialCategory category = firstUnfinishedCategory.Category;
                    if (GUILayout.Button(string.Format("Finish {0}", category)))
                    {
                        tutorialManager.FinishCategory(category, null);
                    }
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Restarts the app (works for PC-version).
    /// </summary>
    private static void RestartApp()
    {
        // Close debug menu right away - avoid exceptions in OnDisable()
        DebugMenu debugMenu = Main.Instance.transform.GetComponentInChildren<DebugMenu>();
        if (debugMenu != null)
        {
            debugMenu.CloseDebugMenu();
        }

        // restart after profile reset
        Singleton<UIScreenManager>.Instance.ShowPopUpScreen(new PopUpConfiguration
        {
            Data = new ErrorContent.ErrorData
            {
                Description = "Press ok to quit app so changes can take effect. (Editor must be restarted manually)"
            },
            Heading = "User profile deleted",
            Buttons = new[]
                {
                    new PopUpButtonConfiguration
                    {
                        Label = "OK",
                        OnButtonPressed = _o => UIUtil.QuitApplication()
                    }
                }
        });
    }

    /// <summary>
    /// Draws the entitlement section.
    /// </summary>
    private void DrawEntitlements()
    {
        // rest entitlement equipment unlock pop ups
        GUILayout.BeginHorizontal("Box");
        {
            GUILayout.FlexibleSpace();
            var resetbutton = GUILayout.Button("Reset Insignia+Outfit slot unlocked");

            if (resetbutton)
            {
                // Marks the insignia and outfit slot entitlements as not shown in local storage.
                LocalStorage.Instance.SetEntitlementShown(StaticEntitlementIds.EquipSlotInsigniaEntitlementGUID, false);
                LocalStorage.Instance.SetEntitlementShown(StaticEntitlementIds.EquipSlotOutfitEntitlementGUID, false);
            }

            GUILayout.Space(10);

            if (GUILayout.Button("Grant all"))
            {
                // SaveLastProfileDateBeforeMission is called before each entitlement grant or
                // removal in this panel.
                StateManager.Instance.ProfileManager.SaveLastProfileDateBeforeMission();
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.GRANT_ALL_ENTITLEMENTS, string.Empty, new CheatParameters());
            }

            GUILayout.Space(10);

            // While IDs are queued, the same button cancels: its label shows the queue size, and
            // pressing it empties the queue. The chain then stops at the next callback, because
            // UnlockEntitlementsRecursive returns on an empty queue.
            string unlockCampaignText = m_tempEntitlemetnIds.Count == 0 ?
                            "Grant Main Campaign" : "Stop Wait Counter: " + m_tempEntitlemetnIds.Count;

            if (GUILayout.Button(unlockCampaignText))
            {
                if (m_tempEntitlemetnIds.Count == 0)
                {
                    StateManager.Instance.ProfileManager.SaveLastProfileDateBeforeMission();
                    // Queues the campaign's missing required entitlements. Then, for each mission,
                    // it queues the entitlements from the mission's current-rank normal reward
                    // templates when HasEntitlementsFomLootTemplates returns false, and the
                    // mission's missing required entitlements. Duplicates are not removed here;
                    // owned IDs are skipped when their turn comes.
                    CampaignCatalog.Campaign campaign = StateManager.Instance.TemplateManager.CampaignCatalog.GetCampaignById("ntt_5572b4db");
                    for (int i = 0; i < campaign.reqEntitlements.Length; i++)
                    {
                        if (!StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(campaign.reqEntitlements[i]))
                        {
                            m_tempEntitlemetnIds.Enqueue(campaign.reqEntitlements[i]);
                        }
                    }
                    for (int i = 0; i < campaign.missions.Length; i++)
                    {
                        MissionsAtLocation missionsAtLocation = campaign.missions[i];
                        for (int m = 0; m < missionsAtLocation.missions.Length; m++)
                        {
                            MissionInfo mission = missionsAtLocation.missions[m];
                            StoryMissionRewardMapping.Entry missionReward = mission.GetMissionReward();
                            StoryMissionRewardMapping.Entry.RankEntry rewards = missionReward.GetCurrentRankNormalRewards();
                            if (rewards != null && !rewards.lootTemplates.HasEntitlementsFomLootTemplates())
                            {
                                var entitlements = rewards.lootTemplates.GetEntitlementsFromLootTemplate();
                                for (int n = 0; n < entitlements.Length; n++)
                                {
                                    m_tempEntitlemetnIds.Enqueue(entitlements[n]);
                                }
                            }
                            for (int j = 0; j < mission.reqEntitlements.Length; j++)
                            {
                                if (!StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(mission.reqEntitlements[j]))
                                {
                                    m_tempEntitlemetnIds.Enqueue(mission.reqEntitlements[j]);
                                }
                            }
                        }
                    }
                    // Starts the one-at-a-time grant chain over the queue.
                    UnlockEntitlementsRecursive();
                }
                else
                {
                    m_tempEntitlemetnIds.Clear();
                }
            }
        }
        GUILayout.EndHorizontal();

        // clean effect shown entitlement mapping
        GUILayout.BeginHorizontal("Box", GUILayout.ExpandWidth(true));
        {
            GUILayout.FlexibleSpace();
            var cleanEffectShown = GUILayout.Button("Reset All Entitlement Was Effect Shown Status");

            if (cleanEffectShown)
            {
                LocalStorage.Instance.ResetAllEntitlementShown();
            }

        }
        GUILayout.EndHorizontal();

        // entitlement selection
        GUILayout.BeginHorizontal("Box", GUILayout.ExpandWidth(true));
        {
            // The label and the Grant button use the same index into EntitlementNames and
            // EntitlementInfos, which match by construction.
            GUILayout.Label("Selected Entitlement (" + EntitlementNames[m_selectedEntitlementIndex] + ")");

            var cheatSelectedButton = GUILayout.Button("Grant Entitlement");
            if (cheatSelectedButton)
            {
                StateManager.Instance.ProfileManager.SaveLastProfileDateBeforeMission();
                CheatParameters parameters = new CheatParameters { Param1 = EntitlementInfos[m_selectedEntitlementIndex].Guid };
                // The callback drops the label cache, so the Owned marker reflects the grant on
                // the next draw.
                StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.GRANT_ENTITLEMENT, string.Empty, parameters, _ar =>
                    {
                        m_entitlementNames = null;
                    });
            }
            if (GUILayout.Button("Remove Entitlement"))
            {
                RemoveEntitlement(EntitlementInfos[m_selectedEntitlementIndex].Guid);
            }
        }
        GUILayout.EndHorizontal();

        // entitlement selection
        GUILayout.BeginHorizontal("Box");
        {
            m_entitlementScrollPosition = GUILayout.BeginScrollView(m_entitlementScrollPosition
                , GUILayout.MinHeight(200f));
            {
                m_selectedEntitlementIndex = GUILayout.SelectionGrid(
                m_selectedEntitlementIndex, EntitlementNames, 1, "toggle");
            }
            GUILayout.EndScrollView();
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Sends REMOVE_ENTITLEMENT with the Guid of the entry currently selected in the grid, taken
    /// from EntitlementInfos, and drops the label cache when the reply arrives.
    /// </summary>
    private void RemoveEntitlement(int _guid)
    {
        StateManager.Instance.ProfileManager.SaveLastProfileDateBeforeMission();
        CheatParameters parameters = new CheatParameters { Param1 = EntitlementInfos[m_selectedEntitlementIndex].Guid };
        StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.REMOVE_ENTITLEMENT, string.Empty, parameters, _ar =>
        {
            m_entitlementNames = null;
        });
    }


    /// <summary>
    /// Grants queued entitlement IDs one request at a time: each request's callback calls this
    /// method again, so only one grant from the chain is outstanding at once. Empty or
    /// already-owned IDs are skipped by an immediate recursive call.
    /// </summary>
    private void UnlockEntitlementsRecursive()
    {
        if (m_tempEntitlemetnIds.Count == 0)
        {
            return;
        }
        // IDs are lowercased before the ownership check and the hash, so "ABC" and "abc" give the
        // same Guid.
        var entitlementId = m_tempEntitlemetnIds.Dequeue().ToLowerInvariant();

        if (string.IsNullOrEmpty(entitlementId) || StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(entitlementId))
        {
            UnlockEntitlementsRecursive();
            return;
        }

        // GameID.ComputeGuidHash turns the string ID into the integer form that GRANT_ENTITLEMENT
        // takes as Param1.
        CheatParameters parameters = new CheatParameters { Param1 = GameID.ComputeGuidHash(ref entitlementId) };
        StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.GRANT_ENTITLEMENT, string.Empty, parameters, _ar =>
        {
            m_entitlementNames = null;
            UnlockEntitlementsRecursive();
        });
    }

    private void DrawAchievements()
    {
        GUILayout.Space(10);
        GUILayout.BeginVertical("Box");
        {
            GUILayout.Label("Achievements");
            GUILayout.Space(10);

            GUILayout.BeginHorizontal("Box");
            {
                GUILayout.Label("Selected Achievement (" + AchievementNames[m_selectedAchievementIndex] + ")", GUILayout.Width(300f)); 
                m_achievementId = StateManager.Instance.TemplateManager.AchievementMapping.achievements[m_selectedAchievementIndex].id;

                GUILayout.Label("rank idx");
                string newIdx = GUILayout.TextField(m_achievementRank.ToString());
                // An empty field sets the rank back to 1. Text that does not parse leaves the
                // previous rank in place, and the field redraws that rank on the next pass.
                if (newIdx.Length == 0)
                {
                    m_achievementRank = 1;
                }
                else
                {
                    int idx;
                    if (int.TryParse(newIdx, out idx))
                    {
                        m_achievementRank = idx;
                    }
                }
            }
            GUILayout.EndHorizontal();


            GUILayout.BeginHorizontal();
            {
                DrawAchievementSelector();
            }
            GUILayout.EndHorizontal();


            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Reach achievement"))
                {
                    CheatParameters parameters = new CheatParameters
                    {
                        Param1 = m_achievementRank,
                        Param3 = m_achievementId
                    };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.REACH_ACHIEVEMENT, string.Empty, parameters);
                }

                if (GUILayout.Button("Unreach achievement"))
                {
                    CheatParameters parameters = new CheatParameters
                    {
                        Param1 = m_achievementRank,
                        Param3 = m_achievementId
                    };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.UNREACH_ACHIEVEMENT, string.Empty, parameters);
                }

                if (GUILayout.Button("Reset achievement"))
                {
                    CheatParameters parameters = new CheatParameters
                    {
                        Param3 = m_achievementId
                    };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.RESET_ACHIEVEMENT, string.Empty, parameters);
                }

                if (GUILayout.Button("Set counters for achievement"))
                {
                    CheatParameters parameters = new CheatParameters
                    {
                        Param1 = m_achievementRank,
                        Param3 = m_achievementId
                    };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.SET_COUNTERS_FOR_ACHIEVEMENT, string.Empty, parameters);
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Unclaim achievement"))
                {
                    CheatParameters parameters = new CheatParameters
                    {
                        Param1 = m_achievementRank,
                        Param3 = m_achievementId
                    };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.UNCLAIM_ACHIEVEMENT, string.Empty, parameters);
                }

                if (GUILayout.Button("Unread achievement"))
                {
                    CheatParameters parameters = new CheatParameters
                    {
                        Param1 = m_achievementRank,
                        Param3 = m_achievementId
                    };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.UNREAD_ACHIEVEMENT, string.Empty, parameters);
                }

                if (GUILayout.Button("Reach all"))
                {
                    // REACH_OR_UNREACH_ALL_ACHIEVEMENTS takes Param1 = 0 for reach all and Param1
                    // = 1 for unreach all.
                    CheatParameters parameters = new CheatParameters
                    {
                        Param1 = 0
                    };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.REACH_OR_UNREACH_ALL_ACHIEVEMENTS, string.Empty, parameters);
                }
                if (GUILayout.Button("Unreach all"))
                {
                    CheatParameters parameters = new CheatParameters
                    {
                        Param1 = 1
                    };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.REACH_OR_UNREACH_ALL_ACHIEVEMENTS, string.Empty, parameters);
                    // Unreach all also resets the client-based achievements locally.
                    ClientAchievementsManager.ResetAllAchievements();
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Reset Client-Based Achievements"))
                {
                    ClientAchievementsManager.ResetAllAchievements();
                }

                if (GUILayout.Button("Show Client-Based Achievements"))
                {
                    ClientAchievementsManager.ShowAchievements();
                }
            }
            GUILayout.EndHorizontal();

        }
        GUILayout.EndVertical();
    }

    private void DrawMissionQuest()
    {
        GUILayout.Space(10);
        GUILayout.BeginVertical("Box");
        {
            GUILayout.Label("Mission Quest");
            GUILayout.Space(10);

            bool isValid = false;

            long currentTimeStamp = 0;
            // Shows the expiry time stamp of the rank 1 quest, or 0 when there is no profile or no
            // such quest.
            UserProfile profile = StateManager.Instance.ProfileManager.Profile;
            if (profile != null)
            {
                ProgressionQuests.RankQuests questRank = profile.GetQuestByRank((int)EQuestRank.Rank_1);
                if (questRank != null)
                    currentTimeStamp = (long)questRank.expiresAtTimeStamp;
            }

            int param = 0;
            GUILayout.BeginHorizontal("Box");
            GUILayout.Label("Current TimeStamp: " + currentTimeStamp.ToString());
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal("Box");
            GUILayout.Label("Rank (\"Set Progress\") or Millisec (\"Move timestamps\")", GUILayout.Width(300f)); 
            m_missionQuestParam1 = GUILayout.TextField(m_missionQuestParam1, GUILayout.Width(100f));
            // Both buttons are disabled unless the text parses as Int32. The same number is a rank
            // for Set Progress and milliseconds for Move Timestamps.
            isValid = Int32.TryParse(m_missionQuestParam1, out param);
            GUILayout.EndHorizontal();

            bool prevEnabledState = GUI.enabled;
            GUI.enabled = isValid;

            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Set Progress"))
                {
                    CheatParameters parameters = new CheatParameters { Param1 = param };
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.PROGRESSION_QUESTS_PERFORM, string.Empty, parameters);
                }
                if (GUILayout.Button("Move Timestamps"))
                {
                    CheatParameters parameters = new CheatParameters { Param1 = param };   // millisec
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.PROGRESSION_QUESTS_EXPIRE, string.Empty, parameters);
                }
            }
            GUILayout.EndHorizontal();

            GUI.enabled = prevEnabledState;
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the push notifications.
    /// </summary>
    private void DrawPushNotifications()
    {
        // Sends a server test push with an optional message and title, and schedules local
        // notifications. The local section edits the same title and message fields, so typing in
        // either box changes both.
        GUILayout.BeginVertical("Box");
        {
            GUILayout.BeginHorizontal("Box");
            GUILayout.Label("message (optional)");
            m_pushNotificationMessage = GUILayout.TextField(m_pushNotificationMessage);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal("Box");
            GUILayout.Label("title (optional, not working on all devices)");
            m_pushNotificationTitle = GUILayout.TextField(m_pushNotificationTitle);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Send test push notification"))
                {
                    // create some properties
                    StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.SEND_TEST_PUSH_NOTIFICATION, string.Empty,
                        new CheatParameters {Param3 = m_pushNotificationMessage, Param4 = m_pushNotificationTitle});
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginVertical("Box");
                GUILayout.Space(20);
                GUILayout.Label("LOCAL PUSH NOTIFICATIONS");
                GUILayout.Space(10);
                GUILayout.BeginHorizontal("Box");
                GUILayout.Label("title:");
                m_pushNotificationTitle = GUILayout.TextField(m_pushNotificationTitle);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal("Box");
                GUILayout.Label("Message:");
                m_pushNotificationMessage = GUILayout.TextField(m_pushNotificationMessage);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal("Box");
                GUILayout.Label("Duration in seconds:");
                long duration;
                // Duration text that does not parse is ignored, and the last valid duration is
                // kept.
                if (Int64.TryParse(GUILayout.TextField(m_pushNotificationDuration.ToString()), out duration))
                    m_pushNotificationDuration = duration;
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal("Box");
                GUILayout.Label("Alert key:");
                m_pushNotificationKey = GUILayout.TextField(m_pushNotificationKey);
                GUILayout.EndHorizontal();

                //Select Group name
                int index = Array.IndexOf(Enum.GetValues(typeof(EPushNotificationGroup)), m_selectedPushNotificationGroup);
                if (index == -1)
                {
                    m_selectedPushNotificationGroup = EPushNotificationGroup.NEW_CONTRACT_NORMAL;
                }
                GUILayout.BeginVertical("Box");
                GUILayout.Label("Select push notification group(no effect on iOS):");
                index = GUILayout.SelectionGrid(
                    index,
                    Enum.GetNames(typeof(EPushNotificationGroup)), 1, "toggle");
                GUILayout.EndVertical();
                ++index;    // skip EPushNotificationGroup.Invalid
                // The grid position is incremented and then used as the numeric group value. It is
                // accepted only when GUI.changed is set and Enum.IsDefined holds for it.
                if (GUI.changed && index != -1 && Enum.IsDefined(typeof(EPushNotificationGroup), index))
                {
                    m_selectedPushNotificationGroup = (EPushNotificationGroup)index;
                }

                if (GUILayout.Button("Schedule local push notification"))
                {
                    // Empty inputs fall back to defaults: 60 seconds for a duration of zero or
                    // less, "Title", "Message", and the group name as the alert key.
                    PushNotificationsProvider.ScheduleLocalNotificationWithInterval(
                                    m_pushNotificationDuration <= 0 ? 60 : m_pushNotificationDuration, 
                                    string.IsNullOrEmpty(m_pushNotificationTitle) ? "Title" : m_pushNotificationTitle,
                                    string.IsNullOrEmpty(m_pushNotificationMessage) ? "Message" : m_pushNotificationMessage,
                                    string.IsNullOrEmpty(m_pushNotificationKey) ? m_selectedPushNotificationGroup.ToString() : m_pushNotificationKey,
                                    m_selectedPushNotificationGroup);
                }
            GUILayout.EndVertical();
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws specific functions to NativeTools
    /// </summary>
    private void DrawNativeTools()
    {
        // Shows the bundle id, device id and advertising id from NativeTools. Each copy button
        // puts its id on the clipboard and shows a native alert.
        GUILayout.BeginVertical("Box");
        {
            string bundleName = NativeTools.BundleIdentifier;
            GUILayout.Label("Bundle ID: " + bundleName);
        }
        GUILayout.Space(10);

        {
            string deviceId = NativeTools.DeviceUniqueId;
            GUILayout.Label("Device unique ID: " + deviceId);

            if (GUILayout.Button("Copy device ID to clipboard", GUILayout.MaxWidth(300)))
            {
                NativeTools.CopyToClipboard(deviceId);
                NativeTools.ShowAlertView("Copy To Clipboard", "Device unique ID was copied!");
            }
        }
        GUILayout.Space(10);

        {
            string adId = NativeTools.AdvertisingID;
            GUILayout.Label("Advertising ID: " + adId);

            if (GUILayout.Button("Copy advertising ID to clipboard", GUILayout.MaxWidth(300)))
            {
                NativeTools.CopyToClipboard(adId);
                NativeTools.ShowAlertView("Copy To Clipboard", "Advertising ID was copied!");
            }
        }
        GUILayout.EndVertical();
    }

    private void DrawAdColony()
    {
        GUILayout.BeginVertical("Box");
        {
            GUILayout.Label("ADCOLONY");
            GUILayout.Label("IsAvailable: " + AdColonyManager.IsAvailable);

            GUILayout.Space(30);

            GUILayout.BeginVertical("Box");
            {
                GUILayout.Label("OverrideAdColonyAvailability: " + AdColonyManager.OverrideAdColonyAvailability);
                // Turning the override off also turns EnableAdColonyOverride off, and the enable
                // button is drawn only while the override is on, so in this panel the enable flag
                // is only set while the override is active.
                if(GUILayout.Button(AdColonyManager.OverrideAdColonyAvailability ? "Remove Override AdColony Availability" : "Override AdColony Availability"))
                {
                    AdColonyManager.OverrideAdColonyAvailability = !AdColonyManager.OverrideAdColonyAvailability;

                    // disable advertisements after disabling the override
                    if (!AdColonyManager.OverrideAdColonyAvailability)
                    {
                        AdColonyManager.EnableAdColonyOverride = false;
                    }
                }

                GUILayout.Label("EnableAdColonyOverride: " + AdColonyManager.EnableAdColonyOverride);
                if (AdColonyManager.OverrideAdColonyAvailability)
                {
                    if (GUILayout.Button(AdColonyManager.EnableAdColonyOverride ? "Disable AdColony" : "Enable AdColony"))
                    {
                        AdColonyManager.EnableAdColonyOverride = !AdColonyManager.EnableAdColonyOverride;
                    }
                }
            }
            GUILayout.EndVertical();

            GUILayout.Space(30);

            GUILayout.Label("IsVideoAvailable: " + AdColonyManager.IsVideoAvailable);
            // Video buttons appear only while IsVideoAvailable is true. The two booleans choose
            // plain playback or the variant with popups before and after, for the MysteryBox and
            // Revive reward types.
            if (AdColonyManager.IsVideoAvailable)
            {
                GUILayout.Space(30);

                if (GUILayout.Button("[SHOP] Show AdColony Video"))
                {
                    AdColonyManager.Instance.ShowAdColonyVideo(AdColonyManager.ERewardType.MysteryBox, false, false);
                }
                if (GUILayout.Button("[SHOP] Show Video - showPopupBeforeAndAfter"))
                {
                    AdColonyManager.Instance.ShowAdColonyVideo(AdColonyManager.ERewardType.MysteryBox, true, true);
                }

                GUILayout.Space(30);

                if (GUILayout.Button("[REVIVE] Show AdColony Video"))
                {
                    AdColonyManager.Instance.ShowAdColonyVideo(AdColonyManager.ERewardType.Revive, false, false);
                }
                if (GUILayout.Button("[REVIVE] Show Video - showPopupBeforeAndAfter"))
                {
                    AdColonyManager.Instance.ShowAdColonyVideo(AdColonyManager.ERewardType.Revive, true, true);
                }
            }
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Zeroes every pending value that OnApply sends, empties the event increments and drops the
    /// entitlement label cache. Selections, text fields and the picked assassin id are kept.
    /// </summary>
    private void Reset()
    {
        m_level = 0;
        m_exp = 0;
        m_skillpoints = 0;
        m_energy = 0;
        m_resource = 0;
        m_counter = 0;
        m_eventScore = 0;
        m_eventCounter.Clear();
        m_entitlementNames = null;
    }

    /// <summary>
    /// True only when Main exists, the network is enabled and ProfileManager is set. OnApply and
    /// DrawActiveCategory check it before touching profile data.
    /// </summary>
    private bool IsDataStoreInitialized
    {
        get
        {
            return Main.Instance != null && Main.Instance.IsNetworkEnabled && StateManager.Instance.ProfileManager != null;
        }
    }

    #endregion
}
