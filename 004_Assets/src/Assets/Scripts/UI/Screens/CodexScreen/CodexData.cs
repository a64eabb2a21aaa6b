/*
 * Builds and maintains a three-level tree of codex tabs (era, category, detail page) from the game
 * database's codex definitions. GetData files each non-obsolete definition into one of three
 * lookups by its structure type. CreateElements then instantiates a tab per era overview, per
 * category overview in that era, and per detail page under the matching era and category, linking
 * each record to its tab. On every screen activation InitScreenEnter first rebuilds everything if
 * the static NewCodexEntryUnlocked flag was raised, then refreshes lock and read state; that
 * refresh only runs while m_elementsCreated is false. Unlock and read flags come from
 * LocalStorage, combined with profile entitlements.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Database;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.CodexScreen
{
    public class CodexData : UIScreenChild
    {
        /// <summary>
        /// Per-definition record that pairs a codex definition with its cached era, category,
        /// structure, sort order, lock and read state, and the tab created for it.
        /// </summary>
        public class CodexEntryClass
        {
            public AcierProtocol.EEra era;
            public int sortId;

            public CodexDefinition.EEntryType category;

            public CodexDefinition entry;
            public CodexDefinition.EStructureType structure;

            /// <summary>
            /// True only when LocalStorage reports the entry unlocked and, in GetData and the full
            /// status pass, its entitlement requirement is met.
            /// </summary>
            public bool unlocked;
            /// <summary>
            /// Written through the out parameter of CodexEntryIsUnlocked, so it is refreshed every
            /// time unlock state is queried.
            /// </summary>
            public bool read;

            public GenericTab correspondingTab;
            /// <summary>
            /// GameID.Invalid means the entry needs no entitlement.
            /// </summary>
            public GameID entitlementGameID;
        }

        /// <summary>
        /// Raised by CodexManager when an entitlement unlocks an entry; CheckNewEntries consumes it
        /// on the next activation and clears it.
        /// </summary>
        public static bool NewCodexEntryUnlocked;

        [SerializeField] private UITable RootContainer;
        [SerializeField] private GenericTab EraTabPrefab;
        [SerializeField] private GenericTab CategoryTabPrefab;
        [SerializeField] private GenericTab EntryTabPrefab;

        /// <summary>
        /// Tab lists by level, plus m_allTabs holding every tab in creation order; all four are
        /// handed to CodexNavigation and emptied by ClearDict.
        /// </summary>
        private readonly List<GenericTab> m_eraTabs = new List<GenericTab>();
        private readonly List<GenericTab> m_categoryTabs = new List<GenericTab>();
        private readonly List<GenericTab> m_entryTabs = new List<GenericTab>();
        private readonly List<GenericTab> m_allTabs = new List<GenericTab>();

        /// <summary>
        /// One era overview record per era, keyed by the era value cast to int; its key set drives
        /// both tab creation and both status passes.
        /// </summary>
        private readonly BBDictionary<int, CodexEntryClass> m_eraEntryDictionary =
            new BBDictionary<int, CodexEntryClass>();

        /// <summary>
        /// Category overview records per era, in database order; a list exists only for eras that
        /// have at least one category overview.
        /// </summary>
        private readonly BBDictionary<int, BBList<CodexEntryClass>> m_categoryEntryDicionary =
            new BBDictionary<int, BBList<CodexEntryClass>>();

        /// <summary>
        /// Detail page records by era, then category; GetData creates the inner list for every
        /// era/category pair seen on any kept definition, so a category overview always finds a
        /// list, possibly empty.
        /// </summary>
        private readonly BBDictionary<int, BBDictionary<int, BBList<CodexEntryClass>>> m_entryDicionary =
            new BBDictionary<int, BBDictionary<int, BBList<CodexEntryClass>>>();

        /// <summary>
        /// False after every build until UpdateLockedAndReadStatus completes once; that method does
        /// nothing while it is true.
        /// </summary>
        private bool m_elementsCreated;

        private List<CodexEntryClass> m_codexEntryClassList;

        /// <summary>
        /// Registers the activation callback, then unlocks a fixed entry by its GUID string before
        /// loading, so it already counts as unlocked in the first build, and builds the tab tree
        /// once.
        /// </summary>
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, new EventDelegate.Callback(InitScreenEnter));

            LocalStorage.Instance.CodexUnlockEntry("29765290-1d10-4f47-8ea8-6a8eed4d07bb");

            GetData();
            CreateElements();
        }

        /// <summary>
        /// Rebuilding comes first so the status pass walks the current tabs rather than destroyed
        /// ones.
        /// </summary>
        private void InitScreenEnter()
        {
            CheckNewEntries();
            UpdateLockedAndReadStatus();
        }

        /// <summary>
        /// Resetting m_elementsCreated lets UpdateLockedAndReadStatus run again on the new tabs;
        /// ClearDict must come before GetData because GetData adds into the same dictionaries.
        /// </summary>
        private void CheckNewEntries()
        {
            if (NewCodexEntryUnlocked)
            {
                m_elementsCreated = false;
                ClearDict();

                GetData();
                CreateElements();

                NewCodexEntryUnlocked = false;
            }
        }

        protected override void OnScreenDestroy()
        {
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, new EventDelegate.Callback(InitScreenEnter));
            }
        }

        /// <summary>
        /// Full status pass, run once per build. It hands the tab lists to CodexNavigation, then
        /// for each era walks its categories and their detail pages. It sets each page's lock, read
        /// marker and visibility, each category's unlocked/total count and visibility, and each
        /// era's visibility. Categories with no unlocked page, and eras with no visible category,
        /// are hidden.
        /// </summary>
        public void UpdateLockedAndReadStatus()
        {
            if (!m_elementsCreated)
            {
                GetComponent<CodexNavigation>().Initialize(m_allTabs, m_eraTabs, m_categoryTabs, m_entryTabs,
                    RootContainer);

                // Fetched once outside the loops; entitlement is then checked per page.
                Assets.Scripts.UI.State.ProfileManager.EntitlementManager entitlementManager = Singleton<StateManager>.Instance.ProfileManager.EntitlementManager;

                // m_categoryEntryDicionary[eraKey] is indexed directly, so every era with an
                // overview is expected to have at least one category overview.
                foreach (int eraKey in m_eraEntryDictionary.Keys)
                {
                    int numberOfUnlockedCategories = 0;
                    for (int j = 0; j < m_categoryEntryDicionary[eraKey].Count; j++)
                    {
                        CodexEntryClass categoryEntry = m_categoryEntryDicionary[eraKey][j];

                        int entryCounter = 0;
                        int numberOfUnlockedEntries = 0;
                        bool categoryHasUnread = false;
                        // entryCounter follows the foreach position, so the element indexed below
                        // is the same object as entry.
                        foreach (CodexEntryClass entry in m_entryDicionary[eraKey][(int) categoryEntry.category])
                        {
                            // The Invalid check comes first, so HasEntitlement is not called for
                            // pages without a requirement.
                            bool entitlementOk = ((entry.entitlementGameID == GameID.Invalid) ||
                                entitlementManager.HasEntitlement(entry.entitlementGameID.Guid));

                            // Copies the stored read flag into entry.read via out and combines the
                            // stored unlock state with the entitlement result; a page unlocked in
                            // storage but lacking its entitlement stays locked.
                            entry.unlocked = LocalStorage.Instance.CodexEntryIsUnlocked(
                                m_entryDicionary[eraKey][(int) categoryEntry.category][entryCounter].entry.GameID,
                                out m_entryDicionary[eraKey][(int) categoryEntry.category][entryCounter].read)
                                && entitlementOk;

                            if (entry.unlocked)
                            {
                                entry.correspondingTab.backGround.color = new Color32(103, 193, 255, 255);
                                entry.correspondingTab.GetComponent<BoxCollider>().enabled = true;
                                entry.correspondingTab.gameObject.SetActive(true);

                                ++numberOfUnlockedEntries;

                                // A read page leaves the category marker at whatever earlier pages
                                // in this category decided, tracked by categoryHasUnread.
                                if (entry.read)
                                {
                                    entry.correspondingTab.readMarker.gameObject.SetActive(false);
                                    categoryEntry.correspondingTab.readMarker.gameObject.SetActive(categoryHasUnread);

                                }

                                // One unread page lights the markers on itself, its category and
                                // its era; this pass never turns the era marker off.
                                if (!entry.read)
                                {
                                    entry.correspondingTab.readMarker.gameObject.SetActive(true);
                                    categoryEntry.correspondingTab.readMarker.gameObject.SetActive(true);
                                    categoryHasUnread = true;

                                    m_eraEntryDictionary[eraKey].correspondingTab.readMarker.gameObject.SetActive(
                                        true);
                                }
                            }
                            else
                            {
                                // Locked pages are hidden here, unlike the dimmed tabs
                                // CreateElements makes; every sub-table is repositioned so the
                                // remaining tabs close the gap.
                                entry.correspondingTab.gameObject.SetActive(false);

                                for (int i = 0; i < m_allTabs.Count; ++i)
                                {
                                    if (m_allTabs[i].SubTabContainer != null)
                                    {
                                        m_allTabs[i].SubTabContainer.Reposition();
                                    }
                                }
                            }

                            // The marker component is toggled as well as its GameObject, so the
                            // marker shows only while both are on.
                            if (entry.read)
                            {
                                entry.correspondingTab.readMarker.enabled = false;
                            }
                            if (!entry.read)
                            {
                                entry.correspondingTab.readMarker.enabled = true;
                            }

                            ++entryCounter;
                        }
                        // Example: with 0 of 4 pages unlocked, the category tab is hidden, its
                        // count is left unset and it is not tallied for the era.
                        if (numberOfUnlockedEntries == 0)
                        {
                            m_categoryEntryDicionary[eraKey][j].correspondingTab.gameObject.SetActive(false);
                            continue;
                        }

                        // Counts include locked pages, e.g. 3 unlocked out of 5 pages shows "3 /
                        // 5".
                        categoryEntry.correspondingTab.numberOfEntries.text = string.Format("{0} / {1}",
                            numberOfUnlockedEntries, entryCounter);

                        ++numberOfUnlockedCategories;
                    }

                    if (numberOfUnlockedCategories == 0)
                    {
                        m_eraEntryDictionary[eraKey].correspondingTab.gameObject.SetActive(false);
                        continue;
                    }
                    m_eraEntryDictionary[eraKey].correspondingTab.gameObject.SetActive(true);
                }
                // Set only after the pass finishes, so later calls do nothing until
                // CheckNewEntries resets it.
                m_elementsCreated = true;
            }
        }

        /// <summary>
        /// Lighter pass that only refreshes read markers from LocalStorage, leaving visibility,
        /// colours, counts and entitlement untouched. Unlike UpdateLockedAndReadStatus, it
        /// recomputes each category and era marker from scratch, so it can also turn those markers
        /// off.
        /// </summary>
        public void UpdateReadStatus()
        {
            foreach (int eraKey in m_eraEntryDictionary.Keys)
            {
                int j = 0;
                bool eraNew = false;
                foreach (CodexEntryClass categoryEntry in m_categoryEntryDicionary[eraKey])
                {
                    j++;
                    int entryCounter = 0;
                    bool categoryNew = false;
                    foreach (CodexEntryClass entry in m_entryDicionary[eraKey][(int) categoryEntry.category])
                    {
                        // There is no entitlement check here; unlocked reflects LocalStorage
                        // alone.
                        entry.unlocked =
                            LocalStorage.Instance.CodexEntryIsUnlocked(
                                m_entryDicionary[eraKey][(int) categoryEntry.category][entryCounter].entry.GameID,
                                out m_entryDicionary[eraKey][(int) categoryEntry.category][entryCounter].read);


                        // Locked pages never mark their category or era as new.
                        if (entry.unlocked)
                        {
                            if (entry.read)
                            {
                                entry.correspondingTab.readMarker.gameObject.SetActive(false);
                            }
                            else
                            {
                                categoryNew = true;
                                eraNew = true;
                                entry.correspondingTab.readMarker.gameObject.SetActive(true);
                                // Later pages in this category are still refreshed in this pass.
                            }
                        }

                        if (entry.read)
                        {
                             entry.correspondingTab.readMarker.enabled = false;
                        }
                        if (!entry.read)
                        {
                            entry.correspondingTab.readMarker.enabled = true;
                        }
                        ++entryCounter;
                    }
                    // categoryNew is true if any unlocked page in this category is unread.
                    categoryEntry.correspondingTab.readMarker.gameObject.SetActive(categoryNew);
                }
                // eraNew is true if any category of this era had an unlocked unread page.
                m_eraEntryDictionary[eraKey].correspondingTab.readMarker.gameObject.SetActive(eraNew);
            }
        }

        /// <summary>
        /// Reads every codex definition from the game database and skips obsolete ones. It builds a
        /// record with lock and read state for each remaining definition, then files it by
        /// structure type: era overviews into m_eraEntryDictionary, category overviews into
        /// m_categoryEntryDicionary, detail pages into m_entryDicionary. Records of any other
        /// structure type stay only in m_codexEntryClassList.
        /// </summary>
        private void GetData()
        {
            List<KeyValuePair<GameID, DBEntry>> codexEntities = Main.Instance.GameDB.GetItems<CodexDefinition>();

            m_codexEntryClassList = new List<CodexEntryClass>();
            // counter only advances for kept definitions, so it always indexes the record just
            // added.
            int counter = 0;

            foreach (KeyValuePair<GameID, DBEntry> keyValuePair in codexEntities)
            {
                if (keyValuePair.Value.Status == DBEntry.EStatus.Obsolete)
                {
                    continue;
                }

                bool entitlementOk = false;

                m_codexEntryClassList.Add(new CodexEntryClass());
                m_codexEntryClassList[counter].entry = (CodexDefinition) keyValuePair.Value;

                m_codexEntryClassList[counter].era = m_codexEntryClassList[counter].entry.Age;
                m_codexEntryClassList[counter].category = m_codexEntryClassList[counter].entry.EntryType;
                m_codexEntryClassList[counter].structure = m_codexEntryClassList[counter].entry.StructureType;
                m_codexEntryClassList[counter].entitlementGameID = m_codexEntryClassList[counter].entry.ReqEntitlementID;

                // Passes when the profile holds the entitlement or none is required; here
                // HasEntitlement is called before the Invalid check.
                entitlementOk = Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.
                    HasEntitlement(m_codexEntryClassList[counter].entitlementGameID.Guid) ||
                    m_codexEntryClassList[counter].entitlementGameID == GameID.Invalid;

                m_codexEntryClassList[counter].unlocked = 
                    LocalStorage.Instance.CodexEntryIsUnlocked(
                        m_codexEntryClassList[counter].entry.GameID,
                        out m_codexEntryClassList[counter].read)
                    && entitlementOk;

                m_codexEntryClassList[counter].sortId = m_codexEntryClassList[counter].entry.SortId;

                AcierProtocol.EEra era = m_codexEntryClassList[counter].era;
                CodexDefinition.EEntryType category = m_codexEntryClassList[counter].category;
                CodexDefinition.EStructureType structure = m_codexEntryClassList[counter].structure;

                // Created for every kept definition whatever its structure, so the lookups in
                // CreateElements and both status passes find a list for each category overview.
                if (!m_entryDicionary.ContainsKey((int) era))
                {
                    m_entryDicionary.Add((int) era, new BBDictionary<int, BBList<CodexEntryClass>>());
                }
                if (!m_entryDicionary[(int) era].ContainsKey((int) category))
                {
                    m_entryDicionary[(int) era].Add((int) category, new BBList<CodexEntryClass>());
                }

                if (structure == CodexDefinition.EStructureType.EraOverview)
                {
                    // Add expects a single era overview per era.
                    m_eraEntryDictionary.Add((int) era, m_codexEntryClassList[counter]);
                }
                if (structure == CodexDefinition.EStructureType.CategoryOverview)
                {
                    if (!m_categoryEntryDicionary.ContainsKey((int) era))
                    {
                        m_categoryEntryDicionary.Add((int) era, new BBList<CodexEntryClass>());
                    }
                    m_categoryEntryDicionary[(int) era].Add(m_codexEntryClassList[counter]);
                }
                if (structure == CodexDefinition.EStructureType.DetailPage)
                {
                    m_entryDicionary[(int) era][(int) category].Add(m_codexEntryClassList[counter]);
                }

                ++counter;
            }
        }



        /// <summary>
        /// Instantiates the tab hierarchy: an era tab under RootContainer for each era overview, a
        /// category tab in that era tab's sub-table for each of its category overviews, and an
        /// entry tab in the category tab's sub-table for each matching detail page. Each tab
        /// receives its definition and GameID, and each record receives its tab.
        /// </summary>
        private void CreateElements()
        {
            // Keys are stored as int; they are cast back to the era enum here and cast to int
            // again for each lookup.
            foreach (AcierProtocol.EEra era in m_eraEntryDictionary.Keys)
            {
                // CREATE ERA TAB:
                GenericTab eraTab = (GenericTab) Instantiate(EraTabPrefab, Vector3.zero, Quaternion.identity);
                // Scale and local position are reset after parenting so the prefab sits at the
                // container's origin until the table repositions it.
                eraTab.transform.parent = RootContainer.transform;
                eraTab.transform.localScale = Vector3.one;
                eraTab.transform.localPosition = Vector3.zero;

                m_allTabs.Add(eraTab);
                m_eraTabs.Add(eraTab);

                eraTab.data = m_eraEntryDictionary[(int) era].entry;
                eraTab.GameId = m_eraEntryDictionary[(int) era].entry.GameID;
                m_eraEntryDictionary[(int) era].correspondingTab = eraTab;

                int counter = 0;
                // counter follows the foreach position, so the record indexed below is
                // categoryEntry itself.
                foreach (CodexEntryClass categoryEntry in m_categoryEntryDicionary[(int) era])
                {
                    // CREATE CATEGORY TAB:
                    GenericTab categoryTab = (GenericTab) Instantiate(CategoryTabPrefab, Vector3.zero, Quaternion.identity);
                    categoryTab.transform.parent = eraTab.SubTabContainer.transform;
                    categoryTab.transform.localScale = Vector3.one;
                    categoryTab.transform.localPosition = Vector3.zero;

                    m_allTabs.Add(categoryTab);
                    m_categoryTabs.Add(categoryTab);

                    categoryTab.data = m_categoryEntryDicionary[(int) era][counter].entry;
                    m_categoryEntryDicionary[(int) era][counter].correspondingTab = categoryTab;

                    categoryTab.GameId = m_categoryEntryDicionary[(int) era][counter].entry.GameID;
                    ++counter;

                    int entryCounter = 0;
                    foreach (CodexEntryClass entry in m_entryDicionary[(int) era][(int) categoryEntry.category])
                    {
                        // CREATE ENTRY TAB:
                        GenericTab entryTab = (GenericTab) Instantiate(EntryTabPrefab, Vector3.zero, Quaternion.identity);
                        entryTab.transform.parent = categoryTab.SubTabContainer.transform;
                        entryTab.transform.localScale = Vector3.one;
                        entryTab.transform.localPosition = Vector3.zero;

                        m_allTabs.Add(entryTab);
                        m_entryTabs.Add(entryTab);

                        entryTab.data = entry.entry;
                        entry.correspondingTab = entryTab;
                        entryTab.GameId = entry.entry.GameID;

                        // Marker states set here are provisional: m_elementsCreated is still false
                        // after a build, so UpdateLockedAndReadStatus rewrites them on the next
                        // activation.
                        if (entry.unlocked)
                        {
                            entryTab.backGround.color = new Color32(103, 193, 255, 255);
                            entryTab.GetComponent<BoxCollider>().enabled = true;

                            if (entry.read)
                            {
                                entryTab.readMarker.gameObject.SetActive(false);
                                categoryTab.readMarker.gameObject.SetActive(false);
                                eraTab.readMarker.gameObject.SetActive(false);
                            }

                            if (!entry.read)
                            {
                                entryTab.readMarker.gameObject.SetActive(true);
                                categoryTab.readMarker.gameObject.SetActive(true);
                                eraTab.readMarker.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            // Locked pages get the dimmer colour, a disabled collider so they take
                            // no clicks, and no marker.
                            entryTab.backGround.color = new Color32(60, 83, 124, 255);
                            entryTab.GetComponent<BoxCollider>().enabled = false;
                            entryTab.readMarker.gameObject.SetActive(false);
                        }

                        if (entry.read)
                        {
                            entryTab.readMarker.enabled = false;
                        }
                        if (!entry.read)
                        {
                            entryTab.readMarker.enabled = true;
                        }
                        ++entryCounter;
                    }
                    // Each sub-table is laid out only after all its children exist.
                    categoryTab.SubTabContainer.Reposition();
                }
                eraTab.SubTabContainer.Reposition();
            }


            // Sorting by name is set before UnwrapData renames the tabs, and the root table is
            // repositioned last so it uses the new names.
            RootContainer.sorting = UITable.Sorting.Alphabetic;
            UnwrapData();
            RootContainer.Reposition();
        }

        /// <summary>
        /// Names each tab by its zero-padded sort id and sets its header text. Padding to three
        /// digits makes name order match numeric order: SortId 7 becomes "007" and sorts before
        /// "012". Ids of 1000 or more get four digits and sort as text, e.g. "1000" before "999".
        /// </summary>
        private void UnwrapData()
        {
            for (int i = 0; i < m_allTabs.Count; i++)
            {
                CodexDefinition currentCodexEntry = m_allTabs[i].data;
                GenericTab currentTab = m_allTabs[i];

                currentTab.name = currentTab.data.SortId.ToString("D3");

                // When the localization key is missing, the header falls back to the definition's
                // name with a visible "(Key Missing)" suffix.
                if (Assets.Scripts.UI.Localization.LocalizationManager.Instance.HasKey((Assets.Scripts.UI.Localization.StringId) currentCodexEntry.HeaderLocaKey.Key))
                {
                    currentTab.Header.text = Assets.Scripts.UI.Localization.LocalizationManager.Instance.Get((Assets.Scripts.UI.Localization.StringId) currentCodexEntry.HeaderLocaKey.Key, null);
                }
                else
                {
                    currentTab.Header.text = currentCodexEntry.Name + "      (Key Missing)";
                }
            }
        }

        /// <summary>
        /// Destroys every tab GameObject and empties all tab lists and lookup dictionaries, so
        /// GetData and CreateElements can rebuild from nothing. The Unity object check skips tabs
        /// already destroyed; m_codexEntryClassList is replaced by GetData instead.
        /// </summary>
        private void ClearDict()
        {
            for (int i = 0; i < m_allTabs.Count; i++)
            {
                if (m_allTabs[i])
                {
                    Destroy(m_allTabs[i].gameObject);
                }
            }

            m_allTabs.Clear();
            m_eraTabs.Clear();
            m_categoryTabs.Clear();
            m_entryTabs.Clear();
            m_eraEntryDictionary.Clear();
            m_categoryEntryDicionary.Clear();
            m_entryDicionary.Clear();
        }
    }
}
