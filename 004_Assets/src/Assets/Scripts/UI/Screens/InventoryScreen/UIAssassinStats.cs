namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    using System.Collections.Generic;
    using AcierProtocol;
    using Assets.Scripts.Mission.Definitions;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.UI.Helpers;
    using Assets.Scripts.UI.Interfaces;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Development;
    using Assets.Scripts.UI.Utils.Extensions;
    using Assets.Scripts.UI.Widget;
    using SharedBaseLib.Core;
    using SharedBaseLib.System.Extensions;
    using SolraDor.Utils;
    using UnityEngine;
    using IAvatarDefinition = Assets.Scripts.Mission.Definitions.AvatarData.IAvatarDefinition;

    /// <summary>
    /// Script responsible for displaying assassin's stats.
    /// </summary>
    public class UIAssassinStats : UIScreenChild, IInitialized<UIInventoryScreenData>
    {
        #region Users editable data

        /// <summary>
        /// Close button.
        /// </summary>
        [SerializeField]
        [CheckAssigned]
        private UIExtendedButton m_closeButton;

        /// <summary>
        /// Tab template.
        /// </summary>
        [SerializeField]
        [CheckAssigned]
        private GameObject m_tab;

        /// <summary>
        /// Header template.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private GameObject m_header;

        /// <summary>
        /// Table to hold tabs and headers.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private UITable m_table;

        /// <summary>
        /// The bounds rect.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private UIRect m_boundsRect;

        /// <summary>
        /// Scroll view.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private UIScrollView m_scrollView;

        #endregion

        #region Private data

        /// <summary>
        /// List of all tabs.
        /// </summary>
        private readonly List<GameObjectCache.GameObjectCacheEntry> m_tabs = new List<GameObjectCache.GameObjectCacheEntry>();

        /// <summary>
        /// List of all headers.
        /// </summary>
        private readonly List<GameObjectCache.GameObjectCacheEntry> m_headings = new List<GameObjectCache.GameObjectCacheEntry>();

        /// <summary>
        /// Current screen data.
        /// </summary>
        private UIInventoryScreenData m_data;

        /// <summary>
        /// Tab cache.
        /// </summary>
        private GameObjectCache m_tabCache;

        /// <summary>
        /// Header cache.
        /// </summary>
        private GameObjectCache m_headerCache;

        /// <summary>
        /// Name generator.
        /// </summary>
        private IdGenerator<UIAssassinStats> m_id;

        /// <summary>
        /// Reference to currently opened tab.
        /// </summary>
        private AssassinStatsTab m_currenTab;

        #endregion

        #region Properties

        /// <summary>
        /// Gets next name.
        /// </summary>
        private string NextName
        {
            get
            {
                // Zero-padded to three digits (7 becomes "007") so ordering by name matches
                // creation order; "009" sorts before "010". Past 999 the width grows and that
                // ordering no longer holds.
                return string.Format("{0:D3}", m_id.Next());
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Called when screen has been inited.
        /// </summary>
        protected override void OnScreenInit()
        {
            // Both caches parent their instances under the table, so every dequeued entry becomes
            // a table row.
            m_headerCache = new GameObjectCache(m_header, m_table.transform);
            m_tabCache = new GameObjectCache(m_tab, m_table.transform);

            // reserve minimal amount so we don't have to create something during load.
            m_headerCache.Reserve(2);
            m_tabCache.Reserve(16);

            // Stays hidden until Initialize activates it.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Called when screen has been destroyed.
        /// </summary>
        protected override void OnScreenDestroy()
        {
            m_headerCache.Destroy();
            m_headerCache = null;

            m_tabCache.Destroy();
            m_tabCache = null;
        }

        /// <summary>
        /// Called when screen has been initialized.
        /// </summary>
        /// <param name="_data">Data passed.</param>
        public void Initialize(UIInventoryScreenData _data)
        {
            // A non-null m_data marks this as initialized, and Clear resets it. A repeated
            // Initialize without Clear is ignored, so it cannot subscribe twice or build a second
            // set of rows.
            if (m_data != null)
            {
                // already inited
                return;
            }

            // Activated before the rows are built, because the table only acts on repositionNow
            // while the object is active.
            gameObject.SetActive(true);

            m_data = _data;

            // A new generator for each build, so row names restart.
            m_id = new IdGenerator<UIAssassinStats>();

            Singleton<StateManager>.Instance.ProfileManager.OnAssassinChange.Add(OnAssassinChange);
            Singleton<StateManager>.Instance.ProfileManager.OnInventoryUpdate += OnInventoryUpdated;
            // Rows must exist before OnAssassinChange sets the player definition and refreshes
            // them.
            SetupStats();
            OnAssassinChange();
        }

        /// <summary>
        /// Called when screen has been cleared.
        /// </summary>
        public void Clear()
        {
            // Clearing m_data lets a later Initialize run again.
            m_data = null;

            m_id = null;

            m_currenTab = null;

            m_headerCache.ReleaseAll();
            // Pooled tabs are reused. Releasing them through OnTabReleased removes the click
            // handler CreateTab added, so handlers don't pile up on reuse.
            m_tabCache.ReleaseAll(OnTabReleased);

            m_tabs.Clear();
            m_headings.Clear();

            // Drops a pending reposition callback so it cannot fire after clearing.
            m_table.onReposition = null;

            // Mirrors the subscriptions made in Initialize.
            Singleton<StateManager>.Instance.ProfileManager.OnAssassinChange.Remove(OnAssassinChange);
            Singleton<StateManager>.Instance.ProfileManager.OnInventoryUpdate -= OnInventoryUpdated;
        }

        #endregion

        #region UIScreenChild

        private void OnEnable()
        {
            // Hooked only while enabled, so a hidden panel doesn't react to the button.
            EventDelegate.Add(m_closeButton.onClick, OnCloseButtonClick);
        }

        private void OnDisable()
        {
            EventDelegate.Remove(m_closeButton.onClick, OnCloseButtonClick);
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Called when close button is clicked.
        /// </summary>
        private void OnCloseButtonClick()
        {
            m_data.State = UIInventoryScreenData.EScreenState.Inventory;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Sets up stats tab.
        /// </summary>
        private void SetupStats()
        {
            CreateList();

            // The callback is set before the reposition is requested so that it runs after the
            // first layout, when the content bounds are valid.
            m_table.onReposition = OnReposition;
            m_table.repositionNow = true;
        }

        /// <summary>
        /// Fixes up display after table has repositioned.
        /// </summary>
        private void OnReposition()
        {
            // One-shot, so later repositions keep the user's scroll position instead of snapping
            // back to the start.
            m_table.onReposition = null;
            m_scrollView.ResetPosition();
        }

        /// <summary>
        /// Creates list of stats.
        /// </summary>
        private void CreateList()
        {
            // Primary stats. Each value getter reads only the avatar definition and ignores the
            // assassin argument.
            List<AssassinStatsTab.AssassinStatData> primaryList = UIDataMapper.Instance.StatDescriptions.Where(_x => _x.Value.Primary).Select(_x => new AssassinStatsTab.AssassinStatData
            {
                Stat = (EAssassinStat)_x.Key,
                Description = (StringId)_x.Value.DescriptionId,
                IconName = _x.Value.StatTextureIdentifier,
                Name = (StringId)_x.Value.NameId,
                Primary = _x.Value.Primary,
                Factor = AssassinStatsHelper.IsFactor((EAssassinStat)_x.Key),
                GetStatsValue = (_definition, _assassin) =>
                {
                    return UIAssassinStats.GetNormalStatValue(_definition, (EAssassinStat)_x.Key);
                }
            });

            // Sorted by enum value, so row order doesn't depend on how StatDescriptions
            // enumerates.
            primaryList.Sort((l, r) =>
            {
                return l.Stat.CompareTo(r.Stat);
            });

            List<AssassinStatsTab.AssassinStatData> secondaryList = UIDataMapper.Instance.StatDescriptions.Where(_x => !_x.Value.Primary).Select(_x => new AssassinStatsTab.AssassinStatData
            {
                Stat = (EAssassinStat)_x.Key,
                Description = (StringId)_x.Value.DescriptionId,
                IconName = _x.Value.StatTextureIdentifier,
                Name = (StringId)_x.Value.NameId,
                Primary = _x.Value.Primary,
                Factor = AssassinStatsHelper.IsFactor((EAssassinStat)_x.Key),
                GetStatsValue = (_definition, _assassin) =>
                {
                    return UIAssassinStats.GetNormalStatValue(_definition, (EAssassinStat)_x.Key);
                }
            });

            secondaryList.Sort((l, r) =>
            {
                return l.Stat.CompareTo(r.Stat);
            });

            // Inserted after sorting so the power row always stays first. Its Stat is never set,
            // so sorting would misplace it.
            AddPowerStat(primaryList);

            // Creation order is display order, because rows are named in sequence: heading,
            // primary rows, heading, secondary rows.
            m_headings.Add(CreateHeading((StringId)1773));

            for (int i = 0; i < primaryList.Count; i++)
            {
                m_tabs.Add(CreateTab(primaryList[i]));
            }

            m_headings.Add(CreateHeading((StringId)1774));

            for (int i = 0; i < secondaryList.Count; i++)
            {
                m_tabs.Add(CreateTab(secondaryList[i]));
            }
        }

        /// <summary>
        /// Creates a stat tab.
        /// </summary>
        /// <param name="_data">Data to setup tab with.</param>
        /// <returns>Created game object.</returns>
        private GameObjectCache.GameObjectCacheEntry CreateTab(AssassinStatsTab.AssassinStatData _data)
        {
            // The entry may be a reused instance; its anchors, handler and selection are all reset
            // below.
            GameObjectCache.GameObjectCacheEntry entry = m_tabCache.Dequeue();

            entry.Item.name = NextName;

            UIWidget widget = entry.Item.GetComponent<UIWidget>();
            AssassinStatsTab script = entry.Item.GetComponent<AssassinStatsTab>();

            // Tabs are inset 20 on each side of the bounds rect, while headings use 0, so tabs sit
            // indented under their headings.
            widget.leftAnchor.target = m_boundsRect.transform;
            widget.leftAnchor.absolute = 20;

            widget.rightAnchor.target = m_boundsRect.transform;
            widget.rightAnchor.absolute = -20;

            // Paired with the removal in OnTabReleased.
            script.OnTabClick += OnTabSelected;
            script.Initialize(_data);
            // Every row starts deselected.
            script.Select(false, true);

            return entry;
        }

        /// <summary>
        /// Creates header.
        /// </summary>
        /// <param name="_id">Header title.</param>
        /// <returns>Created game object instance.</returns>
        private GameObjectCache.GameObjectCacheEntry CreateHeading(StringId _id)
        {
            GameObjectCache.GameObjectCacheEntry entry = m_headerCache.Dequeue();
            entry.Item.name = NextName;

            UIWidget widget = entry.Item.GetComponent<UIWidget>();
            widget.leftAnchor.target = m_boundsRect.transform;
            widget.leftAnchor.absolute = 0;

            widget.rightAnchor.target = m_boundsRect.transform;
            widget.rightAnchor.absolute = 0;

            StatsHeader script = entry.Item.GetComponent<StatsHeader>();
            script.Initialize(new StatsHeader.HeaderData
            {
                Header = _id
            });

            return entry;
        }

        /// <summary>
        /// Refreshes all stat tabs.
        /// </summary>
        private void RefreshStats()
        {
            // Fetched once and shared by every row in this refresh.
            IAvatarDefinition definition = AvatarData.Instance.GetPlayerDefinition();

            for (int i = 0; i < m_tabs.Count; i++)
            {
                m_tabs[i].Item.GetComponent<AssassinStatsTab>().Refresh(definition);
            }
        }

        /// <summary>
        /// Called when tab is selected (clicked).
        /// </summary>
        /// <param name="_tab">Tab data.</param>
        private void OnTabSelected(AssassinStatsTab _tab)
        {
            // Toggle with at most one open tab. Clicking the open tab closes it; clicking another
            // one closes the old tab and opens the new one.
            if (m_currenTab != null)
            {
                m_currenTab.Select(false);
            }

            if (m_currenTab == _tab)
            {
                m_currenTab = null;
            }
            else
            {
                m_currenTab = _tab;
                m_currenTab.Select();
            }
        }

        /// <summary>
        /// Called when tab is deactivated by cache.
        /// </summary>
        /// <param name="_gameObject">Game object that has been deactivated.</param>
        private void OnTabReleased(GameObject _gameObject)
        {
            AssassinStatsTab script = _gameObject.GetComponent<AssassinStatsTab>();

            script.OnTabClick -= OnTabSelected;
            script.Select(false, true);
        }

        /// <summary>
        /// Called when current assassin has been changed.
        /// </summary>
        /// <param name="_params">Additional parameters.</param>
        private void OnAssassinChange(params object[] _params)
        {
            // With no current assassin, rows refresh from whatever definition AvatarData already
            // holds.
            if (StateManager.Instance.ProfileManager.CurrentAssassin != null)
            {
                AvatarData.Instance.SetPlayer(StateManager.Instance.ProfileManager.CurrentAssassin);
            }

            RefreshStats();
        }

        /// <summary>
        /// Called when inventory has been updated.
        /// </summary>
        /// <param name="_newElements">New inventory elements.</param>
        /// <param name="_oldElements">Old inventory elements.</param>
        /// <param name="_newSize">New size.</param>
        /// <param name="_oldSize">Old size.</param>
        private void OnInventoryUpdated(InventoryElement[] _newElements, InventoryElement[] _oldElements, int _newSize, int _oldSize)
        {
            RefreshStats();
        }

        /// <summary>
        /// Computes stat value.
        /// </summary>
        /// <param name="_avatarDefinition">Avatar definition to compute values from.</param>
        /// <param name="_type">Type of the stat.</param>
        /// <returns>Stat value.</returns>
        private static AssassinStatsTab.AssassinStatValue GetNormalStatValue(IAvatarDefinition _avatarDefinition, EAssassinStat _type)
        {
            bool isUnlocked;
            // Passing true yields the value used as NormalValue; passing false yields BuffedValue.
            float item = AssassinStatsHelper.GetStat(_avatarDefinition, _type, true, out isUnlocked);
            float buff = AssassinStatsHelper.GetStat(_avatarDefinition, _type, false, out isUnlocked);

            return new AssassinStatsTab.AssassinStatValue
            {
                BuffedValue = buff,
                NormalValue = item
            };
        }

        /// <summary>
        /// Gets item power from assassin.
        /// </summary>
        /// <param name="_assassin">Assassin to compute item power from.</param>
        /// <returns>Item power for assassin.</returns>
        private static AssassinStatsTab.AssassinStatValue GetItemPowerValue(Assassin _assassin)
        {
            // Power has no buffed variant, so both fields carry the same total.
            return new AssassinStatsTab.AssassinStatValue
            {
                BuffedValue = _assassin.TotalItemPower(),
                NormalValue = _assassin.TotalItemPower()
            };
        }

        /// <summary>
        /// Adds power stat at the start of the list of stats.
        /// </summary>
        /// <param name="_list">List of stats.</param>
        private static void AddPowerStat(List<AssassinStatsTab.AssassinStatData> _list)
        {
            // GetStatsValue reads power from the assassin rather than the definition, unlike every
            // other row.
            _list.Insert(0, new AssassinStatsTab.AssassinStatData
            {
                Description = new StringId(7306),
                IconName = "aUI_icon_statPower",
                Name = new StringId(7305),
                Primary = true,
                Factor = false,
                GetStatsValue = (_definition, _assassin) =>
                {
                    return UIAssassinStats.GetItemPowerValue(_assassin);
                }
            });
        }

        #endregion
    }
}
