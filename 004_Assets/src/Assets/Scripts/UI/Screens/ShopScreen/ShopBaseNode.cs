/*
 * Holds the shop's data tree: category nodes own ordered lists of child nodes, which can be items,
 * direct-purchase items, nested categories, a happy-hour banner, or null placeholders. Each
 * category keeps a second, lazily built list of positions into its child list. It names the
 * children that are shown, and most index-based lookups go through it. Any change to the child
 * list must clear that index list so it is rebuilt on next use. Lookups by bundle id or category
 * type search nested categories depth first. Pricing updates walk the tree and drop
 * direct-purchase entries that have no price.
 */
using SolraDor.Utils;
namespace Assets.Scripts.UI.Screens.ShopScreen
{
    /// <summary>
    /// Common base for every node in the shop tree; subclasses identify themselves through DataType
    /// rather than by type checks.
    /// </summary>
    public class ShopBaseNode
    {
        /// <summary>
        /// Enclosing category; nothing in these classes assigns it, so it stays null unless set by
        /// the code that builds the tree.
        /// </summary>
        public ShopCategoryNode ParentNode;
        /// <summary>
        /// Ascending order key used by ShopCategoryNode.InsertNode and by the scroller's table
        /// sort.
        /// </summary>
        public int SortID;

        public virtual EShopDataType DataType { get { return EShopDataType.Base; } }
    }

    /// <summary>
    /// Category entry for the AdColony currency offer, with no children and no server category
    /// behind it.
    /// </summary>
    public class FakeCategoryNode : ShopBaseNode
    {
        public int FakeSortID;
        public Assets.Scripts.UI.Localization.StringId NameKey = Localization.StringId.ShopCategoriesAdCurrency;
        public string ItemIconName = "aUI_img_shop_category_adcurrency";

        public FakeCategoryNode()
        {
            // The sort position comes from the template manager when the node is built, so the
            // StateManager singleton must already hold a TemplateManager.
            FakeSortID = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.TemplateManager.AdColonySortId;
            SortID = FakeSortID;
        }
        
        public override EShopDataType DataType
        {
            get { return EShopDataType.AdColony; }
        }
    }

    /// <summary>
    /// A shop category whose children are held in m_itemEntries in display order, plus a cached
    /// list of the child positions that are visible.
    /// </summary>
    public class ShopCategoryNode : ShopBaseNode
    {
        public Assets.Scripts.UI.Localization.StringId NameKey;
        public string ItemIconName;
        public AcierProtocol.EShopCategory Category;
        /// <summary>
        /// Cached positions into m_itemEntries; an empty list means the cache is stale, and
        /// ItemEntriesIndex rebuilds it on the next read.
        /// </summary>
        private SharedBaseLib.Core.BBList<int> m_itemEntriesIndex = new SharedBaseLib.Core.BBList<int>();
        private readonly SharedBaseLib.Core.BBList<ShopBaseNode> m_itemEntries = new SharedBaseLib.Core.BBList<ShopBaseNode>();

        public override EShopDataType DataType
        {
            get { return EShopDataType.Category; }
        }

        /// <summary>
        /// Counts visible entries only, so it can be smaller than RawItemEntriesList.Count.
        /// </summary>
        public int ItemCount
        {
            get { return ItemEntriesIndex.Count; }
        }

        public bool IsUnlocked
        {
            get { return true; }
        }

        public SharedBaseLib.Core.BBList<ShopBaseNode> RawItemEntriesList
        {
            get { return m_itemEntries; }
        }

