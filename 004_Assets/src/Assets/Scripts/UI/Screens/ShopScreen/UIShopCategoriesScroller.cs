/*
 * Shows the subcategories of the open shop category in a pooled, scrollable NGUI table, next to
 * advertisements and an optional AdColony entry. Init must run first: it pre-creates five pooled
 * items, sets up the advertisements and hooks panel geometry updates. UpdateShopCategories fills
 * the pool from the category's visible entries. It then waits for two layout passes, the
 * advertisements and the item table, before repositioning the main table and resetting the scroll.
 * A counter tracks these passes, and focus requests made during them are deferred until the layout
 * has finished. Selecting a category plays select and fade-out tweens, then hands control to the
 * parent UIShopScrollers.
 */
namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopCategoriesScroller : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Pool size built by Init so the first shop opening seldom has to instantiate items.
        /// </summary>
        private const int c_preCreateCategoryCount = 5;

        #region SerializeFileds
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_categoryItemTemplet;
        [UnityEngine.SerializeField]
        private UIScrollView m_scrollView;
        [UnityEngine.SerializeField]
        private UIExtendedTable m_itemsTable;
        [UnityEngine.SerializeField]
        private UITable m_mainTable;
        [UnityEngine.SerializeField]
        private UIShopScrollers m_parent;
        [UnityEngine.SerializeField]
        private Assets.Scripts.UI.TweenHandling.TweenHandler m_tweenHandler;
        [UnityEngine.SerializeField]
        private Assets.Scripts.UI.Utils.UIFocusChildInScrollView m_focusChildInScrollView;
        [UnityEngine.SerializeField]
        private UIShopAdvertisements m_advertisements;
        #endregion

        /// <summary>
        /// Pool of regular entries; grows when needed and is never shrunk, and surplus items are
        /// only deactivated.
        /// </summary>
        private readonly System.Collections.Generic.List<UIShopBaseItem> m_itemCreated = new System.Collections.Generic.List<UIShopBaseItem>();
        /// <summary>
        /// Holds at most one AdColony entry, kept apart so the regular pool's indexes line up with
        /// the category's visible entries.
        /// </summary>
        private readonly System.Collections.Generic.List<UIShopBaseItem> m_fakeItems = new System.Collections.Generic.List<UIShopBaseItem>();
        /// <summary>
        /// Number of layout passes still pending. UpdateShopCategories raises it to 2, and
        /// OnRepositionItemTable sets it to 1 while the main table repositions.
        /// </summary>
        private int m_waitingForLayoutCounter;
        private ShopCategoryNode m_currentDataNode;
        private FakeCategoryNode m_adColonyNode;
        /// <summary>
        /// Focus request deferred during layout; -1 means none.
        /// </summary>
        private int m_itemIndexToFocusAfterLayoutUpdate = -1;

        #region Methods and Functions

        private void Awake()
        {
            // The items table calls back here to let SortCategories decide the child order.
            m_itemsTable.OnSortTable += OnSortTable;
        }

        public System.Collections.Generic.List<UIShopBaseItem> Items { get { return m_itemCreated; } }

        /// <summary>
        /// While true, focus requests are stored instead of applied, since item positions are not
        /// final.
        /// </summary>
        private bool IsWaitingForLayout { get { return m_waitingForLayoutCounter > 0; } }

        /// <summary>
        /// Creates the pool of items that will later be used to display shop items. This avoids
        /// having to update the pool when a user scrolls the shop list.
        /// </summary>
        public void Init()
        {
            CreateShopCategories(c_preCreateCategoryCount);
            m_advertisements.Init();
            // Built here, after the StateManager exists, because the constructor reads the
            // AdColony sort id from it.
            m_adColonyNode = new FakeCategoryNode();

            UIPanel panel = m_scrollView.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.onGeometryUpdated += OnGeometryUpdated;
            }
        }

        /// <summary>
        /// Updates the shop entries by showing/hiding the item game objects in the pool that the
        /// player cannot see at the moment and updating the visible ones with the new data.
        /// </summary>
        /// <param name="_currentCategoryContainer">contains all items that belong to the
        /// currently opened shop</param>
        public void UpdateShopCategories(ShopCategoryNode _currentCategoryContainer)
        {
            m_advertisements.UpdateAdvertisments();

            gameObject.SetActive(true);
            m_currentDataNode = _currentCategoryContainer;

            // A category that holds only items is shown by another scroller; the object is still
            // activated, but nothing is filled or laid out.
            if (m_currentDataNode.IsOnlyContainingItems)
            {
                return;
            }

            if (m_currentDataNode.ItemCount == 0)
            {
                return;
            }

            // Grows the pool to the visible count; a negative difference creates nothing. Example:
            // 7 entries with 5 pooled adds 2.
            CreateShopCategories(m_currentDataNode.ItemCount - m_itemCreated.Count);

            // Pool slot i gets visible entry i; slots past ItemCount are deactivated. Example:
            // ItemCount 3 with 5 pooled leaves slots 3 and 4 hidden.
            int index = 0;
            for (int i = 0; i < m_itemCreated.Count; i++)
            {
                bool bHadItem = index < m_currentDataNode.ItemCount;
                UIShopBaseItem item = m_itemCreated[i];
                if (bHadItem)
                {
                    ShopBaseNode itemNode = m_currentDataNode.GetItemByIndex(index);
                    UpdateShopItem(item, itemNode);
                    ++index;
                }

                item.gameObject.SetActive(bHadItem);
            }

            if (AdColonyManager.IsAvailable)
            {
                // 1 minus the current count creates the single fake item only the first time.
                CreateShopCategories(1 - m_fakeItems.Count, true);
                for (int i = 0; i < m_fakeItems.Count; i++)
                {
                    UpdateFakeItem(m_fakeItems[i], m_adColonyNode);
                }
            }

            // reposition the bannerboards
            ++m_waitingForLayoutCounter;
            m_advertisements.UpdateLayout(OnRepositionItemTable);
            // reposition the itemsTable table
            ++m_waitingForLayoutCounter;
            // The table's child list is emptied before repositioning is requested.
            m_itemsTable.Children.Clear();
            m_itemsTable.onReposition += OnRepositionItemTable;
            m_itemsTable.repositionNow = true;
        }

        /// <summary>
        /// Orders the enter-screen animation so that items follow the large advertisements. For
        /// example, if the advertisements return 2, item i starts at order 3 + i.
        /// </summary>
        public void AddEnterScreenTweens(Assets.Scripts.UI.TweenHandling.TweenHandler _handler)
        {
            // Clears the scroller's own handler; the tweens are added to the handler passed in.
            m_tweenHandler.ResetToBeginning();
            m_tweenHandler.RemoveAllTweendReferences();

            int advertisementStartOrder = m_advertisements.AddEnterScreenTweensForLargeAdvertisements(_handler);

            for (int i = 0; i < m_itemsTable.Children.Count; i++)
            {
                UIShopBaseItem itemDetails = m_itemsTable.Children[i].GetComponent<UIShopBaseItem>();
                foreach (Assets.Scripts.UI.NGUIExtensions.Tweens.BBTargetedTween tween in itemDetails.EnterScreenTweens)
                {
                    tween.StartOrder = advertisementStartOrder + i + 1;
                }

                _handler.AddTweens(itemDetails.EnterScreenTweens, 1, false);
            }
        }

        /// <summary>
        /// Prepares the tween to be executed for the given category.
        /// </summary>
        /// <param name="_selectedCategoryDetails">the selected category that should be in the
        /// foreground</param>
        public void StartTweenForNewCategorySelected(UIShopBaseItem _selectedCategoryDetails)
        {
            m_tweenHandler.RemoveAllTweendReferences();
            m_advertisements.AddNewCategorySelectedForLargeAdvertisements(_selectedCategoryDetails, m_tweenHandler);

            for (int i = 0; i < m_itemsTable.Children.Count; i++)
            {
                UIShopBaseItem itemDetails = m_itemsTable.Children[i].GetComponent<UIShopBaseItem>();

                Assets.Scripts.UI.NGUIExtensions.Tweens.BBTargetedTween[] tweens = null;
                if (itemDetails.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Category
                    || itemDetails.ShopDataNodeType == UIShopBaseItem.EShopNodeType.AdColony)
                {
                    UIShopCategoryDetails itemCat = itemDetails as UIShopCategoryDetails;
                    if (_selectedCategoryDetails == itemCat)
                    {
                        tweens = itemCat.SelectItemTweens;
                    }
                    else
                    {
                        tweens = itemCat.FadeOutItemTweens;
                    }
                }
                else if (itemDetails.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Advertisement)
                {
                    UIShopAdvertisementDetails itemAd = itemDetails as UIShopAdvertisementDetails;
                    if (_selectedCategoryDetails == itemAd)
                    {
                        tweens = itemAd.SelectTweens;
                    }
                    else
                    {
                        tweens = itemAd.FadeOutTweens;
                    }
                }
                else
                {
                    // Entries of other node types get no tweens and keep their colliders.
                    continue;
                }

                m_tweenHandler.AddTweens(tweens, 0, false);
                itemDetails.ActivateColliders(false);
            }

            EventDelegate.Add(m_tweenHandler.OnTweeningFinished, OnChangeCategoryTweensFinished, true);
            m_tweenHandler.StartTimeDelay = 0.1f;
            // Sorting by group id sets the play order of the select and fade tweens added above.
            m_tweenHandler.SortListByGroupId();
            m_tweenHandler.StartTweeningForward();
        }

        /// <summary>
        /// Removes the callback delegate to the TweenHandler.
        /// </summary>
        public void ClearCategoryChangeCallback()
        {
            if (m_tweenHandler != null)
            {
                EventDelegate.Remove(m_tweenHandler.OnTweeningFinished, OnChangeCategoryTweensFinished);
            }
        }

        /// <summary>
        /// Focuses the child with the given index.
        /// </summary>
        /// <param name="_index">The index of the category which should be focused.</param>
        public void SetFocusOnChildByIndex(int _index)
        {
            if (IsWaitingForLayout)
            {
                m_itemIndexToFocusAfterLayoutUpdate = _index;
                return;
            }

            m_itemIndexToFocusAfterLayoutUpdate = -1;

            // The internal item index must be adjusted according to the advertisments that are displayed at the top
            int advertisementsCount = m_advertisements.ActivatedItemsCount;
            if (advertisementsCount > 0 && _index == 0)
            {
                m_focusChildInScrollView.FocusedObject = m_advertisements.GetFirstAd().transform;
            }
            else
            {
                _index -= advertisementsCount;
                if (_index >= 0 && _index < m_itemCreated.Count)
                {
                    m_focusChildInScrollView.FocusedObject = m_itemCreated[_index].transform;
                }
            }
        }

        /// <summary>
        /// Resets the scroller to its initial position.
        /// </summary>
        public void ResetScroller()
        {
            m_scrollView.ResetPosition();
        }

        public void OnScreenDestroy()
        {
            if (m_scrollView != null && m_scrollView.panel != null)
            {
                m_scrollView.panel.onGeometryUpdated -= OnGeometryUpdated;
            }
        }

        /// <summary>
        /// Turns off dragging when the content fits and no horizontal movement is needed.
        /// </summary>
        private void OnGeometryUpdated()
        {
            m_scrollView.deactivateDrag = !m_scrollView.shouldMoveHorizontally;
        }

        private void OnDisable()
        {
            ClearCategoryChangeCallback();
        }

        /// <summary>
        /// Detaches each pooled and fake item from the parent's selection callback before
        /// destroying it.
        /// </summary>
        private void OnDestroy()
        {
            m_itemsTable.OnSortTable -= OnSortTable;

            if (m_tweenHandler != null)
            {
                m_tweenHandler.RemoveAllTweendReferences();
            }

            m_currentDataNode = null;

            for (int i = 0; i < m_itemCreated.Count; i++)
            {
                UIShopBaseItem item = m_itemCreated[i];
                if (item != null && m_parent != null)
                {
                    EventDelegate.Remove(item.OnSelected, m_parent.OnItemSelected);
                }

                NGUITools.Destroy(item);
            }

            for (int i = 0; i < m_fakeItems.Count; i++)
            {
                UIShopBaseItem item = m_fakeItems[i];
                if (item != null && m_parent != null)
                {
                    EventDelegate.Remove(item.OnSelected, m_parent.OnItemSelected);
                }

                NGUITools.Destroy(item);
            }

            m_itemCreated.Clear();
            m_fakeItems.Clear();
        }

        /// <summary>
        /// Sorts the shopCategories depending on the items that child transform have as UIShopBasItem. 
        /// Items of different node types are ordered by their node type, others by their sort id.
        /// </summary>
        /// <param name="_a">item a</param>
        /// <param name="_b">item b</param>
        /// <returns><0 if _a should be sorted before _b, >0 if after, otherwise 0</returns>
        private static int SortCategories(UnityEngine.Transform _a, UnityEngine.Transform _b)
        {
            UIShopBaseItem shopBaseItemA = _a.gameObject.GetComponent<UIShopBaseItem>();
            UIShopBaseItem shopBaseItemB = _b.gameObject.GetComponent<UIShopBaseItem>();

            bool differentTypes = shopBaseItemA.ShopDataNodeType != shopBaseItemB.ShopDataNodeType;
            bool noAdColonyCategory = shopBaseItemA.ShopDataNodeType != UIShopBaseItem.EShopNodeType.AdColony
                                      && shopBaseItemB.ShopDataNodeType != UIShopBaseItem.EShopNodeType.AdColony;

            if (differentTypes && noAdColonyCategory)
            {
                //sort by descending node type
                return ((int)shopBaseItemB.ShopDataNodeType).CompareTo((int)shopBaseItemA.ShopDataNodeType);
            }
            
            if (shopBaseItemA.CurrentShopBaseNode != null && shopBaseItemB.CurrentShopBaseNode != null)
            {
                return shopBaseItemA.CurrentShopBaseNode.SortID.CompareTo(shopBaseItemB.CurrentShopBaseNode.SortID);
            }

            return 0;
        }

        private void OnSortTable(System.Collections.Generic.List<UnityEngine.Transform> _list)
        {
            _list.Sort(SortCategories);
        }

        /// <summary>
        /// Called when the last tween of the categoryimage has finished. Causes that the shopmenu
        /// is showing the next shop category and hides the scroller.
        /// </summary>
        private void OnChangeCategoryTweensFinished()
        {
            m_parent.SwitchToNextCategory();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Each finished layout pass lowers the counter. When both first-stage passes are done, the
        /// counter is set to 1 for the main-table pass, and this handler is unhooked so later item
        /// table repositions do not restart the sequence.
        /// </summary>
        private void OnRepositionItemTable()
        {
            --m_waitingForLayoutCounter;
            if (!IsWaitingForLayout)
            {
                m_waitingForLayoutCounter = 1;
                m_itemsTable.onReposition -= OnRepositionItemTable;
                m_mainTable.onReposition += OnRepositionmMainTable;
                m_mainTable.repositionNow = true;
            }
        }

        /// <summary>
        /// Final layout stage: the scroll position is reset once the content size is known, drag is
        /// recomputed, and a deferred focus request is applied. The counter must reach 0 first, or
        /// SetFocusOnChildByIndex would defer the request again.
        /// </summary>
        private void OnRepositionmMainTable()
        {
            m_mainTable.onReposition -= OnRepositionmMainTable;
            ResetScroller();

            m_waitingForLayoutCounter = 0;

            m_scrollView.deactivateDrag = !m_scrollView.shouldMoveHorizontally;

            if (m_itemIndexToFocusAfterLayoutUpdate >= 0)
            {
                SetFocusOnChildByIndex(m_itemIndexToFocusAfterLayoutUpdate);
            }
        }

        /// <summary>
        /// Instantiates items under the items table from the template and wires each to the
        /// parent's selection handler. Zero or negative counts do nothing, and so does a missing
        /// template.
        /// </summary>
        private void CreateShopCategories(int _newItemCount, bool _fakeItem = false)
        {
            if (m_categoryItemTemplet != null
                && _newItemCount > 0)
            {
                for (int i = 0; i < _newItemCount; i++)
                {
                    UnityEngine.GameObject newCategory = NGUITools.AddChild(m_itemsTable.gameObject, m_categoryItemTemplet);
                    UIShopBaseItem item = newCategory.GetComponent<UIShopBaseItem>();
                    EventDelegate.Add(item.OnSelected, m_parent.OnItemSelected);
                    if (_fakeItem)
                    {
                        m_fakeItems.Add(item);
                    }
                    else
                    {
                        m_itemCreated.Add(item);
                    }
                }
            }
        }

        private void UpdateShopItem(UIShopBaseItem _shopItem, ShopBaseNode _data)
        {
            // Pooled items keep the scale left by earlier tweens, so it is reset before new data
            // is shown.
            _shopItem.ResetScale();
            _shopItem.UpdateData(_data);
        }

        private void UpdateFakeItem(UIShopBaseItem _shopItem, FakeCategoryNode _data)
        {
            _shopItem.ResetScale();
            _shopItem.UpdateData(_data);
        }
        
        #endregion
    }
}
