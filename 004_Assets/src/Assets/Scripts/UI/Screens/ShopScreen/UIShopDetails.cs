/*
 * Runs the shop screen's detail view. It keeps a tree of shop categories, loaded lazily from the
 * template shop table, and tracks which category is shown, which is pending and which is waiting
 * for product pricing, pushing each change to the scrollers, the header, the title and tracking.
 * Callers outside the shop store a target item or category in static fields and switch screens,
 * and OnScreenActivate consumes them. Categories with direct purchase items go through pricing
 * first: UpdateDirectPurchasesShopList records the category, OnPricingListUpdated caches the
 * pricings and UpdateCurrentCategoryProducts applies them. Shop event changes only set a flag, so
 * ReloadShop runs at most once per LateUpdate and waits while a purchase is in progress.
 */
using System.Collections.Generic;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Helpers.Shop;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using SharedBaseLib.Core;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopDetails : UIScreenChild
    {
        /// <summary>
        /// Result of the latest auto-focus attempt. It is written just before OnItemAutoFocused is
        /// executed, so subscribers can read it: true after a focus, false when pricing left the
        /// target category empty.
        /// </summary>
        public static bool s_itemAutoFocusSuccessful;
        /// <summary>
        /// Holds the item id when focus was requested with _openOnEnter, otherwise empty.
        /// OnScreenActivate only checks whether it is non-empty to pass the flag on again.
        /// </summary>
        public static string s_flipOnFocusId = string.Empty;
        /// <summary>
        /// Title used for non-heroic categories whose node has no NameKey.
        /// </summary>
        private static readonly StringId s_shopTitleName = StringId.Heroe;

        /// <summary>
        /// Category requested while another screen was active, stored as its int value. Only values
        /// above 0 are acted on, and it is reset to 0 after use.
        /// </summary>
        private static int s_setFocusOnCategoryOnActivate;
        /// <summary>
        /// Item id requested while another screen was active. Null or empty means no request.
        /// </summary>
        private static string s_setFocusOnItemOnActivate;

        [SerializeField]
        private UIExtendedLabel m_shopBranchName;

        [SerializeField]
        private UIShopScrollers m_shopScrollers;

        [SerializeField]
        private UIWidget m_shopBranchContainer;

        [SerializeField]
        private UIWidget m_heroicBranchContainer;

        /// <summary>
        /// Root of the catalog, fetched lazily by CategoryRootNode. Setting it to null forces a
        /// fresh fetch.
        /// </summary>
        private ShopCategoryNode m_rootCategoryContainer;
        private ShopCategoryNode m_currentCategoryContainer;

        /// <summary>
        /// Category already chosen but not yet current. SetCurrentCategory clears it.
        /// </summary>
        private ShopCategoryNode m_nextCategoryContainer;
        /// <summary>
        /// Category waiting for product pricings before it can be shown.
        /// UpdateCurrentCategoryProducts reads it.
        /// </summary>
        private ShopCategoryNode m_categoryAfterProductPricingsRecived;

        private UIButtonHeader m_shopMenuButton;

        [HideInInspector]
        public List<EventDelegate> OnDirectPurchasesItemUpdated = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> OnItemAutoFocused = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> OnShopCategoryChanged = new List<EventDelegate>();

        /// <summary>
        /// Items blocked for a number of seconds, keyed by item id, with at most one entry per id.
        /// </summary>
        private readonly List<DisabledShopItems> m_blockedShopItems = new List<DisabledShopItems>();
        private UIBuyShopItemHelper m_buyShopItemHelper;
        /// <summary>
        /// Track point of the category now shown. Invalid means no track point is open to close.
        /// </summary>
        private Id<TrackPoint> m_currentTrack = Id<TrackPoint>.Invalid;
        /// <summary>
        /// Node to focus once pricings have been applied to its category.
        /// </summary>
        private ShopBaseNode m_setFocusOnItemAfterPriceUpdate;
        /// <summary>
        /// True while ReloadShop is waiting for a purchase to end. It keeps ReloadShop from
        /// subscribing to OnBuyProcessEnded a second time.
        /// </summary>
        private bool m_waitingForPurchaseEnd;
        /// <summary>
        /// Collects reload requests from several events into one ReloadShop call in LateUpdate.
        /// </summary>
        private bool m_reloadShopOnLateUpdate;
        /// <summary>
        /// Set by ReloadShop so that the next SetCurrentCategory shows the "category changed"
        /// message once.
        /// </summary>
        private bool m_showShopChangedAlertMsg;
        /// <summary>
        /// Cached pricings. They are null until OnPricingListUpdated runs and are dropped on
        /// deactivate, so every activation fetches them again.
        /// </summary>
        private ProductPricings m_productPricings;

        public UIShopCategoriesScroller CategoryScroller { get { return m_shopScrollers.CategoryScroller; } }
        public UIShopItemScroller ItemScroller { get { return m_shopScrollers.ItemScroller; } }
        public List<UIShopBaseItem> CategoryItems { get { return m_shopScrollers.CategoryScroller.Items; } }

        /// <summary>
        /// Fetches the catalog from the shop table on first use after the cache was dropped.
        /// ReloadShop, OnScreenActivate and OnScreenDeActivate drop the cache, so the tree can
        /// change between reads.
        /// </summary>
        public ShopCategoryNode CategoryRootNode {
            get {
                if (m_rootCategoryContainer == null) {
                    var shopTable = Singleton<StateManager>.Instance.TemplateManager.ShopTable;
                    m_rootCategoryContainer = shopTable.GetShopCatalog();
                }

                return m_rootCategoryContainer;
            }
        }

        public ShopCategoryNode CurrentCategoryContainer { get { return m_currentCategoryContainer; } }
        public ShopCategoryNode CategoryAfterProductPricingsRecived { get { return m_categoryAfterProductPricingsRecived; } }

        /// <summary>
        /// The setter updates the header and title at once through OnChangingCategory, before the
        /// category becomes current. SetCurrentCategory clears the backing field directly, which
        /// skips this update with a null node.
        /// </summary>
        public ShopCategoryNode NextCategoryContainer {
            get { return m_nextCategoryContainer; }
            set {
                m_nextCategoryContainer = value;
                OnChangingCategory(m_nextCategoryContainer);
            }
        }

        public UIBuyShopItemHelper BuyShopItemHelper { get { return m_buyShopItemHelper; } }

        /// <summary>
        /// Only a ShopItemNode yields an id. When another screen is active, only that id survives
        /// the switch, so a category node passed from outside the shop becomes an empty id and
        /// activation shows the root. Inside the shop the node is focused directly.
        /// </summary>
        public void OpenAndSetFocusOnItem(ShopBaseNode _node, bool _openOnEnter = false)
        {
            var itemNode = _node as ShopItemNode;
            var itemId = itemNode != null ? itemNode.ShopBundle.id : string.Empty;
            s_flipOnFocusId = _openOnEnter ? itemId : string.Empty;

            if (Singleton<UIScreenManager>.Instance.CurrentScreenId != EScreenID.ShopScreen)
            {
                s_setFocusOnItemOnActivate = itemId;
                Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.ShopScreen);
            }
            else
            {
                SetFocusOnItem(_node);
            }
        }

        /// <summary>
        /// Static, so it works before any UIShopDetails exists. Inside the shop it reaches the
        /// instance that OnScreenInit registered in SceneData, and does nothing if none is
        /// registered.
        /// </summary>
        public static void OpenAndSetFocusOnItem(EShopCategory _category)
        {
            if (Singleton<UIScreenManager>.Instance.CurrentScreenId != EScreenID.ShopScreen)
            {
                s_setFocusOnCategoryOnActivate = (int) _category;
                Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.ShopScreen);
            }
            else
            {
                UIShopDetails shopDetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
                if (shopDetails != null)
                {
                    shopDetails.OpenCategory(_category);
                }
            }
        }

        /// <summary>
        /// Resets the scroller even when the category is not in the catalog, in which case nothing
        /// else happens. Categories with direct purchase items become pending and are shown only
        /// after pricing.
        /// </summary>
        public void OpenCategory(EShopCategory _category)
        {
            m_shopScrollers.ResetScroller();
            ShopCategoryNode shopNode = CategoryRootNode.GetShopCategoryByType(_category);
            if (shopNode == null)
            {
                return;
            }

            if (shopNode.HasDirectPurchasesItem())
            {
                NextCategoryContainer = shopNode;
                UpdateDirectPurchasesShopList(shopNode);
                return;
            }

            SetCurrentCategory(shopNode, true);
        }

        /// <summary>
        /// Null input is ignored. A direct purchase item whose parent category has direct purchase
        /// items is stored and focused after pricing. Any other node switches instantly to its
        /// parent category and focuses the node's index there.
        /// </summary>
        public void SetFocusOnItem(ShopBaseNode _node)
        {
            if (_node == null)
            {
                return;
            }

            if (_node.ParentNode != null && _node.DataType == EShopDataType.DirectPurchasItem)
            {
                ShopCategoryNode shopCategoryNode = _node.ParentNode;
                if (shopCategoryNode != null && shopCategoryNode.HasDirectPurchasesItem())
                {
                    m_setFocusOnItemAfterPriceUpdate = _node;
                    UpdateDirectPurchasesShopList(shopCategoryNode);
                    return;
                }
            }

            m_shopScrollers.ResetScroller();
            SetCurrentCategory(_node.ParentNode, true);
            int shopIndex = CurrentCategoryContainer.GetChildIndexByNode(_node);
            m_shopScrollers.SetFocusOnChildByIndex(shopIndex);
            s_itemAutoFocusSuccessful = true;
            EventDelegate.Execute(OnItemAutoFocused);
        }

        /// <summary>
        /// Records the category first, so whichever path supplies the pricings later knows what to
        /// apply them to.
        /// </summary>
        public void UpdateDirectPurchasesShopList(ShopCategoryNode _categoryNode)
        {
            m_categoryAfterProductPricingsRecived = _categoryNode;
            UIDirectPurchasesShopHelper directPurchasesShopHelper = UiMain.Instance.DirectPurchasesShopHelper;
            if (directPurchasesShopHelper.IsWaitingForNetworkCall)
            {
                // A request is already in flight. The overlay is hidden by HideCurrentPopupScreen
                // in OnPricingListUpdated, which then applies the pricings to the recorded
                // category.
                Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
            }
            else if (m_productPricings == null)
            {
                // No cached pricings: a silent request, whose result comes back through
                // OnPricingListUpdated, subscribed in OnScreenActivate.
                directPurchasesShopHelper.UpdatePricingList(
                    _checkItemsShownInShopOnly:true, _updateSilently:true, _errorHandler:UINetworkAdaptor.ShopDirectPurchaseHandler);
            }
            else
            {
                // Cached pricings are reused with no new request.
                UpdateCurrentCategoryProducts();
            }
        }

        /// <summary>
        /// Commits the pending category with an animated layout, if there is one.
        /// </summary>
        public void SetNextToCurrentCategory()
        {
            if (NextCategoryContainer != null)
            {
                SetCurrentCategory(NextCategoryContainer, false);
            }
        }

        /// <summary>
        /// Compares categories by value, not by node. From a subcategory it jumps straight to the
        /// root rather than one level up; from the root it leaves for the mission screen.
        /// </summary>
        public override void OnBackKey()
        {
            if (m_currentCategoryContainer.Category != CategoryRootNode.Category)
            {
                SetCurrentCategory(CategoryRootNode, true);
            }
            else
            {
                GenericAndroidBackKey.LoadMissionScreen();
            }
        }

        /// <summary>
        /// The order matters. The pending message is shown, the old track point is closed before
        /// the new one opens, the pending category is cleared, and the header and title update
        /// before the layout is rebuilt and listeners are told.
        /// </summary>
        public void SetCurrentCategory(ShopCategoryNode _nextCategory, bool _instant)
        {
            if (m_showShopChangedAlertMsg)
            {
                m_showShopChangedAlertMsg = false;
                UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.SHOP_CATEGORY_CHANGED_ALERT_DESC), false);
            }

            // Right after activation the current category is null, so the first call only opens a
            // track point.
            if (m_currentCategoryContainer != null && m_currentTrack != Id<TrackPoint>.Invalid)
            {
                TrackingManager.CloseShopCategoryTrackPoint(m_currentTrack, m_currentCategoryContainer.Category, true);
            }

            // Written through the field rather than NextCategoryContainer so OnChangingCategory is
            // not called with null.
            m_nextCategoryContainer = null;
            m_currentCategoryContainer = _nextCategory;
            m_currentTrack = TrackingManager.OpenShopCategoryTrackPoint(_nextCategory.Category, true);

            OnChangingCategory(CurrentCategoryContainer);

            m_shopScrollers.UpdateShopLayout(CurrentCategoryContainer, _instant);

            EventDelegate.Execute(OnShopCategoryChanged);
        }

        /// <summary>
        /// A repeated id refreshes the delay of the existing entry instead of adding a second one.
        /// A delay of 0, as OnDirectPurchasedVerifyed uses, means the entry is dropped on the next
        /// UpdateBlockedShopItems.
        /// </summary>
        public void SetDisabledShopItems(string _itemId, float _delay = 3f)
        {
            DisabledShopItems shopItems = GetDisabledShopItems(_itemId);
            if (shopItems == null)
            {
                shopItems = new DisabledShopItems {ShopItemId = _itemId};
                m_blockedShopItems.Add(shopItems);
            }

            shopItems.DisabledDelay = _delay;
        }

        /// <summary>
        /// Linear search that returns the first entry with a matching id, or null.
        /// </summary>
        public DisabledShopItems GetDisabledShopItems(string _itemId)
        {
            for (int i = 0; i < m_blockedShopItems.Count; i++)
            {
                DisabledShopItems disabledShopItem = m_blockedShopItems[i];
                if (disabledShopItem.ShopItemId == _itemId)
                {
                    return disabledShopItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Iterates backwards so RemoveAt does not skip the next entry. For example, a delay of 3
        /// with a deltaTime of 0.5 reaches 0 and is removed on the sixth call.
        /// </summary>
        public void UpdateBlockedShopItems()
        {
            for (int i = m_blockedShopItems.Count - 1; i >= 0; i--)
            {
                DisabledShopItems shopItems = m_blockedShopItems[i];
                shopItems.DisabledDelay -= RealTime.deltaTime;
                if (shopItems.DisabledDelay <= 0)
                {
                    m_blockedShopItems.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Registers this instance in SceneData, which the static OpenAndSetFocusOnItem and several
        /// handlers read back as SceneData.ShopDetails.
        /// </summary>
        protected override void OnScreenInit()
        {
            m_buyShopItemHelper = new UIBuyShopItemHelper();
            m_buyShopItemHelper.Init();

            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);
            Singleton<StateManager>.Instance.ProfileManager.onDirectPurchasedVerifyed += OnDirectPurchasedVerifyed;

            Singleton<UIScreenManager>.Instance.SceneData.ShopDetails = this;
            m_shopScrollers.Init();
        }

        /// <summary>
        /// Undoes OnScreenInit. SceneData and m_screen are checked because either may already be
        /// gone during teardown.
        /// </summary>
        protected override void OnScreenDestroy()
        {
            if (Singleton<UIScreenManager>.Instance.SceneData != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.ShopDetails = null;
            }

            Singleton<StateManager>.Instance.ProfileManager.onDirectPurchasedVerifyed -= OnDirectPurchasedVerifyed;

            if (m_buyShopItemHelper != null)
            {
                m_buyShopItemHelper.Destroy();
            }
            m_buyShopItemHelper = null;

            if (m_screen)
            {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
                EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);
            }

            m_shopScrollers.CategoryScroller.OnScreenDestroy();
        }

        /// <summary>
        /// Clears the static item request so a later shop instance does not act on it, and drops
        /// the node references.
        /// </summary>
        private void OnDestroy()
        {
            s_setFocusOnItemOnActivate = string.Empty;
            OnDirectPurchasesItemUpdated.Clear();
            OnItemAutoFocused.Clear();

            m_rootCategoryContainer = null;
            m_currentCategoryContainer = null;
            m_nextCategoryContainer = null;
            m_categoryAfterProductPricingsRecived = null;
            m_setFocusOnItemAfterPriceUpdate = null;
            m_shopMenuButton = null;
        }

        /// <summary>
        /// Clears the flag before reloading, so a reload requested during ReloadShop runs in the
        /// next frame instead of looping.
        /// </summary>
        private void LateUpdate()
        {
            if (m_reloadShopOnLateUpdate)
            {
                m_reloadShopOnLateUpdate = false;
                ReloadShop();
            }
        }

        /// <summary>
        /// Ignored while a purchase is running. If the buy popup is open and the discounted cost no
        /// longer matches the cost it shows, the popup is closed and the player is told the price
        /// changed.
        /// </summary>
        private void OnShopDiscountEventChanged(params object[] _params)
        {
            UIBuyShopItemHelper shopHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
            if (shopHelper.IsBuyingItem)
            {
                return;
            }

            if (shopHelper.IsShopHelperPopupOpen)
            {
                Resource cost = shopHelper.ProductCost;
                Resource discountedCost = shopHelper.ShopBundleRef.GetFinalDiscountedResourceCost();
                if (discountedCost.amount != cost.amount)
                {
                    Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                    UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.SHOP_DIRECT_PURCHASES_ITEM_CHANGED_PRICE_ALERT), false);
                }
            }
        }

        /// <summary>
        /// Only schedules a reload, so several events in one frame cause a single ReloadShop.
        /// </summary>
        private void OnShopItemEventChanged(params object[] _params)
        {
            m_reloadShopOnLateUpdate = true;
        }

        private void OnShopCategoryEventChanged(params object[] _params)
        {
            m_reloadShopOnLateUpdate = true;
        }

        /// <summary>
        /// The pending category is checked before the current one. A reload is scheduled only when
        /// that category is the root node.
        /// </summary>
        private void OnAdvertisementbannerEventChanged(params object[] _params)
        {
            ShopCategoryNode shopCategoryNode = m_nextCategoryContainer ?? m_currentCategoryContainer;
            bool isRootShop = CategoryRootNode == shopCategoryNode;

            if (isRootShop)
            {
                m_reloadShopOnLateUpdate = true;
            }
        }

        private void OnHappyHourEventChanged(params object[] _params)
        {
            ShopCategoryNode shopCategoryNode = m_nextCategoryContainer ?? m_currentCategoryContainer;
            bool isRootShop = CategoryRootNode == shopCategoryNode;

            if (isRootShop)
            {
                m_reloadShopOnLateUpdate = true;
            }
        }

        /// <summary>
        /// Also reloads when no category is known or when the category holds direct purchase items.
        /// </summary>
        private void OnCategoryPayoutIncreasedEventChanged(params object[] _params)
        {
            ShopCategoryNode shopCategoryNode = m_nextCategoryContainer ?? m_currentCategoryContainer;
            bool isRootShop = CategoryRootNode == shopCategoryNode;

            if (isRootShop || shopCategoryNode == null || shopCategoryNode.HasDirectPurchasesItem())
            {
                m_reloadShopOnLateUpdate = true;
            }
        }

        /// <summary>
        /// Deferred while buying: it subscribes once to OnBuyProcessEnded and returns. Otherwise it
        /// reopens the category the player was in, or the root, from a freshly fetched catalog.
        /// </summary>
        private void ReloadShop()
        {
            if (m_waitingForPurchaseEnd)
            {
                return;
            }

            UIBuyShopItemHelper shopHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
            if (shopHelper.IsBuyingItem)
            {
                m_waitingForPurchaseEnd = true;
                shopHelper.OnBuyProcessEnded += OnBuyProcessEnded;
                return;
            }

            ShopCategoryNode categoryNode = m_nextCategoryContainer ?? m_currentCategoryContainer;
            var isRootShop = categoryNode == null || CategoryRootNode == categoryNode;
            // The category value is taken before the cached root is dropped, because after the
            // refetch old nodes no longer match the new tree.
            EShopCategory category = isRootShop ? CategoryRootNode.Category : categoryNode.Category;

            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();

            if (m_nextCategoryContainer != null)
            {
                m_shopScrollers.ClearCallbacks();
            }

            m_rootCategoryContainer = null;
            m_showShopChangedAlertMsg = true;

            // Looked up in the new catalog. If the category was removed, the root is shown and the
            // scroller is reset.
            if (!isRootShop && CategoryRootNode.GetShopCategoryByType(category) != null)
            {
                OpenCategory(category);
            }
            else
            {
                SetCurrentCategory(CategoryRootNode, false);
                m_shopScrollers.ResetScroller();
            }
        }

        /// <summary>
        /// Reads the helper through SceneData, unsubscribes, and schedules the reload for the next
        /// LateUpdate instead of running it inside the purchase callback.
        /// </summary>
        private void OnBuyProcessEnded()
        {
            UIBuyShopItemHelper shopHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
            shopHelper.OnBuyProcessEnded -= OnBuyProcessEnded;
            m_waitingForPurchaseEnd = false;
            m_reloadShopOnLateUpdate = true;
        }

        /// <summary>
        /// Hooks the back and header buttons, applies a deferred category or item request,
        /// subscribes to shop events and pricing, and writes the current event checksums to local
        /// storage.
        /// </summary>
        private void OnScreenActivate()
        {
            GenericBackButton gemBackButton = Singleton<UIScreenManager>.Instance.SceneData.BackButton;
            EventDelegate.Add(gemBackButton.OnBeforeTapBack, OnBeforeTapBack);
            UIButtonHeaderManager headerManager = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager;
            if (headerManager != null)
            {
                m_shopMenuButton = headerManager.GetButtonByHeaderType(UIButtonHeader.EHeaderType.Shop);
                EventDelegate.Add(m_shopMenuButton.ScreenChanger.onTrigger, OnShopButtonTriggerd);
            }

            m_rootCategoryContainer = null;
            // A deferred category wins over a deferred item. Scrollers are hidden while the target
            // is opened.
            if (s_setFocusOnCategoryOnActivate > 0)
            {
                m_shopScrollers.HideScrollers();
                OpenAndSetFocusOnItem((EShopCategory)s_setFocusOnCategoryOnActivate);
            }
            else if (!string.IsNullOrEmpty(s_setFocusOnItemOnActivate))
            {
                m_shopScrollers.HideScrollers();
                // When the id is not in the new catalog, the node is null and the root is shown
                // instead.
                ShopItemNode shopItemNode = CategoryRootNode.GetShopItemById(s_setFocusOnItemOnActivate);
                OpenAndSetFocusOnItem(shopItemNode, !string.IsNullOrEmpty(s_flipOnFocusId));
                if (shopItemNode == null)
                {
                    SetCurrentCategory(CategoryRootNode, false);
                }
            }
            else
            {
                SetCurrentCategory(CategoryRootNode, false);
            }
            // Runs after every path, including direct purchase categories still waiting for
            // pricing.
            m_shopScrollers.ResetScroller();

            // Both requests are consumed so a later activation does not repeat them.
            s_setFocusOnItemOnActivate = string.Empty;
            s_setFocusOnCategoryOnActivate = 0;

            EventManager eventManager = Singleton<StateManager>.Instance.EventManager;
            eventManager.GetEventManger(EEventType.Event_Shop_Item_Visibility).OnChanged += OnShopItemEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Category_Visibility).OnChanged += OnShopCategoryEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage).OnChanged += OnShopDiscountEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Category_Percentage).OnChanged += OnShopDiscountEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner).OnChanged += OnAdvertisementbannerEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Hard_Currency_Payout_Increase).OnChanged += OnHappyHourEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Category_Payout_Increase).OnChanged += OnCategoryPayoutIncreasedEventChanged;

            UIDirectPurchasesShopHelper directPurchasesShopHelper = UiMain.Instance.DirectPurchasesShopHelper;
            directPurchasesShopHelper.OnPricingListUpdated += OnPricingListUpdated;
            // Unlike UpdateDirectPurchasesShopList, this request is not silent. It is skipped
            // while a call is in flight, since the subscription above already receives that
            // result.
            if (!directPurchasesShopHelper.IsWaitingForNetworkCall)
            {
                directPurchasesShopHelper.UpdatePricingList(
                    _checkItemsShownInShopOnly: true, _updateSilently: false, _errorHandler: UINetworkAdaptor.ShopDirectPurchaseHandler);
            }

            // Replaces all shop entries in local storage with the CRC32 of every event known to
            // each event manager. Event types without a manager are skipped.
            var localStorage = SolraDor.Utils.Singleton<LocalStorage>.Instance;
            localStorage.SHOPRemoveAll();
            var allEventManager = System.Enum.GetValues(typeof(EEventType));
            for (int i = 0; i < allEventManager.Length; i++)
            {
                var evm = (EEventType)allEventManager.GetValue(i);
                EventManagerBase evmbase = eventManager.GetEventManger(evm);
                if (null == evmbase)
                    continue;
                var evs = evmbase.Events;
                for (int index = 0; index < evs.Count; ++index)
                {
                    EventBase ev = evs[index];
                    localStorage.SHOPAddValue(evm, ev.CRC32);
                }
            }
        }

        /// <summary>
        /// Drops all category, pricing and request state so the next activation starts from a fresh
        /// catalog and fresh pricings, then removes every subscription added in OnScreenActivate.
        /// </summary>
        private void OnScreenDeActivate()
        {
            m_buyShopItemHelper.LastShopBundleBeforeShop = null;
            m_currentCategoryContainer = null;
            m_nextCategoryContainer = null;
            m_categoryAfterProductPricingsRecived = null;
            m_setFocusOnItemAfterPriceUpdate = null;
            m_productPricings = null;
            m_rootCategoryContainer = null;
            s_setFocusOnItemOnActivate = string.Empty;
            s_setFocusOnCategoryOnActivate = 0;

            if (m_shopMenuButton != null)
            {
                EventDelegate.Remove(m_shopMenuButton.ScreenChanger.onTrigger, OnShopButtonTriggerd);
            }
            m_shopMenuButton = null;

            if (Singleton<UIScreenManager>.Instance.SceneData != null)
            {
                GenericBackButton gemBackButton = Singleton<UIScreenManager>.Instance.SceneData.BackButton;
                if (gemBackButton != null)
                {
                    EventDelegate.Remove(gemBackButton.OnBeforeTapBack, OnBeforeTapBack);
                }
            }

            // Listeners to OnDirectPurchasesItemUpdated must register again after each activation,
            // because the list is emptied here.
            OnDirectPurchasesItemUpdated.Clear();

            EventManager eventManager = Singleton<StateManager>.Instance.EventManager;
            eventManager.GetEventManger(EEventType.Event_Shop_Item_Visibility).OnChanged -= OnShopItemEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Category_Visibility).OnChanged -= OnShopCategoryEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage).OnChanged -= OnShopDiscountEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Category_Percentage).OnChanged -= OnShopDiscountEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner).OnChanged -= OnAdvertisementbannerEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Hard_Currency_Payout_Increase).OnChanged -= OnHappyHourEventChanged;
            eventManager.GetEventManger(EEventType.Event_Shop_Category_Payout_Increase).OnChanged -= OnCategoryPayoutIncreasedEventChanged;

            // UiMain and its helper may be gone during shutdown, so both are checked before
            // unsubscribing.
            if (UiMain.IsAvailable)
            {
                UIDirectPurchasesShopHelper directPurchasesShopHelper = UiMain.Instance.DirectPurchasesShopHelper;
                if (directPurchasesShopHelper != null)
                {
                    directPurchasesShopHelper.OnPricingListUpdated -= OnPricingListUpdated;
                    directPurchasesShopHelper.Clear();
                }
            }
        }

        /// <summary>
        /// The block on the product is lifted through a delay of 0. The purchase event fires only
        /// when the object is active and the current category holds direct purchase items; activity
        /// is tested first, so the current category, null after deactivate, is not read otherwise.
        /// </summary>
        private void OnDirectPurchasedVerifyed(string _productid)
        {
            SetDisabledShopItems(_productid, 0f);
            if (gameObject.activeInHierarchy && m_currentCategoryContainer.HasDirectPurchasesItem())
            {
                var scrollItem = ItemScroller.GetShopBaseItemByHustonId(_productid) as UIShopItemDetails;
                if (scrollItem != null)
                {
                    // Bundles paying into the wallet turn off wallet profile sync.
                    if (scrollItem.ShopBundle.HasWalletPayoutResource())
                    {
                        Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = false;
                    }

                    // The purchased event carries whether the inventory still has room for this
                    // bundle.
                    bool isEnabled = scrollItem.ShopBundle.HasInventorySpaceForBundle();
                    m_buyShopItemHelper.OnPurchasedEvent.Trigger(scrollItem.ShopItemId, isEnabled, true);
                }
            }
        }

        /// <summary>
        /// Shows the back button for every category except a node with no parent. The header's shop
        /// button is re-evaluated, and the heroic category gets its own container instead of the
        /// titled shop branch.
        /// </summary>
        private void OnChangingCategory(ShopCategoryNode _node)
        {
            m_screen.ShowBackButton = !(_node.ParentNode == null);

            UIButtonHeader headerButton = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager.GetButtonByHeaderType(UIButtonHeader.EHeaderType.Shop);
            var headerEvaluator = headerButton.GetComponent<UIButtonHeaderEvaluator>();
            if (headerEvaluator != null)
            {
                headerEvaluator.ForceEvaluat();
            }

            var shopBranch = _node.Category != EShopCategory.Shopcat_Heroic;
            if (shopBranch)
            {
                StringId titleId = s_shopTitleName;
                if (_node.NameKey != null)
                {
                    titleId = _node.NameKey;
                }

                m_shopBranchName.LocalizationKey = titleId;
            }

            m_shopBranchContainer.gameObject.SetActive(shopBranch);
            m_heroicBranchContainer.gameObject.SetActive(!shopBranch);
        }

        private void OnShopButtonTriggerd()
        {
            SetCurrentCategory(CategoryRootNode, false);
        }

        /// <summary>
        /// Decides whether the back tap stays in the shop. With a remembered bundle that is still
        /// in the catalog, focus returns to it. Otherwise, in a subcategory, the category node
        /// itself is focused inside its parent: a child of the root returns to the root with that
        /// child focused.
        /// </summary>
        private void OnBeforeTapBack()
        {
            if (m_nextCategoryContainer != null)
            {
                m_shopScrollers.OnTapBack();
            }

            var setFocusBackOnEnter = false;
            GenericBackButton backButton = Singleton<UIScreenManager>.Instance.SceneData.BackButton;

            if (m_buyShopItemHelper.LastShopBundleBeforeShop != null)
            {
                ShopItemNode shopitem = CategoryRootNode.GetShopItemById(m_buyShopItemHelper.LastShopBundleBeforeShop.id);
                if (shopitem != null)
                {
                    SetFocusOnItem(shopitem);
                    setFocusBackOnEnter = true;
                }

                m_buyShopItemHelper.LastShopBundleBeforeShop = null;
            }

            if (!setFocusBackOnEnter && CurrentCategoryContainer.ParentNode != null)
            {
                setFocusBackOnEnter = true;
                SetFocusOnItem(CurrentCategoryContainer);
            }

            // True makes the back button stop its own handling, since the shop already moved back.
            backButton.StopBackTapEvent = setFocusBackOnEnter;
        }

        /// <summary>
        /// Filters the waiting category with the cached pricings. If nothing is left, the root is
        /// shown and a requested focus is reported as failed. Otherwise either
        /// OnDirectPurchasesItemUpdated listeners handle it, with the category left unchanged, or
        /// the category becomes current and the requested item is focused, or index 0 if none was
        /// requested.
        /// </summary>
        private void UpdateCurrentCategoryProducts()
        {
            m_categoryAfterProductPricingsRecived.UpdateAvailableItemsByProductPricings(m_productPricings);
            if (m_categoryAfterProductPricingsRecived.ItemCount == 0)
            {
                SetCurrentCategory(CategoryRootNode, false);
                if (m_setFocusOnItemAfterPriceUpdate != null)
                {
                    s_itemAutoFocusSuccessful = false;
                    EventDelegate.Execute(OnItemAutoFocused);
                }
                // The waiting category is kept on this branch, so a later OnPricingListUpdated
                // filters it again.
                m_setFocusOnItemAfterPriceUpdate = null;
            }
            else
            {
                var hasDirectPurchasesItemEvent = OnDirectPurchasesItemUpdated.Count > 0;
                if (hasDirectPurchasesItemEvent)
                {
                    EventDelegate.Execute(OnDirectPurchasesItemUpdated);
                }
                else
                {
                    SetCurrentCategory(m_categoryAfterProductPricingsRecived, true);
                    var positionIndex = 0;
                    if (m_setFocusOnItemAfterPriceUpdate != null)
                    {
                        positionIndex = CurrentCategoryContainer.GetChildIndexByNode(m_setFocusOnItemAfterPriceUpdate);
                    }

                    m_shopScrollers.SetFocusOnChildByIndex(positionIndex);
                }

                if (m_setFocusOnItemAfterPriceUpdate != null)
                {
                    s_itemAutoFocusSuccessful = true;
                    EventDelegate.Execute(OnItemAutoFocused);
                }

                m_setFocusOnItemAfterPriceUpdate = null;
                m_categoryAfterProductPricingsRecived = null;
            }
        }

        /// <summary>
        /// Hides the loading overlay possibly shown by UpdateDirectPurchasesShopList, caches the
        /// pricings, and applies them only if a category is waiting.
        /// </summary>
        private void OnPricingListUpdated(ProductPricings _productPricings)
        {
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();

            m_productPricings = _productPricings;
            if (m_categoryAfterProductPricingsRecived != null)
            {
                UpdateCurrentCategoryProducts();
            }
        }

        /// <summary>
        /// A blocked item id and its remaining block time in seconds, counted down by
        /// UpdateBlockedShopItems.
        /// </summary>
        public class DisabledShopItems
        {
            public string ShopItemId;
            public float DisabledDelay;
        }
    }
}
