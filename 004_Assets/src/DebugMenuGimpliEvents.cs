/*
 * Provides a debug-menu page for building fake timed events, listing them and deleting them, plus
 * a list of call-to-action popups. OnOpen sets a start and end time from server time. OnMenu then
 * redraws the page on every GUI pass: time controls, dropdowns whose state lives in field trios,
 * action buttons, and a table of created events for the selected type. Each create action builds
 * AcierProtocol.Event records with string properties and times in epoch milliseconds. It appends
 * them to TemplateManager.Events.events and calls EventManager.OnUpdateEvents so the event
 * managers rebuild. Some dropdown getters build index arrays that the create code reads later, so
 * the inputs must be drawn before the buttons.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ThemeManager;
using EventManager = Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using SharedBaseLib.Core;
using SolraDor.Debug.UI;
using UnityEngine;

public partial class DebugMenuGimpliEvents : DebugMenuItem {
    #region CONSTANT
    /// <summary>
    /// Length of the default event window in hours. OnOpen puts the end date this many hours after
    /// the start, so with 1 a page opened at server time T proposes a window from T to T plus one
    /// hour.
    /// </summary>
    private const int c_endTimeOffsetHours = 1;
    #endregion

    /// <summary>
    /// Unix epoch in UTC. Every created event stores its start and end as the difference from this
    /// reference in whole milliseconds, so a time 90 seconds past it becomes 90000. DateTime
    /// subtraction compares ticks and ignores Kind, so Unspecified values from OnOpen are measured
    /// as if they were UTC.
    /// </summary>
    readonly DateTime m_unixTimeReference = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// Labels for the step-unit grid. The position of each name is the case number IncreaseCount
    /// switches on, so the order must stay Second, Minute, Hour, Day, Month, Year.
    /// </summary>
    readonly string[] m_dateNames = new[] { "Second", "Minute", "Hour", "Day", "Month", "Year"};

    GUIStyle m_lableStyle;
    /// <summary>
    /// Index into m_dateNames chosen in the header grid. The default 1 selects minutes, and
    /// IncreaseCount reads this to pick its unit.
    /// </summary>
    int m_selectedIncreasIndex = 1; // Minute

    DateTime m_startTime;
    DateTime m_endTime;
    bool m_isVisible;
    /// <summary>
    /// Position value written as text into item visibility events. The Position buttons change it
    /// in steps of one, and nothing bounds it, so it can go below zero; the 0 button resets it.
    /// </summary>
    int m_positionOverride;
    /// <summary>
    /// Multiplier written as text into percentage and payout events using s_discountFactorFormat.
    /// It starts at 0.5 and moves in steps of 0.1.
    /// </summary>
    float m_discountFactor = 0.5f;

    /// <summary>
    /// Bundle names for the bundle dropdown, with "&lt;None&gt;" at index 0, so bundle i of the
    /// shop table sits at index i + 1. InitProductList fills it on first use.
    /// </summary>
    string[] m_shopProductsName;
    /// <summary>
    /// Maps a bundle id to its name for the advertisement table. It also holds an entry for the
    /// empty id, which maps to "&lt;None&gt;".
    /// </summary>
    Dictionary<string, string> m_shopProductsIDToName;

    string[] m_shopbannerTemplateNames;
    /// <summary>
    /// Runs in step with m_shopbannerTemplateNames: entry k is the index in
    /// EventTemplates.templates of the k-th banner name. It is filled only when
    /// ShopbannerTemplateNames is first read. The banner dropdown does that before the Create
    /// button is drawn in the same pass.
    /// </summary>
    int[] m_shopbannerEventTemplateIndex;

    /// <summary>
    /// Scroll offset, selected index and open flag of the event-type dropdown. Each dropdown below
    /// keeps the same three fields and passes them to DrawDropDown by ref, so its state lasts
    /// across GUI passes.
    /// </summary>
    Vector2 m_eventTypeScrollPosition;
    int m_selectedEventTypeIndex;
    bool m_showEventTypeSelectionBox;

    Vector2 m_flavorThemeScrollPosition;
    int m_selectedFlavorThemeIndex;
    bool m_showFlavorThemeSelectionBox;

    Vector2 m_shopCategoryScrollPosition;
    int m_selectedShopCategoryIndex;
    bool m_showShopCategorySelectionBox;

    Vector2 m_shopBundleScrollPosition;
    int m_selectedShopBundleIndex;
    bool m_showShopBundleSelectionBox;

    Vector2 m_advertisementTemplateScrollPosition;
    int m_selectedAdvertisementTemplateIndex;
    bool m_showAdvertisementTemplateSelectionBox;

    string[] m_eventThemesNames;
    /// <summary>
    /// Once the EventThemesNames getter has run, entry k holds the original index in
    /// clientThemeAssetMapping of the k-th name in sorted order.
    /// </summary>
    int[] m_sortedEventThemesIndex;

    Vector2 m_eventThemeScrollPosition;
    int m_selectedEventThemeIndex;
    bool m_showEventThemeSelectionBox;

    string[] m_eventHeaderNames;
    /// <summary>
    /// Built by EventHeaderNames: maps a sorted header position back to its index in
    /// displayMessageMapping.
    /// </summary>
    int[] m_sortedEventHeaderIndex;

    Vector2 m_eventHeaderScrollPosition;
    int m_selectedEventHeaderIndex;
    bool m_showEventHeaderSelectionBox;

    string[] m_eventSubHeaderNames;
    /// <summary>
    /// Built by EventSubHeaderNames: maps a sorted sub-header position back to its index in
    /// displaySubMessageMapping.
    /// </summary>
    int[] m_sortedEventSubHeaderIndex;

    Vector2 m_eventSubHeaderScrollPosition;
    int m_selectedEventSubHeaderIndex;
    bool m_showEventSubHeaderSelectionBox;

    /// <summary>
    /// One scroll offset shared by every created-events table, so switching the event type keeps
    /// the scroll position of the previous table.
    /// </summary>
    Vector2 m_shopBundleVisibilityPosition;
    
    bool m_showCallToActionDebug;
    /// <summary>
    /// Cache of sorted call-to-action definitions. It is fetched while the debug toggle is on and
    /// set back to null while it is off, so turning the toggle on again fetches a fresh list.
    /// </summary>
    List<KeyValuePair<Database.GameID, Database.DBEntry>> m_callToActionDefinitions = null;

    #region Public Properties
    /// <summary>
    /// Name given to every event this page creates. Remove Fake Events deletes exactly the events
    /// whose name equals this string.
    /// </summary>
    static string s_fakeEventName = "Fake Event";
    /// <summary>
    /// Format for multipliers: at least one digit before the point and exactly two after, so 0.5 is
    /// written "0.50" and 1.25 stays "1.25". The decimal separator follows the current culture.
    /// </summary>
    static string s_discountFactorFormat = "#0.00";
    public override string GetName() {
        return "Fake Events";
    }

    #endregion
    #region Private Properties
    /// <summary>
    /// Calls InitProductList first so the array exists on the first read. Later reads return the
    /// same cached array.
    /// </summary>
    string[] ShopProductsName {
        get {
            InitProductList();
            return m_shopProductsName;
        }
    }

    /// <summary>
    /// Shares the lazy setup of ShopProductsName; one InitProductList call builds both collections
    /// together.
    /// </summary>
    Dictionary<string, string> ShopProductsIDToName {
        get {
            InitProductList();
            return m_shopProductsIDToName;
        }
    }

    void InitProductList() {
        // The name array doubles as the built flag. Once built, neither collection is refreshed if
        // the shop table changes later.
        if (m_shopProductsName == null) {
            ShopTable shopTable = StateManager.Instance.TemplateManager.ShopTable;

            // One extra slot holds "<None>", so a shop table with three bundles gives four names.
            m_shopProductsName = new string[shopTable.bundles.Length + 1];
            m_shopProductsIDToName = new Dictionary<string, string>(shopTable.bundles.Length);

            // Slot 0 stands for no bundle. The empty id maps to the same label, so an empty
            // product id shows as "<None>" in the advertisement table.
            m_shopProductsName[0] = "<None>";
            m_shopProductsIDToName[string.Empty] = m_shopProductsName[0];

            for (int i = 0; i < shopTable.bundles.Length; ++i) {
                m_shopProductsName[i + 1] = shopTable.bundles[i].name;
                // Uses indexer assignment rather than Add, so a repeated bundle id overwrites the
                // earlier name instead of throwing; the last bundle with that id wins.
                m_shopProductsIDToName[shopTable.bundles[i].id] = shopTable.bundles[i].name;
            }
        }
    }

    string[] ShopbannerTemplateNames {
        get {
            // Scans all event templates once and keeps only Event_Shop_Ad_Banner ones. It records
            // each name and its template index in the same iteration, so the k-th name and the
            // k-th index belong to the same template.
            if (m_shopbannerTemplateNames == null) {
                EventTemplates eventTables = StateManager.Instance.TemplateManager.EventTemplates;

                var names = new List<string>();
                var templateIndex = new List<int>();
                for (int i = 0; i < eventTables.templates.Length; ++i) {
                    if (eventTables.templates[i].type == EEventType.Event_Shop_Ad_Banner) {
                        names.Add(eventTables.templates[i].name);
                        templateIndex.Add(i);
                    }
                }
                m_shopbannerTemplateNames = names.ToArray();
                m_shopbannerEventTemplateIndex = templateIndex.ToArray();
            }
            return m_shopbannerTemplateNames;
        }
    }

    string[] EventThemesNames {
        get {
            if (m_eventThemesNames == null) {
                // Copies theme labels in table order, with an identity index array, before any
                // sorting takes place.
                EventsUserFriendlyMapping.ClientThemeAssetMappingEntry[] themes = StateManager.Instance.TemplateManager.EventsUserFriendlyMapping.clientThemeAssetMapping;
                m_eventThemesNames = new string[themes.Length];
                m_sortedEventThemesIndex = new int[themes.Length];
                for (int i = 0; i < themes.Length; ++i) {
                    m_eventThemesNames[i] = themes[i].themeLabel;
                    m_sortedEventThemesIndex[i] = i;
                }

                // The index array is sorted first, while m_eventThemesNames is still in table
                // order, because the comparer looks up names by original index. Example: labels b,
                // A, c give indices 1, 0, 2. The names are then sorted to A, b, c, so dropdown
                // position 0 maps back to entry 1.
                Array.Sort(m_sortedEventThemesIndex, (int _indexA, int _indexB) => {
                    return string.Compare(m_eventThemesNames[_indexA], m_eventThemesNames[_indexB], StringComparison.OrdinalIgnoreCase);
                });
                // Sorting the labels with the same case-insensitive ordinal comparison puts the
                // dropdown text in the order the index array already holds.
                Array.Sort(m_eventThemesNames, (string _nameA, string _nameB) => {
                    return string.Compare(_nameA, _nameB, StringComparison.OrdinalIgnoreCase);
                });
                
            }

            return m_eventThemesNames;
        }
    }

    string[] EventHeaderNames {
        get {
            if (m_eventHeaderNames == null) {
                EventsUserFriendlyMapping.DisplayMessageMappingEntry[] headers = StateManager.Instance.TemplateManager.EventsUserFriendlyMapping.displayMessageMapping;
                m_eventHeaderNames = new string[headers.Length];
                m_sortedEventHeaderIndex = new int[headers.Length];
                for (int i = 0; i < headers.Length; ++i) {
                    m_eventHeaderNames[i] = headers[i].messageLabel;
                    m_sortedEventHeaderIndex[i] = i;
                }
                // Uses the same two-step sort as EventThemesNames: indices against the unsorted
                // labels first, then the labels themselves.
                // CreateFakeEventProgressionChallengeProperties uses this mapping to find the
                // header locaKey.
                Array.Sort(m_sortedEventHeaderIndex, (int _indexA, int _indexB) => {
                    return string.Compare(m_eventHeaderNames[_indexA], m_eventHeaderNames[_indexB], StringComparison.OrdinalIgnoreCase);
                });
                Array.Sort(m_eventHeaderNames, (string _nameA, string _nameB) => {
                    return string.Compare(_nameA, _nameB, StringComparison.OrdinalIgnoreCase);
                });
                
            }

            return m_eventHeaderNames;
        }
    }

    string[] EventSubHeaderNames {
        get {
            if (m_eventSubHeaderNames == null) {
                EventsUserFriendlyMapping.DisplayMessageMappingEntry[] subHeaders = StateManager.Instance.TemplateManager.EventsUserFriendlyMapping.displaySubMessageMapping;
                m_eventSubHeaderNames = new string[subHeaders.Length];
                m_sortedEventSubHeaderIndex = new int[subHeaders.Length];
                for (int i = 0; i < subHeaders.Length; ++i) {
                    m_eventSubHeaderNames[i] = subHeaders[i].messageLabel;
                    m_sortedEventSubHeaderIndex[i] = i;
                }
                // Same ordering rule for sub headers: the index array must be sorted before the
                // labels, or the comparer would read labels that have already been moved.
                Array.Sort(m_sortedEventSubHeaderIndex, (int _indexA, int _indexB) => {
                    return string.Compare(m_eventSubHeaderNames[_indexA], m_eventSubHeaderNames[_indexB], StringComparison.OrdinalIgnoreCase);
                });
                Array.Sort(m_eventSubHeaderNames, (string _nameA, string _nameB) => {
                    return string.Compare(_nameA, _nameB, StringComparison.OrdinalIgnoreCase);
                });
            }
            return m_eventSubHeaderNames;
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Moves _currentTime one unit forward or back, in the unit set by m_selectedIncreasIndex (0
    /// for seconds through 5 for years, matching m_dateNames). Any other index leaves the time
    /// unchanged. AddMonths and AddYears clamp to the last valid day, so one month after the 31st
    /// of a 30-day month's predecessor lands on the 30th.
    /// </summary>
    private void IncreaseCount(ref DateTime _currentTime, bool _add) {
        int count = _add ? 1 : -1;
        switch (m_selectedIncreasIndex) {
            case 0:
                _currentTime = _currentTime.AddSeconds(count);
                break;
            case 1:
                _currentTime = _currentTime.AddMinutes(count);
                break;
            case 2:
                _currentTime = _currentTime.AddHours(count);
                break;
            case 3:
                _currentTime = _currentTime.AddDays(count);
                break;
            case 4:
                _currentTime = _currentTime.AddMonths(count);
                break;
            case 5:
                _currentTime = _currentTime.AddYears(count);
                break;
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Resets the event window from server time each time the page opens: the start is the current
    /// server UTC time and the end is c_endTimeOffsetHours later. new DateTime(ticks) keeps the
    /// clock reading but has Kind Unspecified.
    /// </summary>
    public override void OnOpen() {
        var now = StateManager.Instance.ServerTimeManager.UtcNow;
        m_startTime = new DateTime(now.Ticks);
        m_endTime = new DateTime(now.Ticks).AddHours(c_endTimeOffsetHours);
    }
    public override void OnApply() {

    }

    /// <summary>
    /// Draws the page on every GUI pass, top to bottom: unit grid, server and event times,
    /// event-type dropdown, type-specific inputs, action buttons, then the table of created events.
    /// Inputs come before buttons. So the lazy name lists and index arrays CreateFakeEvent reads
    /// are already built when a button is pressed in the same pass.
    /// </summary>
    public override void OnMenu() {
        // Fetched on each pass from the current skin, so every label uses the Label style of that
        // skin.
        m_lableStyle = UnityEngine.GUI.skin.GetStyle("Label");
        UnityEngine.GUILayout.BeginVertical();

        DrawHeaderIncreaseButtons();
        DrawEventTimers();
        GUILayout.BeginVertical("Box");
        // Enum.GetNames lists names in order of underlying value. The selected position is later
        // cast straight to EEventType, so position is treated as the enum value.
        DrawDropDown("Event", ref m_eventTypeScrollPosition, ref m_selectedEventTypeIndex, ref m_showEventTypeSelectionBox, Enum.GetNames(typeof(EEventType)));
        GUILayout.EndVertical();
        DrawEventData();
        GUILayout.Space(10);
        DrawOptions();
        GUILayout.Space(10);
        DrawEventInfoTable();
        UnityEngine.GUILayout.EndVertical();

        UnityEngine.GUILayout.Space(10);
        
        GUILayout.BeginVertical("Box");
        // Optional list of call-to-action definitions. Each button closes the debug menu and then
        // shows that definition in its popup.
        m_showCallToActionDebug = GUILayout.Toggle(m_showCallToActionDebug, "Debug CallToAction");
        if (m_showCallToActionDebug) {
            // Saved so the per-button disabling in the loop can be undone after it, leaving
            // GUI.enabled as it was for the rest of the page.
            bool guiEnabled = GUI.enabled;
            if (m_callToActionDefinitions == null) {
                m_callToActionDefinitions = Assets.Scripts.UI.Screens.Popup.CallToActionPopup.CallToActionPopup.GetSortedDefinitions();
            }
            for (int i = 0; i < m_callToActionDefinitions.Count; ++i) {
                // The cached value is a Database.DBEntry and is cast through object to
                // CTADefinitionBase. The button text is the name followed by a space and the
                // priority.
                var definition = (Assets.Scripts.Database.CTADefinitionBase)(object)m_callToActionDefinitions[i].Value;
                string text = definition.Name;
                text += " " + definition.Priority;
                // Definitions of type CTADefinitionCommonCondition get a disabled button. The
                // others are enabled only if the GUI was enabled on entry.
                GUI.enabled = guiEnabled && !(definition is Assets.Scripts.Database.CTADefinitionCommonCondition);
                if (GUILayout.Button(text, GUILayout.Width(400))) {
                    m_debugMenu.CloseDebugMenu();
                    Assets.Scripts.UI.Screens.Popup.CallToActionPopup.CallToActionPopup.Show(definition);
                }
            }
            GUI.enabled = guiEnabled;
        }
        else {
            // Dropping the cache while the section is hidden means the definitions are fetched
            // again the next time the toggle is turned on.
            m_callToActionDefinitions = null;
        }
        GUILayout.EndVertical();
        
        UnityEngine.GUILayout.FlexibleSpace();
    }

    private void DrawHeaderIncreaseButtons() {
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("Settings");
        // A row of six unit buttons placed at a fixed rectangle rather than by layout. The
        // returned index becomes the unit IncreaseCount uses.
        m_selectedIncreasIndex = GUI.SelectionGrid(new Rect(80, 5, 400, 25), m_selectedIncreasIndex, m_dateNames, 6);
        GUILayout.Space(60);

        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// A date field with buttons that move it by a day or an hour.
    /// </summary>
    private void DrawIncDecTimeField(string _label, ref DateTime _value) {
        GUILayout.BeginHorizontal();
        GUILayout.Label(_label, m_lableStyle, GUILayout.Width(150));
        // Presses on the -1d and -1h buttons change the value before the label is drawn, so they
        // show in the same pass; presses on +1h and +1d show from the next pass.
        if (GUILayout.Button("-1d", GUILayout.Width(60))) _value = _value.AddDays(-1);
        if (GUILayout.Button("-1h", GUILayout.Width(60))) _value = _value.AddHours(-1);
        GUILayout.Label(_value.ToString(), m_lableStyle, GUILayout.Width(150));
        if (GUILayout.Button("+1h", GUILayout.Width(60))) _value = _value.AddHours(1);
        if (GUILayout.Button("+1d", GUILayout.Width(60))) _value = _value.AddDays(1);
        GUILayout.EndHorizontal();
    }

    private void DrawEventTimers() {
        GUILayout.BeginVertical("Box");
        GUILayout.BeginHorizontal();
        // Server time is read again on every pass, so the label follows the server clock while the
        // page is open.
        var serverTime = StateManager.Instance.ServerTimeManager.UtcNow;
        GUILayout.Label("Server Time", m_lableStyle, GUILayout.Width(150));
        GUILayout.Space(100);
        GUILayout.Label(serverTime.ToString(), m_lableStyle, GUILayout.Width(150));
        GUILayout.Space(10);
        GUILayout.EndHorizontal();
        // Each field edits its own DateTime by ref, so the buttons write straight into m_startTime
        // and m_endTime, which every create method reads.
        DrawIncDecTimeField("Start Date", ref m_startTime);
        DrawIncDecTimeField("End Date", ref m_endTime);
        GUILayout.EndVertical();
    }
    private void DrawOptions() {
        GUILayout.BeginVertical("Box");
        GUILayout.Space(30);
        GUILayout.BeginHorizontal();

        var events = StateManager.Instance.TemplateManager.Events;
        var evenManager = StateManager.Instance.EventManager;
        // Replaces the whole event array with an empty one, removing created events and all others
        // alike, then asks EventManager to rebuild from it.
        if (GUILayout.Button("Remove all Events", GUILayout.Width(150))) {
            events.events = new AcierProtocol.Event[0];
            evenManager.OnUpdateEvents();
        }

        GUILayout.Space(30);
        if (GUILayout.Button("Remove Fake Events", GUILayout.Width(150))) {
            // The index advances only when nothing was removed, because after RemoveAt the next
            // event moves into slot i. With names Fake, Fake, X, the loop stays at 0 twice,
            // removes both, then reaches X and stops.
            for (int i = 0; i < events.events.Length;) {
                if (events.events[i].name == s_fakeEventName) {
                    events.events = events.events.RemoveAt(i);
                    continue;
                }
                ++i;
            }
            // Called once after all removals, so the managers rebuild a single time however many
            // events were dropped.
            evenManager.OnUpdateEvents();
        }
        GUILayout.Space(30);
        if (GUILayout.Button("Create Fake Events", GUILayout.Width(150))) {
            CreateFakeEvent();
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Create All banners", GUILayout.Width(150))) {
            CreateAllBanners();
        }

        GUILayout.Space(30);
        if (GUILayout.Button("Discount All Categories", GUILayout.Width(150))) {
            DiscountAllCategories();
        }
        
        GUILayout.Space(30);
        if (GUILayout.Button("Show All Items", GUILayout.Width(150))) {
            ShowAllItems();
        }

        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    private void DrawEventData() {
        GUILayout.BeginVertical();
        // Shows only the input controls the selected type's event needs. Types without a case get
        // no inputs, and CreateFakeEvent then builds an event with no properties.
        switch ((EEventType)m_selectedEventTypeIndex) {
            case EEventType.Event_Shop_Item_Visibility: DrawShopBundleVisibility(); break;
            case EEventType.Event_Shop_Category_Visibility: DrawShopCategoryVisibility(); break;
            case EEventType.Event_Shop_Item_Percentage: DrawShopBundlePercentage(); break;
            case EEventType.Event_Shop_Category_Percentage: DrawShopCategoryPercentage(); break;
            case EEventType.Event_Shop_Ad_Banner: DrawShopAdvertisements(); break;
            case EEventType.Event_Shop_Hard_Currency_Payout_Increase: DrawHappyHourPercentage(); break;
            case EEventType.Event_Shop_Category_Payout_Increase: DrawHappyHourCategoryPercentage(); break;
            case EEventType.Event_Progression_Challenges: DrawEventProgressionChallenges(); break;
            case EEventType.Event_Flavor: DrawFlavorTheme(); break;
        }
        GUILayout.EndVertical();
    }

    //Custom property
    private void DrawShopBundleVisibility() {
        GUILayout.BeginVertical("Box");
        DrawVisibilityProperty();
        DrawPositionProperty();
        DrawShopBundleProperty();
        GUILayout.EndVertical();
    }

    private void DrawShopBundlePercentage() {
        GUILayout.BeginVertical("Box");
        DrawPercentageProperty();
        DrawShopBundleProperty();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Category payout-increase events take the same inputs as category percentage events: a
    /// multiplier and a shop category.
    /// </summary>
    private void DrawHappyHourCategoryPercentage() {
        GUILayout.BeginVertical("Box");
        DrawPercentageProperty();
        DrawShopCategoriesProperty();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Hard-currency payout events share the bundle-percentage inputs: a multiplier and a bundle
    /// from the product list.
    /// </summary>
    private void DrawHappyHourPercentage() {
        GUILayout.BeginVertical("Box");
        DrawPercentageProperty();
        DrawShopBundleProperty();
        GUILayout.EndVertical();
    }

    private void DrawShopCategoryVisibility() {
        GUILayout.BeginVertical("Box");
        DrawVisibilityProperty();
        DrawShopCategoriesProperty();
        GUILayout.EndVertical();
    }

    private void DrawShopCategoryPercentage() {
        GUILayout.BeginVertical("Box");
        DrawPercentageProperty();
        DrawShopCategoriesProperty();
        GUILayout.EndVertical();
    }

    private void DrawShopAdvertisements() {
        GUILayout.BeginVertical("Box");
        DrawAdvertisementTemplateProperty();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Three dropdowns for theme, header and sub header. Drawing them builds the sorted name lists
    /// and index arrays that CreateFakeEventProgressionChallengeProperties reads.
    /// </summary>
    private void DrawEventProgressionChallenges() {
        GUILayout.BeginVertical("Box");
        GUILayout.Space(10);
        DrawEventProgressionThemes();
        GUILayout.Space(10);
        DrawEventProgressionHeader();
        GUILayout.Space(10);
        DrawEventProgressionSubHeader();
        GUILayout.EndVertical();
    }

    private void DrawFlavorTheme() {
        GUILayout.BeginVertical("Box");
        DrawFlavorThemeProperty();
        GUILayout.EndVertical();
    }

    private void DrawVisibilityProperty() {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Is Visible:");
        // The field is copied into a local because Toggle takes a ref; the result is stored back
        // right after.
        bool boolValue = m_isVisible;
        Toggle(ref boolValue, "Show In Shop");
        m_isVisible = boolValue;
        GUILayout.EndHorizontal();
    }
    private void DrawPositionProperty() {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Position", m_lableStyle, GUILayout.Width(150));
        GUILayout.Space(20);
        if (GUILayout.Button("-1", GUILayout.Width(60))) {
            --m_positionOverride;
        }
        GUILayout.Label(m_positionOverride.ToString(), m_lableStyle, GUILayout.Width(150));
        if (GUILayout.Button("+1", GUILayout.Width(60))) {
            ++m_positionOverride;
        }
        GUILayout.Space(20);
        if (GUILayout.Button("0", GUILayout.Width(80))) {
            m_positionOverride = 0;
        }
        GUILayout.EndHorizontal();
    }
    private void DrawPercentageProperty() {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Multiplier", m_lableStyle, GUILayout.Width(150));
        GUILayout.Space(20);
        // The multiplier is not clamped, so repeated presses can take it below zero or past one.
        // Float steps carry rounding: 0.5 minus 0.1 is about 0.4 in float and prints as "0.40".
        // The 1 button resets it to exactly 1.0.
        if (GUILayout.Button("-0.1", GUILayout.Width(60))) {
            m_discountFactor -= 0.1f;
        }
        GUILayout.Label(m_discountFactor.ToString(s_discountFactorFormat), m_lableStyle, GUILayout.Width(150));
        if (GUILayout.Button("+0.1", GUILayout.Width(60))) {
            m_discountFactor += 0.1f;
        }
        GUILayout.Space(20);
        if (GUILayout.Button("1", GUILayout.Width(80))) {
            m_discountFactor = 1.0f;
        }
        GUILayout.EndHorizontal();
    }
    /// <summary>
    /// Names come in Enum.GetNames order, and GetSelectedShopCategory maps the index back through
    /// the same list.
    /// </summary>
    private void DrawShopCategoriesProperty() {
        DrawDropDown("Shop Category", ref m_shopCategoryScrollPosition, ref m_selectedShopCategoryIndex, ref m_showShopCategorySelectionBox, Enum.GetNames(typeof(EShopCategory)));
    }

    private void DrawShopBundleProperty() {
        // The list includes "<None>" at index 0, which GetSelectedShopBundle turns into an empty
        // id.
        DrawDropDown("Shop Bundle", ref m_shopBundleScrollPosition, ref m_selectedShopBundleIndex, ref m_showShopBundleSelectionBox, ShopProductsName);
    }

    private void DrawAdvertisementTemplateProperty() {
        // Reading ShopbannerTemplateNames here also fills m_shopbannerEventTemplateIndex, which
        // CreateFakeEvent needs for banner events.
        DrawDropDown("Banner Template", ref m_advertisementTemplateScrollPosition, ref m_selectedAdvertisementTemplateIndex, ref m_showAdvertisementTemplateSelectionBox, ShopbannerTemplateNames);
    }

    private void DrawEventProgressionThemes() {
        // Shows the theme labels in sorted order. The chosen position is mapped back through
        // m_sortedEventThemesIndex when the event is built.
        DrawDropDown("Themes", ref m_eventThemeScrollPosition, ref m_selectedEventThemeIndex, ref m_showEventThemeSelectionBox, EventThemesNames);
    }

    private void DrawFlavorThemeProperty() {
        DrawDropDown("Flavor Theme", ref m_flavorThemeScrollPosition, ref m_selectedFlavorThemeIndex, ref m_showFlavorThemeSelectionBox, Enum.GetNames(typeof(ThemesManager.EFlavorTheme)));
    }

    private void DrawEventProgressionHeader() {
        DrawDropDown("Header", ref m_eventHeaderScrollPosition, ref m_selectedEventHeaderIndex, ref m_showEventHeaderSelectionBox, EventHeaderNames);
    }

    private void DrawEventProgressionSubHeader() {
        DrawDropDown("Sub Header", ref m_eventSubHeaderScrollPosition, ref m_selectedEventSubHeaderIndex, ref m_showEventSubHeaderSelectionBox, EventSubHeaderNames);
    }
    /// <summary>
    /// Draws a toggle button labelled with the current choice and, while it is open, the selector
    /// below it. An empty list draws nothing and leaves the state untouched, which also avoids
    /// reading _nameList[0]. _selectedIndex must lie inside the list. For example, with three names
    /// and index 1, the button text is "&gt; Header(" plus the second name plus ")".
    /// </summary>
    private void DrawDropDown(string _label, ref Vector2 _position, ref int _selectedIndex, ref bool _isSelected, string[] _nameList) {
        if (_nameList.Length == 0) {
            return;
        }
        GUILayout.BeginHorizontal();
        // The prefix marks the state: "^ " while open, "> " while closed. Pressing the button
        // flips _isSelected, which the caller keeps in its field through the ref.
        _isSelected = GUILayout.Toggle(_isSelected,  (_isSelected ? "^ " : "> ") + _label + "(" + _nameList[_selectedIndex] + ")", "button", GUILayout.Width(600));
        GUILayout.EndHorizontal();

        if (_isSelected) {
            DrawDropDownSelector(ref _position, ref _selectedIndex, ref _isSelected, _nameList);
        }
    }

    private void DrawDropDownSelector(ref Vector2 _position, ref int _selectedIndex, ref bool _isSelected, string[] _nameList) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(600));

        // A scroll area with a fixed height of 150 pixels, holding a one-column grid of
        // toggle-style entries.
        _position = GUILayout.BeginScrollView(_position, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));
        int oldSelectedIndex = _selectedIndex;
        _selectedIndex = GUILayout.SelectionGrid(_selectedIndex, _nameList, 1, "toggle");
        // The list closes only on a change, so clicking the entry that is already selected leaves
        // it open.
        if (oldSelectedIndex != _selectedIndex) {
            _isSelected = false;
        }

        GUILayout.EndScrollView();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Maps the dropdown position back to the enum by name. Position k in Enum.GetNames is parsed
    /// case-insensitively into its value, so this also works when the enum values are not 0 to n-1.
    /// </summary>
    private ThemesManager.EFlavorTheme GetSelectedFlavorTheme() {
        string[] flavorThemesName = Enum.GetNames(typeof(ThemesManager.EFlavorTheme));
        return (ThemesManager.EFlavorTheme)Enum.Parse(typeof(ThemesManager.EFlavorTheme), flavorThemesName[m_selectedFlavorThemeIndex], true);
    }

    /// <summary>
    /// Same name round trip as GetSelectedFlavorTheme, over the EShopCategory names the category
    /// dropdown shows.
    /// </summary>
    private EShopCategory GetSelectedShopCategory() {
        string[] shopCategoryNames = Enum.GetNames(typeof(EShopCategory));
        return (EShopCategory)Enum.Parse(typeof(EShopCategory), shopCategoryNames[m_selectedShopCategoryIndex], true);
    }

    /// <summary>
    /// Index 0 is the "&lt;None&gt;" entry and gives an empty id; index k gives bundle k − 1. With
    /// three bundles, index 2 gives bundles[1].id.
    /// </summary>
    private string GetSelectedShopBundle() {
        var shopTable = StateManager.Instance.TemplateManager.ShopTable;
        return m_selectedShopBundleIndex == 0 ? string.Empty : shopTable.bundles[m_selectedShopBundleIndex - 1].id;
    }

    #region Create Fake Event
    /// <summary>
    /// Builds one event from the current inputs for the selected type, stamps the chosen window and
    /// s_fakeEventName, appends it to TemplateManager.Events, and asks EventManager to rebuild.
    /// Every property value is a string: booleans as "True" or "False", integers in decimal,
    /// multipliers in s_discountFactorFormat.
    /// </summary>
    private void CreateFakeEvent() {
        EEventType type = (EEventType)m_selectedEventTypeIndex;
     
        // Both lists start empty. Properties stay empty for types without a case below, and loot
        // properties are filled only for progression challenges.
        BBSimpleList<AcierProtocol.Event.Property> properties = new BBSimpleList<AcierProtocol.Event.Property>(0);
        BBSimpleList<AcierProtocol.Event.LootProperty> lootProperties = new BBSimpleList<AcierProtocol.Event.LootProperty>(0);
        switch (type) {
            case EEventType.Event_Shop_Item_Visibility:
                properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
                    new AcierProtocol.Event.Property()  {   name = "shop.item.id",   value = GetSelectedShopBundle()     },
                    new AcierProtocol.Event.Property()  {   name = "visibility",     value = m_isVisible.ToString()      },
                    new AcierProtocol.Event.Property()  {   name = "position",       value = m_positionOverride.ToString()   },
                });
                break;
            case EEventType.Event_Shop_Category_Visibility:
                properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
                    new AcierProtocol.Event.Property()  {   name = "shop.category",  value = GetSelectedShopCategory().ToString()    },
                    new AcierProtocol.Event.Property()  {   name = "visibility",     value = m_isVisible.ToString()      },
                });
                break;
            case EEventType.Event_Shop_Item_Percentage:
                properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
                    new AcierProtocol.Event.Property()  {   name = "shop.item.id",   value = GetSelectedShopBundle()     },
                    new AcierProtocol.Event.Property()  {   name = "multiplier",     value = m_discountFactor.ToString(s_discountFactorFormat)   },
                });
                break;
            case EEventType.Event_Shop_Category_Percentage:
                properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
                    new AcierProtocol.Event.Property()  {   name = "shop.category",  value = GetSelectedShopCategory().ToString()    },
                    new AcierProtocol.Event.Property()  {   name = "multiplier",     value = m_discountFactor.ToString(s_discountFactorFormat)   },
                });
                break;
            case EEventType.Event_Shop_Hard_Currency_Payout_Increase:
                properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
                    new AcierProtocol.Event.Property()  {   name = "shop.item.id",   value = GetSelectedShopBundle()     },
                    new AcierProtocol.Event.Property()  {   name = "multiplier",     value = m_discountFactor.ToString(s_discountFactorFormat)   },
                });
                break;
            case EEventType.Event_Shop_Category_Payout_Increase:
                properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
                    new AcierProtocol.Event.Property()  {   name = "shop.category",  value = GetSelectedShopCategory().ToString()    },
                    new AcierProtocol.Event.Property()  {   name = "multiplier",     value = m_discountFactor.ToString(s_discountFactorFormat)   },
                });
                break;
            case EEventType.Event_Flavor:
                properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
                    new AcierProtocol.Event.Property()  {   name = "flavor",  value = GetSelectedFlavorTheme().ToString()    },
                });
                break;
            case EEventType.Event_Shop_Ad_Banner:
                // Maps the dropdown position to the template's real index through the index array
                // filled by ShopbannerTemplateNames.
                var selectedTemplateIndex = m_shopbannerEventTemplateIndex[m_selectedAdvertisementTemplateIndex];
                var selectedTemplate = StateManager.Instance.TemplateManager.EventTemplates.templates[selectedTemplateIndex];

                // Each property definition of the template becomes a property holding its default
                // value, in the order the definitions are listed.
                for (int i = 0; i < selectedTemplate.propertyDefinitions.Length; ++i) {
                    var propertyDef = selectedTemplate.propertyDefinitions[i];
                    var property = new AcierProtocol.Event.Property();
                    property.name = propertyDef.name;
                    property.value = propertyDef.defaultValue;
                    properties.Add(property);
                }

                break;
            case EEventType.Event_Progression_Challenges:
                // Both lists are replaced with freshly built ones; they depend on the three
                // progression dropdowns having been drawn.
                properties = CreateFakeEventProgressionChallengeProperties();
                lootProperties = CreateFakeEventProgressionChallengelootProperties();
                break;
        }
        properties.TrimExcess();

        AcierProtocol.Events events = StateManager.Instance.TemplateManager.Events;
        AcierProtocol.Event theEvent = new AcierProtocol.Event();
        // Stored as milliseconds since the Unix epoch; the cast to long drops any fraction, so a
        // one-hour window spans 3600000.
        theEvent.startTimeUTC = (long)(m_startTime - m_unixTimeReference).TotalMilliseconds;
        theEvent.endTimeUTC = (long)(m_endTime - m_unixTimeReference).TotalMilliseconds;
        theEvent.type = type;
        theEvent.name = s_fakeEventName;
        theEvent.properties = properties.Data;
        theEvent.lootProperties = lootProperties.Data;
        // The result of Add is assigned back to events.events. OnUpdateEvents then lets the event
        // managers see the new event.
        events.events = events.events.Add(theEvent);
        StateManager.Instance.EventManager.OnUpdateEvents();
    }

    /// <summary>
    /// Adds one category payout-increase event for Shopcat_Modules with multiplier 0.50, then one
    /// category percentage event at 0.50 for every EShopCategory value. All use the current window,
    /// and the managers rebuild once at the end. With N categories this adds N + 1 events. The
    /// fixed 0.5f is used here, not m_discountFactor.
    /// </summary>
    private void DiscountAllCategories() {
        var events = StateManager.Instance.TemplateManager.Events;
        var theEvent = new AcierProtocol.Event();
        theEvent.startTimeUTC = (long)(m_startTime - m_unixTimeReference).TotalMilliseconds;
        theEvent.endTimeUTC = (long)(m_endTime - m_unixTimeReference).TotalMilliseconds;
        theEvent.type = EEventType.Event_Shop_Category_Payout_Increase;
        theEvent.name = s_fakeEventName;
        theEvent.properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
               new AcierProtocol.Event.Property()   {   name = "shop.category",  value = EShopCategory.Shopcat_Modules.ToString()            },
               new AcierProtocol.Event.Property()   {   name = "multiplier",     value = 0.5f.ToString(s_discountFactorFormat)   },
            }
        ).Data;
        events.events = events.events.Add(theEvent);

        var properties = new BBSimpleList<AcierProtocol.Event.Property>(0);
        var shopCategories = Enum.GetValues(typeof(EShopCategory));

        var shopTables = StateManager.Instance.TemplateManager.ShopTable;
        // Each pass builds a new two-property list for one category and appends its own event to
        // the array.
        for (int i = 0; i < shopCategories.Length; ++i) {
            properties.Clear();
            EShopCategory category = (EShopCategory)shopCategories.GetValue(i);

            properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
               new AcierProtocol.Event.Property()   {   name = "shop.category",  value = category.ToString()            },
               new AcierProtocol.Event.Property()   {   name = "multiplier",     value = 0.5f.ToString(s_discountFactorFormat)   },
            });

            properties.TrimExcess();
            theEvent = new AcierProtocol.Event();
            theEvent.startTimeUTC = (long)(m_startTime - m_unixTimeReference).TotalMilliseconds;
            theEvent.endTimeUTC = (long)(m_endTime - m_unixTimeReference).TotalMilliseconds;
            theEvent.type = EEventType.Event_Shop_Category_Percentage;
            theEvent.name = s_fakeEventName;
            theEvent.properties = properties.Data;
            events.events = events.events.Add(theEvent);
        }


        StateManager.Instance.EventManager.OnUpdateEvents();
    }

    /// <summary>
    /// Adds one visibility event per shop bundle, each with visibility "True" from bool.ToString
    /// and no position property, then rebuilds once. A table with 20 bundles adds 20 events.
    /// </summary>
    private void ShowAllItems() {
        var properties = new BBSimpleList<AcierProtocol.Event.Property>(0);
        var shopTable = StateManager.Instance.TemplateManager.ShopTable;

        for (int i = 0; i < shopTable.bundles.Length; ++i) {
            properties.Clear();
            var bundle = shopTable.bundles[i];
            properties = new BBSimpleList<AcierProtocol.Event.Property>(new[]{
               new AcierProtocol.Event.Property() { name = "shop.item.id",   value = bundle.id           },
               new AcierProtocol.Event.Property() { name = "visibility",     value = true.ToString()     },
            });

            properties.TrimExcess();
            // The events holder is fetched inside the loop, and each Add result is assigned back
            // before the next bundle.
            var events = StateManager.Instance.TemplateManager.Events;
            var theEvent = new AcierProtocol.Event {
                startTimeUTC = (long)(m_startTime - m_unixTimeReference).TotalMilliseconds,
                endTimeUTC = (long)(m_endTime - m_unixTimeReference).TotalMilliseconds,
                type = EEventType.Event_Shop_Item_Visibility,
                name = s_fakeEventName
            };
            theEvent.properties = properties.Data;
            events.events = events.events.Add(theEvent);
        }


        StateManager.Instance.EventManager.OnUpdateEvents();
    }

    /// <summary>
    /// Adds one event for each banner template whose name starts with "1x1" or "1x2", filled with
    /// the template's default property values. Other banner templates and all non-banner templates
    /// are skipped.
    /// </summary>
    private void CreateAllBanners() {
        var properties = new BBSimpleList<AcierProtocol.Event.Property>(0);
        foreach (var template in StateManager.Instance.TemplateManager.EventTemplates.templates) {
            if (template.type != EEventType.Event_Shop_Ad_Banner ||
                (!template.name.StartsWith("1x1") && !template.name.StartsWith("1x2"))) {
                continue;
            }
            // The same list is cleared and refilled for each template before its data is assigned
            // to that template's event.
            properties.Clear();
            for (int i = 0; i < template.propertyDefinitions.Length; ++i) {
                var propertyDef = template.propertyDefinitions[i];
                var property = new AcierProtocol.Event.Property();
                property.name = propertyDef.name;
                property.value = propertyDef.defaultValue;
                properties.Add(property);
            }
            properties.TrimExcess();

            var events = StateManager.Instance.TemplateManager.Events;
            var theEvent = new AcierProtocol.Event{
                startTimeUTC = (long)(m_startTime - m_unixTimeReference).TotalMilliseconds,
                endTimeUTC = (long)(m_endTime - m_unixTimeReference).TotalMilliseconds,
                type = EEventType.Event_Shop_Ad_Banner,
                name = s_fakeEventName
            };
            theEvent.properties = properties.Data;
            events.events = events.events.Add(theEvent);
        }
        StateManager.Instance.EventManager.OnUpdateEvents();
    }

    /// <summary>
    /// Builds the progression properties from three dropdown choices. It takes the theme's asset
    /// ids and the locaKeys of the chosen header and sub header, each found by mapping the sorted
    /// position back through its index array. Those arrays exist only after the name getters have
    /// run in DrawEventProgressionChallenges. The values under reward.m.1 to 3 and reward.mu.1 to 3
    /// are fixed.
    /// </summary>
    private BBSimpleList<AcierProtocol.Event.Property> CreateFakeEventProgressionChallengeProperties() {
        var eventsUserFriendlyMapping = StateManager.Instance.TemplateManager.EventsUserFriendlyMapping;
        int headerLocaKey = eventsUserFriendlyMapping.displayMessageMapping[m_sortedEventHeaderIndex[m_selectedEventHeaderIndex]].locaKey;
        int subHeaderLocaKey = eventsUserFriendlyMapping.displaySubMessageMapping[m_sortedEventSubHeaderIndex[m_selectedEventSubHeaderIndex]].locaKey;
        var theme = eventsUserFriendlyMapping.clientThemeAssetMapping[m_sortedEventThemesIndex[m_selectedEventThemeIndex]];
        var properties = new BBSimpleList<AcierProtocol.Event.Property>(new[] {
            new AcierProtocol.Event.Property() { name = "screenImageGuiId",          value = theme.screenImageGuiId},
            new AcierProtocol.Event.Property() { name = "notificationImageGuId",     value = theme.notificationImageGuId},
            new AcierProtocol.Event.Property() { name = "bannerImageGuiId",          value = theme.bannerImageGuiId},
            new AcierProtocol.Event.Property() { name = "bannerBackgroundLargeGuId", value = theme.bannerBackgroundLargeGuId},
            new AcierProtocol.Event.Property() { name = "bannerBackgroundSmallGuId", value = theme.bannerBackgroundSmallGuId},
            new AcierProtocol.Event.Property() { name = "bannerFontColor1GuId",      value = theme.bannerFontColor1GuId},
            new AcierProtocol.Event.Property() { name = "bannerFontColor2GuId",      value = theme.bannerFontColor2GuId},
            new AcierProtocol.Event.Property() { name = "bannerFontColor3GuId",      value = theme.bannerFontColor3GuId},
            new AcierProtocol.Event.Property() { name = "bannerFontColor4GuId",      value = theme.bannerFontColor4GuId},
            new AcierProtocol.Event.Property() { name = "bannerTintingColorGuId",    value = theme.bannerTintingColorGuId},
            new AcierProtocol.Event.Property() { name = "h",                         value = headerLocaKey.ToString()},
            new AcierProtocol.Event.Property() { name = "sh",                        value = subHeaderLocaKey.ToString()},
            new AcierProtocol.Event.Property() { name = "reward.m.1",                value = "100"},
            new AcierProtocol.Event.Property() { name = "reward.mu.1",               value = "1"},
            new AcierProtocol.Event.Property() { name = "reward.m.2",                value = "200"},
            new AcierProtocol.Event.Property() { name = "reward.mu.2",               value = "2"},
            new AcierProtocol.Event.Property() { name = "reward.m.3",                value = "500"},
            new AcierProtocol.Event.Property() { name = "reward.mu.3",               value = "1"}
        });
        return properties;
    }

    /// <summary>
    /// Picks loot from the shop table in bundle order, skipping bundles without loot templates and
    /// always taking the first loot template. The first two Shopcat_Highlights bundles fill
    /// specialReward1 and specialReward2. Among other bundles, the last one whose first template
    /// has a resource template with maxResource.amount below 1000000L fills specialReward3. A slot
    /// with no match stays null and is still added.
    /// </summary>
    private BBSimpleList<AcierProtocol.Event.LootProperty> CreateFakeEventProgressionChallengelootProperties() {
        var lootProperties = new BBSimpleList<AcierProtocol.Event.LootProperty>(0);
        ShopTable shopTable = StateManager.Instance.TemplateManager.ShopTable;
        LootTemplate specialReward1 = null;
        LootTemplate specialReward2 = null;
        LootTemplate specialReward3 = null;
        for (int i = 0; i < shopTable.bundles.Length; ++i) {
            ShopBundle bundle = shopTable.bundles[i];
            if (bundle.payout.lootTemplates.Length == 0) {
                continue;
            }
            if (bundle.category == EShopCategory.Shopcat_Highlights) {
                if (specialReward1 == null) {
                    specialReward1 = bundle.payout.lootTemplates[0];
                }
                else if (specialReward2 == null) {
                    specialReward2 = bundle.payout.lootTemplates[0];
                }
            }
            else if (bundle.payout.lootTemplates[0].resourceTemplate != null
                  && bundle.payout.lootTemplates[0].resourceTemplate.maxResource.amount < 1000000L) {
                specialReward3 = bundle.payout.lootTemplates[0];
            }
        }

        // Slot names and sources cross over: reward.2 takes specialReward3 and reward.3 takes
        // specialReward2.
        lootProperties.Add(new AcierProtocol.Event.LootProperty() {
            value = specialReward1,
            name = "reward.1"
        });
        lootProperties.Add(new AcierProtocol.Event.LootProperty() {
            value = specialReward3,
            name = "reward.2"
        });
        lootProperties.Add(new AcierProtocol.Event.LootProperty() {
            value = specialReward2,
            name = "reward.3"
        });
        return lootProperties;
    }

    #endregion Fake Event

    #endregion Private Methods

    #region Events Table Info

    /// <summary>
    /// Looks up the event manager for the selected type and casts it to that type's manager class
    /// before drawing its table. The flavor table takes the base type, so that call needs no cast.
    /// </summary>
    private void DrawEventInfoTable() {
        GUILayout.BeginVertical();
        UnityEngine.GUILayout.Label("Created Events", m_lableStyle, GUILayout.Width(150));

        var eventMgr = StateManager.Instance.EventManager.GetEventManger((EEventType)m_selectedEventTypeIndex);
        switch ((EEventType)m_selectedEventTypeIndex) {
            case EEventType.Event_Shop_Item_Visibility: DrawShopBundleVisibilityEventsInfo((EventManager.EventShopBundleVisibilityManager)eventMgr); break;
            case EEventType.Event_Shop_Category_Visibility: DrawShopCategoryVisibilityEventsInfo((EventManager.EventCategoryVisibilityManager)eventMgr); break;
            case EEventType.Event_Shop_Item_Percentage: DrawShopBundlePercentageEventsInfo((EventManager.EventShopBundlePercentageManager)eventMgr); break;
            case EEventType.Event_Shop_Category_Percentage: DrawShopCategoryPercentageEventsInfo((EventManager.EventCategoryPercentageManager)eventMgr); break;
            case EEventType.Event_Shop_Ad_Banner: DrawAdvertisementsEventsInfo((EventManager.EventShopAdvertisementsManager)eventMgr); break;
            case EEventType.Event_Shop_Hard_Currency_Payout_Increase: DrawShopBundleHappyHourEventsInfo((EventManager.EventShopBundleHappyHourManager)eventMgr); break;
            case EEventType.Event_Shop_Category_Payout_Increase: DrawShopCategoryHappyHourInfo((EventManager.HappyHourCategoryManager.EventShopCategoryHappyHourManager)eventMgr); break;
            case EEventType.Event_Progression_Challenges: DrawEventProgressionChallengessInfo((EventManager.EventProgressionChallengesManager)eventMgr); break;
            case EEventType.Event_Flavor: DrawFlavorThemeEventsInfo(eventMgr); break;
        }
        GUILayout.EndVertical();
    }

    private void DrawShopBundleVisibilityEventsInfo(EventManager.EventShopBundleVisibilityManager _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("Bundle Name", m_lableStyle, GUILayout.Width(200));
        GUILayout.Label("IsVisible", m_lableStyle, GUILayout.Width(80));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        // Every table uses this same field, so the scroll offset carries over when the event type
        // changes.
        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        } else {
            // A pressed Delete only records the event. Removal happens after the loop, so the list
            // being drawn does not change during it, and at most one event is removed per pass.
            AcierProtocol.Event eventToDelete = null;
            foreach (Assets.Scripts.UI.State.EventManager.Data.EventShopBundleVisibility item in _eventMgr.Events) {
                GUILayout.BeginHorizontal();
                // Converts the stored epoch milliseconds back into UTC times for display.
                DateTime startTime = ServerTimeManager.ToUtcTime(item.Event.startTimeUTC);
                DateTime endTime = ServerTimeManager.ToUtcTime(item.Event.endTimeUTC);
                GUILayout.Label(item.Event.name, m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.LastValidState.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(startTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(endTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                var shopTable = StateManager.Instance.TemplateManager.ShopTable;
                // The bundle name is looked up by id in the current shop table on every row.
                GUILayout.Label(shopTable.GetShopBundleById(item.ShopBundleId).name, m_lableStyle, GUILayout.Width(200), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.IsVisible.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.Position.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Space(10);
                if (GUILayout.Button("Delete Event", GUILayout.Width(100), GUILayout.ExpandWidth(false))) {
                    eventToDelete = item.Event;
                }

                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    }
    /// <summary>
    /// Same table layout as the bundle visibility table, with the category and its visibility in
    /// each row.
    /// </summary>
    private void DrawShopCategoryVisibilityEventsInfo(EventManager.EventCategoryVisibilityManager _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("Category", m_lableStyle, GUILayout.Width(200));
        GUILayout.Label("IsVisible", m_lableStyle, GUILayout.Width(80));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        } else {
            AcierProtocol.Event eventToDelete = null;
            foreach (Assets.Scripts.UI.State.EventManager.Data.EventCategoryVisibility item in _eventMgr.Events) {
                GUILayout.BeginHorizontal();
                DateTime startTime = ServerTimeManager.ToUtcTime(item.Event.startTimeUTC);
                DateTime endTime = ServerTimeManager.ToUtcTime(item.Event.endTimeUTC);
                GUILayout.Label(item.Event.name, m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.LastValidState.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(startTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(endTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.ShopCategory.ToString(), m_lableStyle, GUILayout.Width(200), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.IsVisible.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Space(10);
                if (GUILayout.Button("Delete Event", GUILayout.Width(100), GUILayout.ExpandWidth(false))) {
                    eventToDelete = item.Event;
                }

                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    }
    /// <summary>
    /// Rows show the raw bundle id and the multiplier. Entries are read by index and cast to
    /// EventShopBundlePercentage.
    /// </summary>
    private void DrawShopBundlePercentageEventsInfo(EventManager.EventShopBundlePercentageManager _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("Bundle Name", m_lableStyle, GUILayout.Width(200));
        GUILayout.Label("Percentage", m_lableStyle, GUILayout.Width(80));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        } else {
            AcierProtocol.Event eventToDelete = null;
            for (int i = 0; i < _eventMgr.Events.Count; ++i) {
            GUILayout.BeginHorizontal();
                var item = (Assets.Scripts.UI.State.EventManager.Data.EventShopBundlePercentage)_eventMgr.Events[i];
                DateTime startTime = ServerTimeManager.ToUtcTime(item.Event.startTimeUTC);
                DateTime endTime = ServerTimeManager.ToUtcTime(item.Event.endTimeUTC);
                GUILayout.Label(item.Event.name, m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.LastValidState.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(startTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(endTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.ShopBundleId, m_lableStyle, GUILayout.Width(200), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.Multiplier.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Space(10);
                if (GUILayout.Button("Delete Event", GUILayout.Width(100), GUILayout.ExpandWidth(false))) {
                    eventToDelete = item.Event;
                }
                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Shares the header and scroll layout of the bundle percentage table, with one horizontal
    /// group per event of the payout-increase manager.
    /// </summary>
    private void DrawShopBundleHappyHourEventsInfo(EventManager.EventShopBundleHappyHourManager _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("Bundle Name", m_lableStyle, GUILayout.Width(200));
        GUILayout.Label("Percentage", m_lableStyle, GUILayout.Width(80));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        } else {
            AcierProtocol.Event eventToDelete = null;
            for (int i = 0; i < _eventMgr.Events.Count; ++i) {
                GUILayout.BeginHorizontal();
                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Category payout-increase rows show the category and the multiplier of each event, with the
    /// same deferred delete.
    /// </summary>
    private void DrawShopCategoryHappyHourInfo(EventManager.HappyHourCategoryManager.EventShopCategoryHappyHourManager _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("Category", m_lableStyle, GUILayout.Width(200));
        GUILayout.Label("IsVisible", m_lableStyle, GUILayout.Width(80));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        } else {
            AcierProtocol.Event eventToDelete = null;
            for (int i = 0; i < _eventMgr.Events.Count; ++i) {
                GUILayout.BeginHorizontal();
                var item = (Assets.Scripts.UI.State.EventManager.Data.EventShopCategoryHappyHour)_eventMgr.Events[i];
                DateTime startTime = ServerTimeManager.ToUtcTime(item.Event.startTimeUTC);
                DateTime endTime = ServerTimeManager.ToUtcTime(item.Event.endTimeUTC);
                GUILayout.Label(item.Event.name, m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.LastValidState.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(startTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(endTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.ShopCategory.ToString(), m_lableStyle, GUILayout.Width(200), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.Multiplier.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Space(10);
                if (GUILayout.Button("Delete Event", GUILayout.Width(100), GUILayout.ExpandWidth(false))) {
                    eventToDelete = item.Event;
                }

                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    } 
    /// <summary>
    /// Category percentage rows show the category and the multiplier. Each entry is cast to
    /// EventCategoryPercentage.
    /// </summary>
    private void DrawShopCategoryPercentageEventsInfo(EventManager.EventCategoryPercentageManager _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("Category", m_lableStyle, GUILayout.Width(200));
        GUILayout.Label("IsVisible", m_lableStyle, GUILayout.Width(80));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        } else {
            AcierProtocol.Event eventToDelete = null;
            for (int i = 0; i < _eventMgr.Events.Count; ++i) {
                GUILayout.BeginHorizontal();
                var item = (Assets.Scripts.UI.State.EventManager.Data.EventCategoryPercentage)_eventMgr.Events[i];
                DateTime startTime = ServerTimeManager.ToUtcTime(item.Event.startTimeUTC);
                DateTime endTime = ServerTimeManager.ToUtcTime(item.Event.endTimeUTC);
                GUILayout.Label(item.Event.name, m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.LastValidState.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(startTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(endTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.ShopCategory.ToString(), m_lableStyle, GUILayout.Width(200), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.Multiplier.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Space(10);
                if (GUILayout.Button("Delete Event", GUILayout.Width(100), GUILayout.ExpandWidth(false))) {
                    eventToDelete = item.Event;
                }

                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    }
    private void DrawAdvertisementsEventsInfo(EventManager.EventShopAdvertisementsManager _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("ShopId", m_lableStyle, GUILayout.Width(140));
        GUILayout.Label("Category", m_lableStyle, GUILayout.Width(140));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        } else {
            AcierProtocol.Event eventToDelete = null;
            for (int i = 0; i < _eventMgr.Events.Count; ++i) {
                GUILayout.BeginHorizontal();
                var item = (Assets.Scripts.UI.State.EventManager.Data.EventShopAdvertisement)_eventMgr.Events[i];
                DateTime startTime = ServerTimeManager.ToUtcTime(item.Event.startTimeUTC);
                DateTime endTime = ServerTimeManager.ToUtcTime(item.Event.endTimeUTC);

                GUILayout.Label(item.Event.name, m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.LastValidState.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(startTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(endTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                string productName;
                // The product id is resolved through ShopProductsIDToName: an empty id shows
                // "<None>" and an id not in the shop table shows "No Valid".
                if(!ShopProductsIDToName.TryGetValue(item.Template.ShopProductId, out productName)) {
                    productName = "No Valid";
                }
                GUILayout.Label(productName, m_lableStyle, GUILayout.Width(140), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.Template.ShopCategory.ToString(), m_lableStyle, GUILayout.Width(140), GUILayout.ExpandWidth(false));
                GUILayout.Space(10);
                if (GUILayout.Button("Delete Event", GUILayout.Width(100), GUILayout.ExpandWidth(false))) {
                    eventToDelete = item.Event;
                }

                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Progression rows show only the name, the validity state and the window, with the same
    /// deferred delete as the other tables.
    /// </summary>
    private void DrawEventProgressionChallengessInfo(EventManager.EventProgressionChallengesManager _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        }
        else {
            AcierProtocol.Event eventToDelete = null;
            for (int i = 0; i < _eventMgr.Events.Count; ++i) {
                GUILayout.BeginHorizontal();
                var item = (Assets.Scripts.UI.State.EventManager.Data.EventProgressionChallenges)_eventMgr.Events[i];
                DateTime startTime = ServerTimeManager.ToUtcTime(item.Event.startTimeUTC);
                DateTime endTime = ServerTimeManager.ToUtcTime(item.Event.endTimeUTC);
                GUILayout.Label(item.Event.name, m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.LastValidState.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(startTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(endTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Space(10);
                if (GUILayout.Button("Delete Event", GUILayout.Width(100), GUILayout.ExpandWidth(false))) {
                    eventToDelete = item.Event;
                }

                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    }
    /// <summary>
    /// Takes the base manager type and casts each entry to EventFlavorTheme to show its theme.
    /// </summary>
    private void DrawFlavorThemeEventsInfo(EventManager.EventManagerBase _eventMgr) {
        GUILayout.BeginVertical("Box", GUILayout.MinWidth(450));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("Valid", m_lableStyle, GUILayout.Width(80));
        GUILayout.Label("StartTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("EndTime", m_lableStyle, GUILayout.Width(150));
        GUILayout.Label("Flavor Theme", m_lableStyle, GUILayout.Width(200));
        GUILayout.Space(10);
        GUILayout.Label("Del", m_lableStyle, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        m_shopBundleVisibilityPosition = GUILayout.BeginScrollView(m_shopBundleVisibilityPosition, GUILayout.MinHeight(150), GUILayout.MaxHeight(150));

        if (_eventMgr.Events.Count == 0) {
            GUILayout.Label("No Events for this Type was found", m_lableStyle, GUILayout.Width(300));
        }
        else {
            AcierProtocol.Event eventToDelete = null;
            foreach (var i in _eventMgr.Events) {
                var item = (Assets.Scripts.UI.State.EventManager.Data.EventFlavorTheme)i;
                GUILayout.BeginHorizontal();
                DateTime startTime = ServerTimeManager.ToUtcTime(item.Event.startTimeUTC);
                DateTime endTime = ServerTimeManager.ToUtcTime(item.Event.endTimeUTC);
                GUILayout.Label(item.Event.name, m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.LastValidState.ToString(), m_lableStyle, GUILayout.Width(80), GUILayout.ExpandWidth(false));
                GUILayout.Label(startTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(endTime.ToString(), m_lableStyle, GUILayout.Width(150), GUILayout.ExpandWidth(false));
                GUILayout.Label(item.FlavorThemeType.ToString(), m_lableStyle, GUILayout.Width(200), GUILayout.ExpandWidth(false));
                GUILayout.Space(10);
                if (GUILayout.Button("Delete Event", GUILayout.Width(100), GUILayout.ExpandWidth(false))) {
                    eventToDelete = item.Event;
                }

                GUILayout.EndHorizontal();
            }

            if (eventToDelete != null) {
                var events = StateManager.Instance.TemplateManager.Events;
                events.events = events.events.Remove(eventToDelete);
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    }
    #endregion
}
