/*
 * Drives the inventory grid: it wraps the profile's inventory elements into grid items, filters
 * and sorts them, and pushes the result into a recycling wrap view. Screen data events, profile
 * inventory updates, shop purchases and equip callbacks trigger either a full reload through
 * UpdateInventory or an in-place view refresh through UpdateList. Filter changes instead run the
 * co_UpdateInventory coroutine, which animates the swap while m_isAnimatingWrapper routes wrapper
 * updates to the pending list. Selection is tracked by m_currentItemView and m_currentIndex and is
 * kept in step with the details popup's open and close callbacks. PreInitSortingComparer must run
 * before Initialize, and Initialize must run before Clear.
 */
using SolraDor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    using Animation = UnityEngine.Animation;
    public class UIInventoryHandler : UIScreenChild, IInitialized<UIInventoryScreenData>
    {
        /// <summary>
        /// Clip name for the whole-grid animation played by m_animation during a filter swap.
        /// </summary>
        private const string k_updateInventoryTrack = "UpdateInventory";
        /// <summary>
        /// Clip name sampled and tweened on each visible child during a filter swap.
        /// </summary>
        private const string k_updateItemTrack = "ItemSwap";

        [SerializeField, CheckAssigned]
        private UIExtendedLabel m_sizeLabel;

        [SerializeField, CheckAssigned]
        private UIExtendedWrapContent m_wrapper;

        [SerializeField, CheckAssigned]
        private UIInventoryFilter m_filter;

        [SerializeField, CheckAssigned]
        private UIInfoPopup m_detailsPopup;

        [SerializeField, CheckAssigned]
        private UIInventoryBlocker m_blocker;

        [SerializeField, CheckAssigned]
        private BBTweenAnimation m_updateTween;

        [SerializeField, CheckAssigned]
        private Animation m_animation;

        [SerializeField, CheckAssigned]
        private UIPanel m_scrollViewPanel;

        /// <summary>
        /// While true, OnUpdateItem fills views from m_pendingItems through Prepare instead of from
        /// the visible inventory.
        /// </summary>
        private bool m_isAnimatingWrapper;
        /// <summary>
        /// While true, OnUpdateItem ignores wrapper callbacks, so that resetting the scroll
        /// position or changing the count does not redraw views mid-swap.
        /// </summary>
        private bool m_isIgnoreWrapperUpdate;
        private UIInventoryScreenData m_data;
        private UIInventoryItemView m_currentItemView;
        private UIInventoryBlocker.BlockerHandle m_fullBlocker;
        /// <summary>
        /// Holds the comparer from PreInitSortingComparer until Initialize moves it into the screen
        /// data.
        /// </summary>
        private ItemCompareBase m_tmpSortingComparer;
        private InventoryItem m_tutorialItem;

        private readonly List<InventoryItemBase> m_items = new List<InventoryItemBase>();
        /// <summary>
        /// List built for the next visible inventory; during an animated swap, views read from it
        /// before it is committed.
        /// </summary>
        private List<InventoryItemBase> m_pendingItems = new List<InventoryItemBase>();

        /// <summary>
        /// Visible-list index of the selected item; -1 means nothing is selected.
        /// </summary>
        private int m_currentIndex = -1;

        private CompareItemGroups m_sortItemGroups = new CompareItemGroups();

        public event Action<UIInventoryItemView> OnSelectedItemsChange;
        public event Action OnVisibleInventoryChange;
        /// <summary>
        /// Localized template for the space label, filled from s_sizeMapper.
        /// </summary>
        private static readonly StringId s_inventorySpaceId = new StringId(6540);

        /// <summary>
        /// Static and shared, so each UpdateInventorySpace call overwrites the three values before
        /// formatting.
        /// </summary>
        private static readonly StringMapper s_sizeMapper = new StringMapper
                                                            {
                                                                { "used_space", 0 },
                                                                { "free_space", 0 },
                                                                { "total_space", 0 },
                                                            };

        public UIInventoryItemView CurrentItemView
        {
            get { return m_currentItemView; }
        }

        public UIInventoryScreenData ScreenData
        {
            get { return m_data; }
        }

        private bool ShowArrows
        {
            get
            {
                // True only when the popup's indicator points at the selected view's transform and
                // that view is still marked selected.
                return (m_currentItemView != null) && (m_detailsPopup.IndicatorTarget != null) &&
                       (m_detailsPopup.IndicatorTarget == m_currentItemView.transform) &&
                       m_currentItemView.Selected;
            }
        }

        private InventoryItem TutorialItem
        {
            // Returns the tutorial item only while the forge tutorial category is active, and null
            // otherwise, so GetActiveItems adds it only during that tutorial.
            get { return !SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25Forge) ? null : m_tutorialItem; }
            set
            {
                m_tutorialItem = value;
                // Setting a non-null item rebuilds both the pending and visible lists at once,
                // without animation. Setting null rebuilds nothing, so the item stays shown until
                // the next update.
                if (value != null)
                {
                    m_pendingItems = GetActiveItems();
                    UpdateItems(GetActiveItems());
                }
            }
        }

        public void SetTutorialItem(InventoryElement _inventoryelement)
        {
            TutorialItem = new InventoryItem(_inventoryelement, m_detailsPopup, m_data);
        }

        public void ResetTutorialItem()
        {
            TutorialItem = null;
        }

        public void PreInitSortingComparer(ItemCompareBase _sortingComparer)
        {
            // Must be called before Initialize, which moves this comparer into the screen data and
            // clears it; without it, CurrentSorting is set to null.
            m_tmpSortingComparer = _sortingComparer;
        }

        public void Initialize(UIInventoryScreenData _data)
        {
            m_data = _data;

            // Sorting is handed over here so that the first GetActiveItems call in UpdateInventory
            // sorts with it.
            m_data.CurrentSorting = m_tmpSortingComparer;
            m_tmpSortingComparer = null;

            m_filter.Initialize(_data);

            m_data.OnFilterChange += OnFilterChange;
            m_data.OnStateChanged += OnStateChanged;
            m_data.OnAddedToForge += OnAddedToForge;
            m_data.OnRemovedFromForge += OnRemovedFromForge;
            m_data.OnForgeCleared += OnForgeCleared;

            // Subscribes to shop purchases so OnShopItemPurchased can react to blueprints bought
            // while the forge is open.
            Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper.OnPurchasedEvent += OnShopItemPurchased;
            ItemInfoPopupHelper.OnEquipedItemCallback.Add(OnEquipItem);

            // Closes the popup and clears any stale selection before the first load.
            RemoveSelection();
            UpdateInventory();

            // Widens the scroll view panel by 50 units on each side, relative to its current
            // anchors.
            m_scrollViewPanel.leftAnchor.absolute -= 50;
            m_scrollViewPanel.rightAnchor.absolute += 50;
        }

        public void Clear()
        {
            // Mirrors the subscriptions made in Initialize; m_data is still needed here, so it is
            // nulled only afterwards.
            m_data.OnFilterChange -= OnFilterChange;
            m_data.OnStateChanged -= OnStateChanged;
            m_data.OnAddedToForge -= OnAddedToForge;
            m_data.OnRemovedFromForge -= OnRemovedFromForge;
            m_data.OnForgeCleared -= OnForgeCleared;

            ItemInfoPopupHelper.OnEquipedItemCallback.Remove(OnEquipItem);

            // Sorting is reset before the data reference is dropped.
            m_data.ResetSorting();
            m_data = null;

            m_filter.Clear();
            m_items.Clear();

            // Empties the tween's animation list so it no longer holds child animations from the
            // last swap.
            m_updateTween.SetAnimationList(new Animation[0], string.Empty);
            m_updateTween.enabled = false;

            m_currentIndex = -1;
            m_isAnimatingWrapper = false;
            m_isIgnoreWrapperUpdate = false;

            // The shop helper is reached through a null-checked chain, so Clear still completes if
            // the scene data or shop details are gone.
            if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.ShopDetails != null)
            {
                if (Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper != null)
                {
                    Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper.OnPurchasedEvent -= OnShopItemPurchased;
                }
            }
        }

        public void RemoveSelection(bool _closePopup = true)
        {
            // When the popup is kept open, the before-close handler is called directly, so
            // selection, index and forge preview are reset just as on a close.
            if (_closePopup)
            {
                m_detailsPopup.Close();
            }
            else
            {
                OnBeforePopupCloseCallback();
            }
        }

        protected override void OnScreenInit()
        {
            // Caches the full-screen blocker that co_UpdateInventory turns on during the swap
            // animation.
            m_fullBlocker = m_blocker.GetBlocker(UIInventoryBlocker.EBlocker.Full);

            // The tween ignores its parent.
            m_updateTween.IgnoreParent = true;

            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);

            m_sizeLabel.text = string.Empty;

            // Handlers are attached before m_wrapper.Init so that views created during
            // initialization already get their click hook.
            m_wrapper.OnItemCreated += OnItemCreated;
            m_wrapper.OnUpdateItem += OnUpdateItem;

            m_wrapper.Init();
        }

        private void OnItemCreated(Transform _transform)
        {
            // Ensures every recycled view has a UIInventoryScrollItem, whose Index OnItemClicked
            // reads to map the view back to the visible list.
            NGUITools.AddMissingComponent<UIInventoryScrollItem>(_transform.gameObject);

            UIInventoryItemView itemView = _transform.GetComponent<UIInventoryItemView>();
            itemView.Init();
            itemView.OnViewClicked += OnItemClicked;
        }

        private void OnUpdateItem(Transform _transform, int _index)
        {
            // Three modes: skip while the coroutine resets scroll or count, prepare from the
            // pending list while animating, otherwise render from the visible inventory.
            if (m_isIgnoreWrapperUpdate)
            {
                return;
            }

            if (m_isAnimatingWrapper)
            {
                UpdateAnimatedItemAtIndex(_transform, _index);
            }
            else
            {
                UpdateItemAtIndex(_transform, _index);
            }
        }

        protected override void OnScreenDestroy()
        {
            EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);

            m_wrapper.OnItemCreated -= OnItemCreated;
            m_wrapper.OnUpdateItem -= OnUpdateItem;

            // Detaches the click handler from each child created by OnItemCreated, skipping
            // destroyed children or those without a view.
            if (m_wrapper.Children != null)
            {
                for (int i = 0; i < m_wrapper.Children.Count; i++)
                {
                    Transform child = m_wrapper.Children[i];
                    if (child != null)
                    {
                        UIInventoryItemView itemView = child.GetComponent<UIInventoryItemView>();
                        if (itemView != null)
                        {
                            itemView.OnViewClicked -= OnItemClicked;
                        }
                    }
                }
            }
        }

        private void OnScreenActivate()
        {
            // These subscriptions exist only while the screen is active; OnScreenDeActivate
            // removes the same set.
            Singleton<StateManager>.Instance.ProfileManager.OnInventoryUpdate += OnInventoryUpdate;
            m_detailsPopup.OnBeforePopupCloseCallback += OnBeforePopupCloseCallback;
            m_detailsPopup.OnPopupClosedCallback += OnPopupClosedCallback;
            m_detailsPopup.OnPopupOpenedCallback += OnPopUpOpenedCallback;
            m_filter.OnFilterOpen += OnFilterOpen;
            Singleton<StateManager>.Instance.ProfileManager.OnAssassinChange.Add(OnAssassinChange);
        }

        private void OnScreenDeActivate()
        {
            Singleton<StateManager>.Instance.ProfileManager.OnInventoryUpdate -= OnInventoryUpdate;
            m_detailsPopup.OnBeforePopupCloseCallback -= OnBeforePopupCloseCallback;
            m_detailsPopup.OnPopupClosedCallback -= OnPopupClosedCallback;
            m_detailsPopup.OnPopupOpenedCallback -= OnPopUpOpenedCallback;
            m_filter.OnFilterOpen -= OnFilterOpen;
            Singleton<StateManager>.Instance.ProfileManager.OnAssassinChange.Remove(OnAssassinChange);

            // Leaving the screen ends any swap mode and drops the wrapped items; they are rebuilt
            // by the next UpdateInventory.
            m_isAnimatingWrapper = false;
            m_isIgnoreWrapperUpdate = false;

            m_items.Clear();
            m_pendingItems = null;
        }

        private void OnForgeCleared()
        {
            // A cleared forge changes which items are available, so the whole list is reloaded and
            // re-filtered.
            UpdateInventory();
        }

        private void OnRemovedFromForge(InventoryElement _inventoryElement, int _index)
        {
            // Only redraws the existing views in place; the item list and its order stay the same.
            UpdateList();
        }

        private void OnAddedToForge(InventoryElement _inventoryElement, int _index)
        {
            UpdateList();
            // Adding an item to the forge also drops the current selection; removing one does not.
            ClearSelection();
        }

        private void OnAssassinChange(params object[] _params)
        {
            m_detailsPopup.Close();
            UpdateList();
        }

        private void UpdateList()
        {
            // Refreshes every child view without rebuilding the list, for changes that affect only
            // how items look.
            foreach (Transform child in m_wrapper.Children)
            {
                UIInventoryItemView itemView = child.GetComponent<UIInventoryItemView>();
                itemView.UpdateView();
            }
        }

        private void OnStateChanged(UIInventoryScreenData.StateChangeData _stateChangeData)
        {
            // Closes the popup first, then clears the selected view reference.
            RemoveSelection();
            ClearSelection();
        }

        private void OnFilterOpen()
        {
            m_detailsPopup.Close();
        }

        private void OnShopItemPurchased(params object[] _params)
        {
            // The first parameter is the purchased shop item id; the handler acts only in the
            // forge state.
            string shopItemId = (string)_params[0];
            if (m_data.State == UIInventoryScreenData.EScreenState.Forge)
            {
                Screens.ShopScreen.UIShopDetails shopDetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;

                Screens.ShopScreen.ShopCategoryNode shopCategoryNode = shopDetails.CategoryRootNode;

                Screens.ShopScreen.ShopItemNode shopItemNode = shopCategoryNode.GetShopItemById(shopItemId);
                // Only the first loot template of the payout is checked for a blueprint.
                if (shopItemNode.ShopBundle.payout != null && shopItemNode.ShopBundle.payout.lootTemplates.Length > 0)
                {
                    LootTemplate.BlueprintTemplate blueprintLootTemplate = shopItemNode.ShopBundle.payout.lootTemplates[0].blueprintTemplate;
                    if (blueprintLootTemplate != null)
                    {
                        EBlueprintType type = blueprintLootTemplate.type;

                        InventoryElement blueprintFirstInventoryElement = null;
                        for (int i = 0; i < m_items.Count; i++)
                        {
                            // Chooses the matching-type blueprint with the smallest stack: for
                            // stacks of 5 then 2, the second wins because 5 > 2. If the forge is
                            // empty, nothing matches and null is sent.
                            if (m_items[i].Element.IsBlueprint() && m_items[i].Element.blueprintData.type == type && !m_data.IsForgeEmpty)
                            {
                                if (blueprintFirstInventoryElement == null || blueprintFirstInventoryElement.stackSize > m_items[i].Element.stackSize)
                                {
                                    blueprintFirstInventoryElement = m_items[i].Element;
                                }
                            }
                        }

                        // Passes the chosen element, possibly null, to the add-to-forge callback.
                        ItemInfoPopupHelper.OnAddToForgeCallback.Trigger(null, blueprintFirstInventoryElement);
                    }
                }
            }
        }

        private void OnInventoryUpdate(InventoryElement[] _new, InventoryElement[] _old, int _newSize, int _oldSize)
        {
            // Reloads only when the inventory size changed or the element lists differ under
            // CompareItems, that is by id or stack size.
            if (_newSize != _oldSize || !_old.ArrayEqual(_new, CompareItems))
            {
                UpdateInventory();
            }
        }

        private void OnItemClicked(UIInventoryItemView _view)
        {
            int lastIndex = m_currentIndex;
            // The clicked view's stored scroll index identifies its item; the previous item is
            // looked up at m_currentIndex, which may be -1.
            int currentIndex = _view.GetComponent<UIInventoryScrollItem>().Index;

            m_data.VisibleInventory.TryGet(lastIndex, out InventoryItemBase lastItemBase);
            m_data.VisibleInventory.TryGet(currentIndex, out InventoryItemBase currentItemBase);

            // When the click yields a selection, it becomes current; otherwise the index is reset
            // and the popup closed.
            if (UpdateSelection(_view, m_currentItemView, currentItemBase, lastItemBase))
            {
                m_currentIndex = currentIndex;
                m_currentItemView = _view;
                m_currentItemView.UpdateView();
            }
            else
            {
                m_currentIndex = -1;
                m_detailsPopup.Close();
            }

            // Listeners get the current view, which may be the earlier one when the click selected
            // nothing.
            if (OnSelectedItemsChange != null)
            {
                OnSelectedItemsChange(m_currentItemView);
            }
        }

        private bool UpdateSelection(UIInventoryItemView _newItemView, UIInventoryItemView _oldItemView, InventoryItemBase _newItemBase,
                                     InventoryItemBase _oldItemBase)
        {
            // Click on the same view
            // Deselect
            if (_newItemView == _oldItemView && _newItemBase.Selectable)
            {
                // Clicking the already selected view unselects it and returns false, so the caller
                // resets m_currentIndex.
                _oldItemView.Selected = false;

                m_detailsPopup.Close();

                return false;
            }

            // Clickable items run their own click action, such as opening a popup, before
            // selection is decided; the view is then refreshed.
            if (_newItemBase.Clickable)
            {
                _newItemBase.Clicked(_newItemView.transform);
                _newItemView.UpdateView();
            }

            if (_newItemBase.Selectable)
            {
                // The old view is unmarked only if it still shows the selected index, because
                // recycled views may now show another item.
                if (_oldItemView != null && _oldItemBase != null && _oldItemView.Index == m_currentIndex)
                {
                    _oldItemView.Selected = false;
                }

                _newItemView.Selected = true;

                if (_newItemBase.Element != null)
                {
                    // Selecting an item with an element marks it as seen in local storage;
                    // elementless slots close the popup instead.
                    SolraDor.Utils.Singleton<LocalStorage>.Instance.ItemSetSeen(_newItemBase.Element.id, true);
                }
                else
                {
                    m_detailsPopup.Close();
                }


                // Always true here, since this branch runs only for selectable items.
                return _newItemBase.Selectable;
            }

            // A non-selectable click closes the open popup when there was a previous item, closes
            // the filter, and yields no selection.
            if (_oldItemView != null && _oldItemBase != null)
            {
                m_detailsPopup.Close();
            }

            m_filter.Close();

            return false;
        }

        private void OnPopUpOpenedCallback()
        {
            // An opening popup closes the filter; BuyBluePrintSlot also gets this handler.
            m_filter.Close();
        }

        private void OnPopupClosedCallback()
        {
            ClearSelection();
            m_currentIndex = -1;
        }

        private void OnBeforePopupCloseCallback()
        {
            ClearSelection();
            m_currentIndex = -1;
            // Besides the selection, the forge grid preview is hidden when the popup begins to
            // close.
            m_data.HideForgeGridPreview();
        }

        private void OnFilterChange()
        {
            ClearSelection();
            m_currentIndex = -1;
            // Filter changes use the animated swap instead of the immediate UpdateItems path.
            StartCoroutine(co_UpdateInventory());
        }

        private void OnEquipItem(params object[] _params)
        {
            // Parameters 1 to 3 are the element to equip, the element to unequip and the equipped
            // flag; index 0 is not read.
            InventoryElement toEquipInventoryElement = _params[1] as InventoryElement;
            InventoryElement toUnEquipInventoryElement = _params[2] as InventoryElement;
            bool equipped = (bool)_params[3];

            m_data.ItemEquipped(toEquipInventoryElement, toUnEquipInventoryElement, equipped);
        }

        private void UpdateItems(List<InventoryItemBase> _elements)
        {
            // Replaces the visible list and resizes the wrapper at once, without animation, then
            // scrolls back to the start.
            m_data.VisibleInventory = _elements;

            m_wrapper.ItemCount = _elements.Count;
            m_wrapper.WrapScrollView.ResetPosition();

            if (OnVisibleInventoryChange != null)
            {
                OnVisibleInventoryChange();
            }
        }

        private void ClearSelection()
        {
            if (m_currentItemView != null)
            {
                // The view is unmarked only if it still shows the selected index.
                if (m_currentIndex == m_currentItemView.Index)
                {
                    m_currentItemView.Selected = false;
                }

                m_currentItemView = null;
            }
        }

        private List<InventoryItemBase> GetActiveItems()
        {
            // Keeps only items that pass the current filter predicate.
            List<InventoryItemBase> items = m_items.FindAll(m_data.CurrentFilter);

            if (m_data.State == UIInventoryScreenData.EScreenState.Inventory)
            {
                ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;
                // Delegates wrapping the same static method compare equal, so this detects the
                // FilterAll filter even though a new Predicate instance is built here.
                if (m_data.CurrentFilter == new Predicate<InventoryItemBase>(ItemFilters.FilterAll))
                {
                    // In the unfiltered inventory view, free space shows as placeholders: with 3
                    // free slots and room to expand, 3 empty items and 1 buy slot are appended.
                    for (int i = 0; i < profileManager.InventoryFreeSpace; i++)
                    {
                        items.Add(new EmptyInventoryItem(m_data));
                    }

                    if (profileManager.CanExpandInventory)
                    {
                        items.Add(new BuyInventorySlot(m_data));
                    }
                }
            }
            else if (m_data.State == UIInventoryScreenData.EScreenState.Forge)
            {
                // The forge view always appends a buy-blueprint slot, which the forge filters
                // keep.
                items.Add(new BuyBluePrintSlot(m_data, OnPopUpOpenedCallback));
            }

            if (TutorialItem != null)
            {
                items.Add(TutorialItem);
            }

            // Sorting runs after all extra entries are added, so placeholders and slots take their
            // place through the group comparer.
            m_sortItemGroups.ItemCompare = m_data.CurrentSorting;
            items.Sort(m_sortItemGroups);

            return items;
        }

        private void LoadInventory()
        {
            // Rebuilds the wrapped items from the profile on every load; earlier item objects are
            // dropped.
            m_items.Clear();

            InventoryElement[] items = Singleton<StateManager>.Instance.ProfileManager.Profile.Inventory.elements;
            for (int i = 0; i < items.Length; i++)
            {
                m_items.Add(new InventoryItem(items[i], m_detailsPopup, m_data));
            }

            UpdateItems(GetActiveItems());

            // The scroll position is reset here again, after UpdateItems has already reset it
            // once.
            m_wrapper.WrapScrollView.ResetPosition();
        }

        private void UpdateInventory()
        {
            // When the screen data forbids updates, selection and list stay unchanged.
            if (m_data.CanUpdateInventory)
            {
                // Selection is cleared first, because the reload replaces the items its index
                // points to.
                ClearSelection();
                m_currentIndex = -1;

                LoadInventory();
                UpdateInventorySpace();
            }
        }

        private void UpdateInventorySpace()
        {
            ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;

            s_sizeMapper["free_space"] = LocalizationManager.Instance.GetInteger(profileManager.InventoryFreeSpace);
            s_sizeMapper["used_space"] = LocalizationManager.Instance.GetInteger(profileManager.InventoryUsage);
            s_sizeMapper["total_space"] = LocalizationManager.Instance.GetInteger(profileManager.InventorySize);

            // The label turns the negative text color once no free space is left.
            m_sizeLabel.color = profileManager.InventoryFreeSpace > 0 ? Color.white : (Color)UIDataMapper.UITextColors.NegativeColor;
            m_sizeLabel.text = LocalizationManager.Instance.Get(s_inventorySpaceId, s_sizeMapper);
        }

        public int GetItemIndexByTechnicalName(string _technicalName)
        {
            if (m_data.VisibleInventory == null)
            {
                return -1;
            }

            for (int i = 0; i < m_data.VisibleInventory.Count; i++)
            {
                InventoryItemBase inventoryItemBase = m_data.VisibleInventory[i];
                // Returns the first visible index whose element has this technical name, skipping
                // slots without an element, or -1 if none match.
                if (inventoryItemBase.Element != null && inventoryItemBase.Element.technicalName.Equals(_technicalName))
                {
                    return i;
                }
            }

            return -1;
        }

        public int GetItemIndexOfBuyBluePrintSlot()
        {
            if (m_data.VisibleInventory == null)
            {
                return -1;
            }

            for (int i = 0; i < m_data.VisibleInventory.Count; i++)
            {
                InventoryItemBase inventoryItemBase = m_data.VisibleInventory[i];
                // Looks for the buy-blueprint slot by type, since it has no element to match on.
                if (inventoryItemBase is BuyBluePrintSlot)
                {
                    return i;
                }
            }

            return -1;
        }

        public int GetItemIndexThatCanBeAddedToForge()
        {
            if (m_data.VisibleInventory == null)
            {
                // Returns 0 when no visible list exists, and -1 when no entry matches.
                return 0;
            }

            for (int i = 0; i < m_data.VisibleInventory.Count; i++)
            {
                InventoryItemBase inventoryItemBase = m_data.VisibleInventory[i];
                InventoryItem inventoryItem = inventoryItemBase as InventoryItem;
                // Only real inventory items count, and only if clickable, forgeable and not
                // already in the forge.
                if (inventoryItem != null && inventoryItem.Clickable && inventoryItemBase.Element.CanBeForged() && !inventoryItem.IsInForge)
                {
                    return i;
                }
            }

            return -1;
        }

        public int GetFirstAvailableTutorialMysteryBox()
        {
            // Returns the first visible tutorial mystery box, or -1; unlike the other lookups, it
            // reads VisibleInventory without a null check.
            for (int i = 0; i < m_data.VisibleInventory.Count; i++)
            {
                InventoryItemBase inventoryItemBase = m_data.VisibleInventory[i];
                if (inventoryItemBase.Element != null && inventoryItemBase.Element.IsMysteryBox() && inventoryItemBase.Element.mysteryBoxData != null &&
                    inventoryItemBase.Element.mysteryBoxData.mysteryBoxType == EMysteryBoxType.Tutorial)
                {
                    return i;
                }
            }

            return -1;
        }

        #region Update Inventory Animation

        public IEnumerator co_UpdateInventory()
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            // Builds the new list first so that its length and contents can drive the animation
            // before it replaces the visible list.
            m_pendingItems = GetActiveItems();

            // Nothing to animate when both the old and the new list are empty.
            if (m_pendingItems.Count == 0 && m_data.VisibleInventory.Count == 0)
            {
                yield break;
            }

            // The scroll reset happens with wrapper updates ignored, so no view is redrawn in the
            // middle of the reset.
            m_isIgnoreWrapperUpdate = true;
            m_wrapper.WrapScrollView.ResetPosition();
            m_isIgnoreWrapperUpdate = false;

            // From here on, wrapper callbacks fill views from m_pendingItems.
            m_isAnimatingWrapper = true;

            // Blocks the whole screen so no clicks reach items while views are swapping.
            m_fullBlocker.On(false);
            // Takes the larger count so outgoing and incoming items both get a view: with 12
            // visible and 8 pending, 12 slots are used.
            m_wrapper.ItemCount = Mathf.Max(m_pendingItems.Count, m_data.VisibleInventory.Count);

            // Resets the grid animation to its start pose.
            m_animation.SampleAnimation(0, string.Empty);

            // Waits until the end of the frame so the wrapper has created and laid out its
            // children for the new count.
            yield return wait;

            List<Transform> children = m_wrapper.Children;
            // Only as many children as both the item count and the existing views allow are
            // animated.
            int animatedCount = Mathf.Min(m_wrapper.ItemCount, children.Count);

            List<Animation> anims = new List<Animation>(animatedCount);
            for (int i = 0; i < animatedCount; i++)
            {
                Animation anim = children[i].GetComponent<Animation>();
                anim.SampleAnimation(0, k_updateItemTrack);
                anims.Add(anim);
            }

            m_updateTween.SetAnimationList(anims.ToArray(), k_updateItemTrack);
            m_animation.Play(k_updateInventoryTrack);

            // Waits frame by frame until both the grid clip and the per-item tween have finished.
            do
            {
                yield return wait;
            } while (m_animation.IsPlaying(k_updateInventoryTrack) || m_updateTween.IsAnimating);

            m_updateTween.enabled = false;
            m_fullBlocker.Off();

            // The pending list becomes visible only after the animation, since the views already
            // show it through Prepare.
            m_data.VisibleInventory = m_pendingItems;

            // Shrinks the wrapper to the real count without redrawing views that Prepare has
            // already filled.
            m_isIgnoreWrapperUpdate = true;
            m_wrapper.ItemCount = m_pendingItems.Count;
            m_isIgnoreWrapperUpdate = false;

            // If the view is not completly filled make sure unused items don't show up
            for (int i = 0; i < m_wrapper.Children.Count; i++)
            {
                UIInventoryItemView item = m_wrapper.Children[i].GetComponent<UIInventoryItemView>();
                if (!item.gameObject.activeSelf)
                {
                    // Blanks views that the wrapper deactivated, so they no longer show stale
                    // content.
                    item.EmptyItem(AcierProtocol.Item.EItemCategory.None);
                }
            }

            // Leaves swap mode only after commit, so later wrapper callbacks read the committed
            // list.
            m_isAnimatingWrapper = false;
            if (OnVisibleInventoryChange != null)
            {
                OnVisibleInventoryChange();
            }
        }


        private void UpdateItemAtIndex(Transform _transform, int _index)
        {
            // Indices outside the visible list are ignored, leaving that view unchanged.
            if (_index >= 0 && _index < m_data.VisibleInventory.Count)
            {
                UIInventoryScrollItem inventoryScrollItem = _transform.GetComponent<UIInventoryScrollItem>();
                UIInventoryItemView inventoryItemView = _transform.GetComponent<UIInventoryItemView>();
                InventoryItemBase inventoryItemBase = m_data.VisibleInventory[_index];

                inventoryItemView.UpdateView(inventoryItemBase, _index);
                // Selection is decided by index, so recycled views do not carry over a stale
                // highlight.
                inventoryItemView.SetSelected(m_currentIndex == _index);

                // The popup arrows are refreshed on each redraw, using ShowArrows.
                m_detailsPopup.ShowArrows(ShowArrows);

                inventoryScrollItem.Index = _index;
            }
        }

        private void UpdateAnimatedItemAtIndex(Transform _transform, int _index)
        {
            // Negative indices are skipped; indices past the pending list get a null item, so
            // outgoing slots are prepared empty.
            if (_index >= 0)
            {
                UIInventoryScrollItem inventoryScrollItem = _transform.GetComponent<UIInventoryScrollItem>();
                inventoryScrollItem.Index = _index;

                UIInventoryItemView inventoryItemView = _transform.GetComponent<UIInventoryItemView>();
                InventoryItemBase inventoryItemBase = null;

                if (_index < m_pendingItems.Count)
                {
                    inventoryItemBase = m_pendingItems[_index];
                }

                inventoryItemView.Prepare(inventoryItemBase, _index);
            }
        }

        #endregion

        private static bool CompareItems(InventoryElement _lhs, InventoryElement _rhs)
        {
            // Two elements are equal for change detection when both their id and stack size match.
            return _lhs.id.Equals(_rhs.id) && _lhs.stackSize == _rhs.stackSize;
        }
    }
}