        /// <summary>
        /// True when no direct child is a category; an empty list also gives true.
        /// </summary>
        public bool IsOnlyContainingItems
        {
            get 
            {
                if (m_itemEntries.Count > 0)
                {
                    for (int index = 0; index < m_itemEntries.Count; ++index)
                    {
                        var item = m_itemEntries[index];
                        if (item != null && item.DataType == EShopDataType.Category)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }
        
        /// <summary>
        /// Rebuilds the cache whenever it is empty. The rebuild keeps null placeholders and every
        /// non-direct-purchase child, so direct-purchase items only become visible through
        /// UpdateAvailableItemsByProductPricings. If that method leaves the list empty, the next
        /// read rebuilds it without them. Example: children [Item, DirectPurchase, null] rebuild to
        /// [0, 2].
        /// </summary>
        private SharedBaseLib.Core.BBList<int> ItemEntriesIndex
        {
            get
            {
                if (m_itemEntriesIndex.Count == 0)
                {
                    for (int i = 0; i < m_itemEntries.Count; i++)
                    {
                        var item = m_itemEntries[i];
                        if (item == null || item.DataType != EShopDataType.DirectPurchasItem)
                        {
                            m_itemEntriesIndex.Add(i);
                        }
                    }
                }

                return m_itemEntriesIndex;
            }
            set { m_itemEntriesIndex = value; }
        }

        /// <summary>
        /// Clearing marks the cache stale; the next read of ItemEntriesIndex rebuilds it.
        /// </summary>
        public void ForceUpdateIndexList()
        {
            m_itemEntriesIndex.Clear();
        }

        /// <summary>
        /// Only direct children are checked, not nested categories.
        /// </summary>
        public bool HasDirectPurchasesItem()
        {
            for (int i = 0; i < m_itemEntries.Count; i++)
            {
                ShopItemNode entry = m_itemEntries[i] as ShopItemNode;
                if (entry != null && 
                    entry.ShopBundle != null && 
                    Assets.Scripts.UI.Utils.Extensions.Shop.ShopBundleExtension.IsDirectPurchasesBundle(entry.ShopBundle))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any child that is not a ShopItemNode, including a null placeholder or subcategory, makes
        /// this false. Item nodes with a null bundle do not. An empty list returns true.
        /// </summary>
        public bool HasOnlyDirectPurchasesItem()
        {
            for (int i = 0; i < m_itemEntries.Count; i++)
            {
                ShopItemNode entry = m_itemEntries[i] as ShopItemNode;
                if (entry == null || (
                    entry.ShopBundle != null && 
                    !Assets.Scripts.UI.Utils.Extensions.Shop.ShopBundleExtension.IsDirectPurchasesBundle(entry.ShopBundle)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A discount shows if an active category-wide percentage event targets this Category, or
        /// if any direct child item's bundle has an active per-bundle percentage event. Both
        /// managers are cast from GetEventManger by event type.
        /// </summary>
        public bool HasDiscount()
        {
            var eventMgr = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.EventManager;

			var eventCategoryPercentageManager = (Assets.Scripts.UI.State.EventManager.EventCategoryPercentageManager)eventMgr.GetEventManger(AcierProtocol.EEventType.Event_Shop_Category_Percentage);
			var percentageCategoryList = eventCategoryPercentageManager.GetCategoryPercentageEventsByCategory(Category);
            foreach (var percentageCategoryEvent in percentageCategoryList)
            {
                if(percentageCategoryEvent != null && percentageCategoryEvent.LastValidState)
                {
                    return true;
                }
            }

			var eventShopBundlePercentageManager = (Assets.Scripts.UI.State.EventManager.EventShopBundlePercentageManager)eventMgr.GetEventManger(AcierProtocol.EEventType.Event_Shop_Item_Percentage);
            for (int i = 0; i < m_itemEntries.Count; i++)
            {
                ShopItemNode entry = m_itemEntries[i] as ShopItemNode;
                if(entry != null && entry.ShopBundle != null)
                {
                    var percentageItemList = eventShopBundlePercentageManager.GetShopBundlePercentageEvents(entry.ShopBundle.id);
                    foreach (var percentageItemEvent in percentageItemList)
                    {
                        if(percentageItemEvent != null && percentageItemEvent.LastValidState)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a child node to its position among the visible entries. For example, cache [0, 2]
        /// and node at raw index 2 gives 1. A node that is absent or filtered out also gives 0, so
        /// 0 cannot by itself confirm a match.
        /// </summary>
        public int GetChildIndexByNode(ShopBaseNode _node)
        {
            for (int i = 0; i < m_itemEntries.Count; i++)
            {
                if (m_itemEntries[i] == _node)
                {
                    for (int j = 0; j < ItemEntriesIndex.Count; j++)
                    {
                        if (ItemEntriesIndex[j] == i)
                        {
                            return j;
                        }
                    }
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Translates a visible position into the raw child-list index, or -1 when the position is
        /// past the end.
        /// </summary>
        public int GetItemEntrieIndex(int _itemIndex)
        {
            if (ItemEntriesIndex.Count > _itemIndex)
            {
                return ItemEntriesIndex[_itemIndex];
            }
            return -1;
        }

        /// <summary>
        /// Looks up a node by visible position through the cache; returns null past the end.
        /// </summary>
        public ShopBaseNode GetItemByIndex(int _itemIndex)
        {
            if (ItemEntriesIndex.Count > _itemIndex)
            {
                int index = ItemEntriesIndex[_itemIndex];
                return m_itemEntries[index];
            }
            return null;
        }

        /// <summary>
        /// Searches depth first through nested categories, matching bundle ids without regard to
        /// case. It returns the first hit in child order.
        /// </summary>
        public ShopItemNode GetShopItemById(string _bundleId)
        {
            for (int i = 0; i < m_itemEntries.Count; i++)
            {
                ShopBaseNode shopNode = m_itemEntries[i];
                if (shopNode == null)
                {
                    continue;
                }
                if (shopNode.DataType == EShopDataType.Category)
                {
                    var category = shopNode as ShopCategoryNode;
                    if (category != null)
                    {
                        ShopItemNode entry = category.GetShopItemById(_bundleId);
                        if (entry != null)
                        {
                            return entry;
                        }
                    }
                }
                else if (shopNode.DataType != EShopDataType.HappyHourBanner)
                {
                    ShopItemNode item = shopNode as ShopItemNode;
                    // item.ShopBundle is read without a null check, so every item node reached
                    // here needs a bundle.
                    if (item != null && string.Equals(item.ShopBundle.id, _bundleId, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Searches depth first for a category with the given type. A node reporting Category that
        /// is not a ShopCategoryNode ends the whole search with null.
        /// </summary>
        public ShopCategoryNode GetShopCategoryByType(AcierProtocol.EShopCategory _category)
        {
            for (int i = 0; i < m_itemEntries.Count; i++)
            {
                ShopBaseNode shopNode = m_itemEntries[i];

                if (shopNode == null || shopNode.DataType != EShopDataType.Category)
                {
                    continue;
                }
                var categoryItem = shopNode as ShopCategoryNode;
                if (categoryItem == null)
                {
                    return null;
                }

                if (categoryItem.Category != _category)
                {
                    ShopCategoryNode categoryEntry = categoryItem.GetShopCategoryByType(_category);
                    if (categoryEntry != null)
                    {
                        return categoryEntry;
                    }
                }
                else
                {
                    return categoryItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Raw insert at a caller-chosen position. Passing false for the last argument leaves the
        /// cache stale, so a batch of inserts can be followed by a single ForceUpdateIndexList.
        /// </summary>
        public void Insert(int _index, ShopBaseNode _newNode, bool _updateIndexList = true)
        {
            m_itemEntries.Insert(_index, _newNode);
            if (_updateIndexList)
            {
                m_itemEntriesIndex.Clear();
            }
        }

        /// <summary>
        /// Happy-hour banners always go to the front, followed by a null placeholder. Other nodes
        /// go before the first non-null child that has a larger SortID. A new category also goes
        /// before the first child of a different type. Example: item SortIDs [10, 20] and a new
        /// item with SortID 15 lands at index 1; with equal SortIDs the new node goes after the
        /// existing ones.
        /// </summary>
        public void InsertNode(ShopBaseNode _newNode)
        {
            if (_newNode.DataType == EShopDataType.HappyHourBanner)
            {
                m_itemEntries.Insert(0, _newNode);
                m_itemEntries.Insert(1, null);
            }
            else
            {
                int indexOfEntry = m_itemEntries.Count;
                for (int i = 0; i < m_itemEntries.Count; i++)
                {
                    var node = m_itemEntries[i];
                    if (node == null)
                    {
                        continue;
                    }
                    if (_newNode.SortID < node.SortID || 
                        ((_newNode.DataType != node.DataType && _newNode.DataType == EShopDataType.Category) ||
                         (_newNode.DataType != node.DataType && _newNode.DataType == EShopDataType.HappyHourBanner)))
                    {
                        indexOfEntry = i;
                        break;
                    }
                }
                m_itemEntries.Insert(indexOfEntry, _newNode);
            }
            // Any insert changes raw positions, so the cache must be rebuilt.
            m_itemEntriesIndex.Clear();
        }

        /// <summary>
        /// Rebuilds the visible cache directly instead of through the lazy getter. Nulls,
        /// categories and ordinary entries are always kept. A direct-purchase item is kept only
        /// when the pricings contain its houstonId, and then its price text is set. With null
        /// pricings every direct-purchase item is hidden. Nested categories are updated
        /// recursively.
        /// </summary>
        public void UpdateAvailableItemsByProductPricings(AcierProtocol.ProductPricings _productPricings)
        {
            m_itemEntriesIndex.Clear();
            for (int i = 0; i < m_itemEntries.Count; i++)
            {
                ShopDirectPurchasItemNode entry = null;
                ShopBaseNode it = m_itemEntries[i];
                if (it == null)
                {
                    m_itemEntriesIndex.Add(i);
                    continue;
                }

                switch (it.DataType)
                {
                    case EShopDataType.Category:
                        // Assumes any node reporting Category is a ShopCategoryNode; the result of
                        // the cast is used without a check.
                        var category = it as ShopCategoryNode;
                        category.UpdateAvailableItemsByProductPricings(_productPricings);
                        m_itemEntriesIndex.Add(i);
                        continue;

                    case EShopDataType.DirectPurchasItem:
                        entry = it as ShopDirectPurchasItemNode;
                        break;

                    default:
                        m_itemEntriesIndex.Add(i);
                        continue;
                }

                if(entry != null && _productPricings != null)
                {
                    AcierProtocol.ProductPricing price = Assets.Scripts.UI.Utils.Extensions.ProductPricingsExtensions.GetProductPricing(_productPricings, entry.ShopBundle.houstonId);
                    if (price != null)
                    {
                        entry.ItemCurrencyText = price.productPrice;
                        m_itemEntriesIndex.Add(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A purchasable shop entry backed by a server ShopBundle.
    /// </summary>
    public class ShopItemNode : ShopBaseNode
    {
        public AcierProtocol.ShopBundle ShopBundle;

        public override EShopDataType DataType
        {
            get { return EShopDataType.Item; }
        }
    }

    /// <summary>
    /// Bundle sold directly for a store price; ItemCurrencyText receives the formatted price from
    /// UpdateAvailableItemsByProductPricings.
    /// </summary>
    public class ShopDirectPurchasItemNode : ShopItemNode
    {
        public string ItemCurrencyText = string.Empty;

        public override EShopDataType DataType
        {
            get { return EShopDataType.DirectPurchasItem; }
        }
    }

    /// <summary>
    /// Marker node for the happy-hour banner, which InsertNode pins to the top of a category.
    /// </summary>
    public class ShopHappyHour : ShopBaseNode
    {
        public override EShopDataType DataType
        {
            get { return EShopDataType.HappyHourBanner; }
        }
    }
}
