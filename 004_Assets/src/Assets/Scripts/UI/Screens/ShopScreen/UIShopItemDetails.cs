/*
 * A shop card that shows one shop bundle and flips between a main view and an info view.
 * UpdateData(node) only raises a flag; LateUpdate then rebinds the card, resets the cached
 * discount and happy-hour state, picks the starting view and fills it. A click sets
 * NextShopItemViewType, which notifies OnDisplayChanged listeners and plays the toggle tween
 * forward. When that tween finishes, the next LateUpdate swaps the visible half and plays the
 * tween in reverse. Update refreshes the countdowns every frame and refills the shown view when
 * discount or happy-hour data changes. While enabled, the card listens for purchases from the
 * shared buy helper.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Helpers.Shop;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Database;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Audio;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopItemDetails : UIShopBaseItem
    {
        private const string c_normalBackgroundSpriteName = "aUI_fra_goods_normal";
        private const string c_heroicBackgroundlaySpriteName = "aUI_fra_goods_heroic";

        /// <summary>
        /// Stored as Color32 and converted to Color in UpdateBasicLayout. In the info background
        /// colours, an alpha of 128 becomes about 0.502.
        /// </summary>
        private static readonly Color32 s_normalTitleColor = new Color32(126, 150, 163, 255);
        private static readonly Color32 s_heroicTitleColor = new Color32(38, 49, 64, 255);

        // 50% alpha
        private static readonly Color32 s_normalInfoBackgroundColor = new Color32(0, 0, 0, 127 + 1);
        // 50% alpha
        private static readonly Color32 s_heroicInfoBackgroundColor = new Color32(76, 87, 111, 127 + 1);

        [SerializeField]
        private BBTargetedTween m_toggleItemInfoTween;
        [SerializeField]
        private BBTargetedTween m_pressedTween;

        [SerializeField]
        private UISprite m_backgrond;
        [SerializeField]
        private UISprite m_fadeBackgrond;
        [SerializeField]
        private UIWidget m_infoOpenIndicator;
        [SerializeField]
        private UIWidget m_infoCloseIndicator;
        [SerializeField]
        private UISprite m_infoButtonBackgrond;

        [SerializeField]
        private UIExtendedLabel m_itemName;
        [SerializeField]
        private UISprite m_titleBackgorund;
        [SerializeField]
        private GameObject m_infoPopupArrowTarget;

        [SerializeField]
        private UIShopItemMainDetails m_itemMainDetails;
        [SerializeField]
        private UIShopItemInfoDetails m_itemInfoDetails;

        /// <summary>
        /// Raised with the new target view whenever NextShopItemViewType changes. It is set to null
        /// in OnDestroyItem, so the setter checks it for null.
        /// </summary>
        public SimpleDelegate OnDisplayChanged;

        /// <summary>
        /// The shown view is the half that is currently active; the next view is the target. The
        /// two differ while the toggle tween runs and until LateUpdate performs the swap.
        /// </summary>
        private UIShopBaseItem.EShopItemViewType m_shopItemViewTypeShown;
        private UIShopBaseItem.EShopItemViewType m_nextShopItemViewType;
        private ShopItemNode m_itemNodeData;
        private UIShopItemScroller m_shopItemScrollerParent;
        /// <summary>
        /// Set when the forward tween starts and cleared after LateUpdate reverses it. While it is
        /// set, further view changes only update the target and do not start another tween.
        /// </summary>
        private bool m_hasClosingItemTweenStarted;
        /// <summary>
        /// Set by OnTweenFinished and consumed once by LateUpdate.
        /// </summary>
        private bool m_reverseToggleTweenOnNextUpdate;
        /// <summary>
        /// Raised by UpdateData(node) and by a purchase. It is consumed in LateUpdate, so several
        /// requests in one frame cause a single rebind.
        /// </summary>
        private bool m_updateDataNow;

        /// <summary>
        /// The cached discount values are compared on each read to detect changes. UpdateData
        /// resets the end time to long.MaxValue and the value to 0, so the first real read normally
        /// counts as a change.
        /// </summary>
        private int m_discountIntValue;
        private long m_discountEndTime;
        private DateTime m_discountEndTimeInDateTime;

        private float m_happyHourValue;
        private long m_happyHourEndTime;
        private DateTime m_happyHourEndTimeInDateTime;


        // --------------------------------------------------------------------

        public UIShopItemDetails()
        {
            // The delegate is declared with the view type as its single argument type, which
            // matches the value passed in the NextShopItemViewType setter.
            OnDisplayChanged = new SimpleDelegate(this, typeof(UIShopBaseItem.EShopItemViewType));
        }

        // --------------------------------------------------------------------

        public GameObject BuyButton
        {
            get { return m_itemInfoDetails.BuyButton; }
        }

        // --------------------------------------------------------------------

        public string ShopItemId
        {
            // Requires a bound node; this getter throws before the first LateUpdate rebind, which
            // is why StartItemPurchasedEffect checks m_itemNodeData first.
            get { return m_itemNodeData.ShopBundle.id; }
        }

        // --------------------------------------------------------------------

        public ShopBundle ShopBundle
        {
            get { return m_itemNodeData.ShopBundle; }
        }

        // --------------------------------------------------------------------

        /// <summary>
        /// Gets the shop data type for this node
        /// </summary>
        public override EShopNodeType ShopDataNodeType
        {
            get { return EShopNodeType.Item; }
        }

        // --------------------------------------------------------------------

        public UIShopItemScroller ShopItemsScrollParent
        {
            set { m_shopItemScrollerParent = value; }
        }

        // --------------------------------------------------------------------


        public UIShopBaseItem.EShopItemViewType OnOpenViewTypeInLateUpdate { get; set; }

        // --------------------------------------------------------------------

        public GameObject InfoPopupArrowTarget
        {
            // Falls back to the card's own GameObject when no separate arrow target is assigned.
            get { return m_infoPopupArrowTarget ?? gameObject; }
        }

        // --------------------------------------------------------------------

        public UIShopBaseItem.EShopItemViewType NextShopItemViewType
        {
            get { return m_nextShopItemViewType; }
            set
            {
                // Assigning the current value does nothing, so listeners are not notified twice
                // and no tween restarts.
                if (m_nextShopItemViewType == value)
                {
                    return;
                }

                m_nextShopItemViewType = value;

                // Listeners are told about the target before any tween starts. The popup handler
                // closes its popup as soon as the target is ItemMain.
                if (OnDisplayChanged != null)
                {
                    OnDisplayChanged.Trigger(m_nextShopItemViewType);
                }

                // Example: on a click from main to info, next is ItemInfo and shown is ItemMain,
                // so the tween runs for 0.1 s instead of 0.15 s, and the info details are filled
                // first so they are ready when LateUpdate swaps the halves.
                if (m_nextShopItemViewType != ShopItemViewTypeShown && !m_hasClosingItemTweenStarted)
                {
                    float tweenDuration = 0.15f;

                    if (m_nextShopItemViewType == UIShopBaseItem.EShopItemViewType.ItemInfo)
                    {
                        // on opening shorten the tween
                        tweenDuration = 0.1f;
                        UpdateDataByViewType(UIShopBaseItem.EShopItemViewType.ItemInfo);
                    }

                    m_toggleItemInfoTween.duration = tweenDuration;

                    if (!m_reverseToggleTweenOnNextUpdate)
                    {
                        // The finish callback is added as one-shot, so it fires once per forward
                        // play. The actual swap waits for LateUpdate through
                        // m_reverseToggleTweenOnNextUpdate.
                        m_hasClosingItemTweenStarted = true;
                        // we want to change the visibility to ItemMain after the banner is tweening
                        EventDelegate.Add(m_toggleItemInfoTween.onFinished, OnTweenFinished, true);
                        m_toggleItemInfoTween.StartTweenPlayForward();
                    }
                }
            }
        }

        // --------------------------------------------------------------------

        private UIShopBaseItem.EShopItemViewType ShopItemViewTypeShown
        {
            get { return m_shopItemViewTypeShown; }
            set
            {
                // Visibility is applied before the value is stored, so the active halves always
                // match the shown view.
                SetShopTypeVisibility(value, true);
                m_shopItemViewTypeShown = value;
            }
        }

        // --------------------------------------------------------------------

        private bool IsAlreadyOwned { get; set; }
        private bool IsUnlocked { get; set; }
        private bool IsHeroicShop { get; set; }

        // --------------------------------------------------------------------

        public override void UpdateData(ShopBaseNode _baseNode)
        {
            // Rebinding is deferred to LateUpdate through the flag.
            base.UpdateData(_baseNode);

            m_updateDataNow = true;
        }

        // --------------------------------------------------------------------

        public override void ResetItemContainer()
        {
            // Goes through the setter, so listeners are notified and, if the info half is showing,
            // the card tweens back to main.
            NextShopItemViewType = EShopItemViewType.ItemMain;
        }
        // --------------------------------------------------------------------

        public void OnTapBuyItem()
        {
            UIBuyShopItemHelper shopItemHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
            // The purchase uses the cost after discount, the same cost the card displays.
            shopItemHelper.BuyItem(m_itemNodeData.ShopBundle, m_itemNodeData.ShopBundle.GetFinalDiscountedResourceCost(), true);
        }

        // --------------------------------------------------------------------

        public void StartItemPurchasedEffect(string _bundleId, bool _wasSentToInventory, bool _isBuyingFromShop)
        {
            // Every enabled card receives every purchase event; only the card whose bundle id or
            // houstonId matches reacts.
            if(m_itemNodeData == null)
            {
                return;
            }

            if(_bundleId != ShopItemId && _bundleId != m_itemNodeData.ShopBundle.houstonId)
            {
                return;
            }

            int rank;
            // A heroic bundle with a rank shows only the rank unlock overlay. The card is not
            // rebound and is not flipped back.
            if(m_itemNodeData.ShopBundle.category == EShopCategory.Shopcat_Heroic
                && m_itemNodeData.ShopBundle.TryGetHeroicRank(out rank))
            {
                StartHeroicRankUnlockAnimation(rank);
                return;
            }

            // The card rebinds on the next LateUpdate to pick up owned or unlocked state, and
            // flips back to its main view.
            m_updateDataNow = true;
            ResetItemContainer();

            if(!_wasSentToInventory)
            {
                SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.BS_Game_ItemStoredInInventory), false);
            }

            // The received-item animation plays only for purchases made from the shop, with
            // bundleValue 0, for a bundle still shown in the shop given the tutorial state.
            if(_isBuyingFromShop && m_itemNodeData.ShopBundle.bundleValue == 0 && m_itemNodeData.ShopBundle.IsShownInShop(SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialActive))
            {
                EventDelegate.Callback onFinishedFirstStage = null;
                EventDelegate.Callback onFinishedSecondStage = null;

                // The claim sound plays after the second stage when the payout includes a wallet
                // resource, and after the first stage otherwise.
                if(m_itemNodeData.ShopBundle.HasWalletPayoutResource())
                {
                    onFinishedSecondStage = OnAnimationFinished;
                }
                else
                {
                    onFinishedFirstStage = OnAnimationFinished;
                }

                UIRecivedItemManager recivedItemMgr = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;
                recivedItemMgr.StartReciveItemAnimation(
                    m_itemNodeData.ShopBundle,
                    m_itemMainDetails.ItemTextureObject,
                    null,
                    onFinishedFirstStage,
                    true,
                    onFinishedSecondStage, _wasSentToInventory);
            }
        }

        // --------------------------------------------------------------------

        private void StartHeroicRankUnlockAnimation(int _rank)
        {
            // Uses the parent scroller's overlay, so ShopItemsScrollParent must be set before a
            // heroic purchase arrives.
            UIHeroicRankUnlock animation = m_shopItemScrollerParent.HeroicRankUnlockOverlay;
            animation.Init(_rank, m_itemNodeData.ShopBundle);
            animation.gameObject.SetActive(true);
        }

        // --------------------------------------------------------------------

        private void OnShopItemPurchased(params object[] _params)
        {
            // Arguments arrive in a fixed order: bundle id, sent-to-inventory flag,
            // bought-from-shop flag. The casts throw if the event sends other types.
            string bundleId = (string)_params[0];
            bool wasSentToInventory = (bool)_params[1];
            bool isBuyingFromShop = (bool)_params[2];

            StartItemPurchasedEffect(bundleId, wasSentToInventory, isBuyingFromShop);

            // This runs for every purchase event, whether or not it matched this card's bundle.
            if(m_shopItemScrollerParent != null)
            {
                // the limited visibility of some items could have changed
                m_shopItemScrollerParent.OnForceUpdateLayout(null);
            }

            // The unlock sound depends on this card's parent category, not on the purchased
            // bundle, so each enabled heroic card plays it for any purchase.
            if (m_itemNodeData != null && m_itemNodeData.ParentNode.Category == EShopCategory.Shopcat_Heroic)
            {
                AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_unlock_buymissionunlock);
            }
        }

        // --------------------------------------------------------------------

        private void OnAnimationFinished()
        {
            AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_generic_claim);
        }

        // --------------------------------------------------------------------

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        // --------------------------------------------------------------------

        protected override void OnDestroyItem()
        {
            // Drops the node, the listeners and the parent, so later events find nothing bound.
            m_itemNodeData = null;
            OnDisplayChanged = null;
            m_shopItemScrollerParent = null;
        }

        // --------------------------------------------------------------------

        protected override void OnItemPress(bool _pressed)
        {
            if (_pressed)
            {
                m_pressedTween.StartTweenPlayForward();
            }
            else
            {
                m_pressedTween.SetTweenToBeginning();
            }
        }

        // --------------------------------------------------------------------

        protected override void OnItemDragStart()
        {
            // Dragging a selected card plays the press effect backwards, undoing a press that
            // turned into a scroll.
            if (IsSelected)
            {
                m_pressedTween.StartTweenPlayReverse();
            }
        }

        // --------------------------------------------------------------------

        protected override void OnItemClicked()
        {
            // The next view is set before OnSelected runs, so anything reading
            // NextShopItemViewType during selection already sees the target.
            switch (ShopItemViewTypeShown)
            {
                case UIShopBaseItem.EShopItemViewType.ItemMain:
                {
                    NextShopItemViewType = UIShopBaseItem.EShopItemViewType.ItemInfo;
                    // can select
                    EventDelegate.Execute(OnSelected);
                    break;
                }
                case UIShopBaseItem.EShopItemViewType.ItemInfo:
                {
                    NextShopItemViewType = UIShopBaseItem.EShopItemViewType.ItemMain;
                    // close
                    EventDelegate.Execute(OnSelected);
                    break;
                }
            }
        }

        // --------------------------------------------------------------------

        private void OnEnable()
        {
            // The subscription is made only when UiMain is available; OnDisable mirrors it with
            // extra null checks on the scene data and shop details.
            if (UiMain.IsAvailable)
            {
                UIBuyShopItemHelper shopItemHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
                if (shopItemHelper != null)
                {
                    shopItemHelper.OnPurchasedEvent += OnShopItemPurchased;
                }
            }
        }

        // --------------------------------------------------------------------

        private void OnDisable()
        {
            if (UiMain.IsAvailable && Singleton<UIScreenManager>.Instance.SceneData != null
                && Singleton<UIScreenManager>.Instance.SceneData.ShopDetails != null)
            {
                UIBuyShopItemHelper shopItemHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
                if (shopItemHelper != null)
                {
                    shopItemHelper.OnPurchasedEvent -= OnShopItemPurchased;
                }
            }
        }

        // --------------------------------------------------------------------

        private void OnTweenFinished()
        {
            // The swap itself waits for LateUpdate.
            m_reverseToggleTweenOnNextUpdate = true;
        }

        // --------------------------------------------------------------------

        private void Update()
        {
            // If both discount and happy-hour data change in the same frame, the shown view is
            // refilled twice.
            if (CurrentShopBaseNode != null)
            {
               var discountDateHasChanged = UpdateDiscountData();
               var happyDateHasChanged = UpdateHappyHourData();

                UpdateDiscountTimer();
                UpdateHappyHourTimer();

                if (discountDateHasChanged)
                {
                    UpdateDataByViewType(ShopItemViewTypeShown);
                }

                if (happyDateHasChanged)
                {
                    UpdateDataByViewType(ShopItemViewTypeShown);
                }
            }
        }

        // --------------------------------------------------------------------

        private void LateUpdate()
        {
            // The rebind runs before the pending swap, so a swap requested in the same frame sees
            // the reset flags and is dropped.
            UpdateData();

            if (m_reverseToggleTweenOnNextUpdate)
            {
                m_reverseToggleTweenOnNextUpdate = false;
                // The halves switch while the tween sits at its end, and playing it backwards then
                // reveals the new half. Clearing the flag allows the next toggle.
                ShopItemViewTypeShown = NextShopItemViewType;
                m_toggleItemInfoTween.StartTweenPlayReverse();
                m_hasClosingItemTweenStarted = false;
            }
        }

        // --------------------------------------------------------------------

        private void UpdateData()
        {
            // The flag is cleared at the end even when no node is present, so a request raised
            // without a node is dropped.
            if (m_updateDataNow && CurrentShopBaseNode != null)
            {
                m_itemNodeData = (ShopItemNode)CurrentShopBaseNode;

                IsHeroicShop = m_itemNodeData.ShopBundle.IsHeroicBundle();
                IsUnlocked = m_itemNodeData.ShopBundle.IsUnlocked();
                IsAlreadyOwned = m_itemNodeData.ShopBundle.IsAlreadyOwned();

                // Reset to sentinels so the reads below treat the bundle's current data as new.
                // For example, a 20% discount ending at time T compares MaxValue with T, counts as
                // a change and computes its DateTime.
                m_discountEndTime = long.MaxValue;
                m_happyHourEndTime = long.MaxValue;
                m_discountIntValue = 0;
                m_happyHourValue = 0;
                // Tween state from the previous binding is discarded so the new bundle starts
                // untoggled.
                m_hasClosingItemTweenStarted = false;
                m_reverseToggleTweenOnNextUpdate = false;

                // The static id marks one bundle to open in its info view. Clearing it makes the
                // request apply to a single card, once.
                if (UIShopDetails.s_flipOnFocusId == m_itemNodeData.ShopBundle.id)
                {
                    OnOpenViewTypeInLateUpdate = UIShopBaseItem.EShopItemViewType.ItemInfo;
                    UIShopDetails.s_flipOnFocusId = string.Empty;
                }

                UpdateBasicLayout();
                UpdateDiscountData();
                UpdateHappyHourData();
                UpdateDiscountTimer();
                UpdateHappyHourTimer();

                // just in case we remove it and dont get bitten by another class
                EventDelegate.Remove(m_toggleItemInfoTween.onFinished, OnTweenFinished);

                // The shown view goes through its setter to apply visibility, while the next-view
                // field is written directly, skipping listener notification and the tween.
                ShopItemViewTypeShown = OnOpenViewTypeInLateUpdate;
                m_nextShopItemViewType = OnOpenViewTypeInLateUpdate;
                if (OnOpenViewTypeInLateUpdate == UIShopBaseItem.EShopItemViewType.ItemInfo)
                {
                    // The main details are filled as well, so they are current if the card later
                    // flips back.
                    UpdateDataByViewType(UIShopBaseItem.EShopItemViewType.ItemMain);

                    // @NOTE hack, fast blow through NextShopItemViewType menu to set it to the info
                    UIShopBaseItem.Current = this;
                    EventDelegate.Execute(OnSelected);
                    UIShopBaseItem.Current = null;
                }
                UpdateDataByViewType(ShopItemViewTypeShown);

                // Puts the toggle tween at its start so the freshly shown half appears without an
                // animation in progress.
                m_toggleItemInfoTween.SetTweenToBeginning();

                m_itemName.text = m_itemNodeData.ShopBundle.LocaName();

                // Goes back to the default so the next rebind opens in the main view unless
                // another request is made.
                OnOpenViewTypeInLateUpdate = UIShopBaseItem.EShopItemViewType.ItemMain;
            }

            m_updateDataNow = false;
        }

        // --------------------------------------------------------------------

        private void UpdateBasicLayout()
        {
            Color titleColor = s_normalTitleColor;
            Color backgroundColor = s_normalInfoBackgroundColor;
            string backgroundSpriteName = c_normalBackgroundSpriteName;

            // A heroic bundle uses its own colours and sprite. Otherwise, the preview item's
            // UseDarkPriceBackground raises the info background alpha from about 0.5 to 0.8.
            if (IsHeroicShop)
            {
                titleColor = s_heroicTitleColor;
                backgroundColor = s_heroicInfoBackgroundColor;
                backgroundSpriteName = c_heroicBackgroundlaySpriteName;
            }
            else if (ShopBundle != null)
            {
                GameID previewImageGameID = ShopBundle.GetPreviewImageGameID();

                GameDB gameDB = Main.Instance.GameDB;
                ItemDef item = gameDB.GetItem<ItemDef>(previewImageGameID);
                if (item != null  && item.UseDarkPriceBackground)
                {
                    // special: use 80% alpha for shop item image background
                    backgroundColor.a = 0.8f;
                }
            }

            m_infoButtonBackgrond.color = backgroundColor;
            m_titleBackgorund.color = titleColor;
            m_backgrond.spriteName = backgroundSpriteName;
            // The fade background is shown only for heroic bundles.
            m_fadeBackgrond.gameObject.SetActive(IsHeroicShop);
        }

        // --------------------------------------------------------------------

        private void UpdateDataByViewType(UIShopBaseItem.EShopItemViewType _viewType)
        {
            // Each view has its own detail component; only the requested one is refilled.
            switch(_viewType)
            {
                case UIShopBaseItem.EShopItemViewType.ItemMain:
                    {
                        m_itemMainDetails.UpdateData(m_itemNodeData);
                        break;
                    }
                case UIShopBaseItem.EShopItemViewType.ItemInfo:
                    {
                        m_itemInfoDetails.UpdateData(m_itemNodeData);
                        break;
                    }
            }
        }

        // --------------------------------------------------------------------

        private bool UpdateDiscountData()
        {
            if (m_itemNodeData == null)
            {
                return false;
            }

            long oldDiscountEndTime = m_discountEndTime;
            int oldDiscountIntValue = m_discountIntValue;

            // The out parameters overwrite the cached fields whatever the method returns, so the
            // comparison below uses the values it just wrote.
            bool hasDiscountData = m_itemNodeData.ShopBundle.GetDiscountData(out m_discountEndTime, out m_discountIntValue);

            // A change in the end time or in the value counts, even when no data is returned. For
            // example, a discount going from 20 to 0 reports a change, so Update refills the view.
            bool discountHasChanged = oldDiscountEndTime != m_discountEndTime
                || Math.Abs(oldDiscountIntValue - m_discountIntValue) > 0;

            if(hasDiscountData && discountHasChanged)
            {
                // The DateTime form is recomputed only when a discount exists and has changed,
                // because the timer reads it each frame.
                m_discountEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_discountEndTime);
            }

            return discountHasChanged;
        }

        // --------------------------------------------------------------------

        private bool UpdateHappyHourData()
        {
            if(m_itemNodeData == null)
            {
                return false;
            }

            long oldHappyHourEndTime = m_happyHourEndTime;
            float oldHappyHourValue = m_happyHourValue;

            bool hasHappyHourData = ShopBundleExtension.GetShopCategoryHappyHourData(m_itemNodeData.ShopBundle.category, out m_happyHourEndTime, out m_happyHourValue);
            // Unlike the discount check, this counts a change only when happy-hour data is
            // present, so a category that loses its happy hour reports no change.
            bool happyHourHasChanged = hasHappyHourData && (oldHappyHourEndTime != m_happyHourEndTime || Math.Abs(oldHappyHourValue - m_happyHourValue) > 0);

            if (happyHourHasChanged)
            {
                m_happyHourEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_happyHourEndTime);
            }

            return happyHourHasChanged;
        }

        // --------------------------------------------------------------------

        private void UpdateDiscountTimer()
        {
            // Seconds left until the discount ends, by server UTC time. For example, an end at
            // 12:00:30 with the server at 12:00:00 gives 30. The value turns negative once the end
            // time has passed, and is 0 when there is no discount or no resource cost.
            double discoutTimer = 0;

            // only show if we have a discount percentage and a money related resource cost
            if (m_discountIntValue > 0 && m_itemNodeData.ShopBundle.HasResourceCost())
            {
                DateTime currentServerTime = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
                TimeSpan difference = m_discountEndTimeInDateTime - currentServerTime;
                discoutTimer = difference.TotalSeconds;
            }

            m_itemMainDetails.DiscountTimeLeftLeft = discoutTimer;
        }

        // --------------------------------------------------------------------

        private void UpdateHappyHourTimer()
        {
            double happyHourTimer = 0;

            // only show if we have a happy percentage and there is no money related resource cost
            if (m_happyHourValue > 0 && !m_itemNodeData.ShopBundle.HasResourceCost())
            {
                DateTime currentServerTime = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
                TimeSpan difference = m_happyHourEndTimeInDateTime - currentServerTime;
                happyHourTimer = difference.TotalSeconds;
            }

            m_itemMainDetails.HappyHourTimeLeft = happyHourTimer;
        }

        // --------------------------------------------------------------------

        private void UpdateCurrency(UISprite _sprite, UILabel _label, GameObject _currencyContainer)
        {
            bool showCurrency = false;

            if (!IsAlreadyOwned)
            {
                if (m_itemNodeData.DataType == EShopDataType.DirectPurchasItem)
                {
                    showCurrency = true;
                    UpdateHardCurrencyCost(_sprite, _label);
                }
                else if (m_itemNodeData.ShopBundle.HasResourceCost())
                {
                    showCurrency = true;
                    UpdateCurrencyCost(_sprite, _label);
                }
            }

            _currencyContainer.SetActive(showCurrency);
        }

        // --------------------------------------------------------------------

        private void UpdateCurrencyCost(UISprite _sprite, UILabel _label)
        {
            Resource costResource = m_itemNodeData.ShopBundle.GetFinalDiscountedResourceCost();

            string iconName = string.Empty;
            CurrencyDescription currencyDesciption;
            if(SolraDor.Utils.Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)costResource.type, out currencyDesciption))
            {
                iconName = currencyDesciption.SmallIconName;
            }

            _sprite.gameObject.SetActive(true);
            _sprite.spriteName = iconName;

            _label.text = LocalizationManager.Instance.GetInteger(costResource.amount);
        }

        // --------------------------------------------------------------------

        private void UpdateHardCurrencyCost(UISprite _sprite, UILabel _label)
        {
            ShopDirectPurchasItemNode itemDetails = m_itemNodeData as ShopDirectPurchasItemNode;
            if(itemDetails != null)
            {
                _sprite.gameObject.SetActive(false);
                _label.text = itemDetails.ItemCurrencyText;
            }
        }

        // --------------------------------------------------------------------

        private void SetShopTypeVisibility(UIShopBaseItem.EShopItemViewType _shopItemViewType, bool _visible)
        {
            // Only the requested half and its matching indicator are turned on, and the other half
            // is turned off. The main half pairs with the open indicator and the info half with
            // the close indicator. _visible false, or any other view type, hides both halves.
            bool shopItemMainVisible = false;
            bool shopItemInfoVisible = false;
            switch (_shopItemViewType)
            {
                case UIShopBaseItem.EShopItemViewType.ItemMain:
                    shopItemMainVisible = _visible;
                    break;
                case UIShopBaseItem.EShopItemViewType.ItemInfo:
                    shopItemInfoVisible = _visible;
                    break;
            }

            m_itemMainDetails.gameObject.SetActive(shopItemMainVisible);
            m_infoOpenIndicator.gameObject.SetActive(shopItemMainVisible);

            m_itemInfoDetails.gameObject.SetActive(shopItemInfoVisible);
            m_infoCloseIndicator.gameObject.SetActive(shopItemInfoVisible);
        }
    }
}
