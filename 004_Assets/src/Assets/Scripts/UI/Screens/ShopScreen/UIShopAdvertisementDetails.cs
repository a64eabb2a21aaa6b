/*
 * Shows one advertisement banner in the shop and turns a tap on it into navigation to the matching
 * shop item, category or campaign preview. UpdateAdvertisementData takes an ad event, looks up its
 * shop item, picks exactly one of three detail panels (happy hour, direct purchase or standard),
 * fills it, tints the background and then activates the GameObject; Clear undoes this and hides
 * it. While active, Update lets the chosen panel refresh its dynamic data every frame. Press and
 * drag hooks from the base item drive a pressed tween, and a completed tap fires OnSelected and
 * then OnClickedtoRedirect, which opens the right screen or preview.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.MVC.Controllers.Banner;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.Screens.ShopScreen.Advertisement;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopAdvertisementDetails : UIShopBaseItem
    {
        #region Static Attributes
        /// <summary>
        /// Opaque white tint, so the background image shows unchanged; used whenever the template's
        /// background is not tintable.
        /// </summary>
        private static readonly Color32 s_defaultbackgroundColor = new Color32(255, 255, 255, 255);
        #endregion
        #region Serialized Fields

        [CheckAssigned][SerializeField]
        private GameObject m_onSelectedTweensGameObject;
        [SerializeField, CheckAssigned]
        private GameObject m_onFadeOutTweensGameObject;
        [SerializeField, CheckAssigned]
        private NGUIExtensions.Tweens.BBTargetedTween m_pressedTween;
        [CheckAssigned][SerializeField]
        private UITexture m_backgroundTexture;
        [CheckAssigned][SerializeField]
        private UIShopAdStandardDetails m_standardDetails;
        [SerializeField, CheckAssigned]
        private UIHappyHourAdvertisementDetails m_happyHourDetails;
        [SerializeField, CheckAssigned]
        private UIShopAdEventDetails m_eventDetails;
        [SerializeField, CheckAssigned]
        private UIBannerShopAdvertisementController m_bannerShopAdertisementController;
        #endregion
        #region Attributes
        /// <summary>
        /// Mirrors the GameObject's active state; it is only assigned through IsActive, so the two
        /// stay in step.
        /// </summary>
        private bool m_isActive = false;
        /// <summary>
        /// Shop item for the ad's product id; null when the product is not in the category tree,
        /// and then taps fall back to the ad's category.
        /// </summary>
        private ShopItemNode m_itemNodeData = null;
        private EventShopAdvertisement m_shopEvent = null;
        /// <summary>
        /// The one detail panel currently shown; null after Clear, so Update refreshes nothing.
        /// </summary>
        private IShopAdBaseDetails m_currentActive;
        /// <summary>
        /// Layout the ad was last filled for; it selects which background image UpdateTexture
        /// loads.
        /// </summary>
        private EBannerType m_bannerType;
        /// <summary>
        /// Decides whether UpdateAdvertisementData enables the collider; defaults to true, so ads
        /// are tappable unless a caller turns this off.
        /// </summary>
        private bool m_isAllowedToBeTapped = true;
        #endregion
        #region Properties
        public NGUIExtensions.Tweens.BBTargetedTween[] SelectTweens { get; private set; }
        public NGUIExtensions.Tweens.BBTargetedTween[] FadeOutTweens { get; private set; }
        public bool IsAllowedToBeTapped { get { return m_isAllowedToBeTapped; } set { m_isAllowedToBeTapped = value; } }

        public override EShopNodeType ShopDataNodeType { get { return EShopNodeType.Advertisement; } }
        public bool IsActive
        {
            get { return m_isActive; }
            set 
            {
                m_isActive = value;
                // Toggling the whole GameObject hides an inactive view and marks it as free for
                // reuse by the owning list's lookup.
                gameObject.SetActive(m_isActive);
            }
        }

        /// <summary>
        /// Size this instance was created for; set at creation by the owning list and compared when
        /// looking for a free instance.
        /// </summary>
        public EBannerType LayoutType { get; set; }
        #endregion

        #region Public Methodes

        /// <summary>
        /// Jumps the first enter tween on the enter-tweens object to its end state, so the banner
        /// appears without animating in.
        /// </summary>
        public void InstantShowItem()
        {
            m_onEnterTweensGameObject.GetComponent<NGUIExtensions.Tweens.BBTargetedTween>().SetTweenToEnd();
        }

        /// <summary>
        /// Only happy-hour nodes are handled: the happy-hour ad for the node's parent category is
        /// shown in the wide layout. Any other node, including null, leaves the view as it is.
        /// </summary>
        public override void UpdateData(ShopBaseNode _baseNode)
        {
            ShopHappyHour happyHour = _baseNode as ShopHappyHour;
            if (happyHour != null)
            {
                EventShopAdvertisementsManager e = 
                    (EventShopAdvertisementsManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(AcierProtocol.EEventType.Event_Shop_Ad_Banner);
                EventShopAdvertisement eventShopAdvertisement = e.GetHappyHourAdvertisementByCategory(_baseNode.ParentNode.Category);
                //Has to always be false since HH ads are not being shown in ad banner in the shop
                m_bannerShopAdertisementController.IsAllowedToBeTapped = false;
                // The flag set above belongs to the banner controller; the view's own
                // IsAllowedToBeTapped, which decides collider activation in
                // UpdateAdvertisementData, is not touched. A null ad for the category makes that
                // call clear the view.
                UpdateAdvertisementData(eventShopAdvertisement, EBannerType.Advertisement1X2);
            }
        }

        public void UpdateAdvertisementData(EventShopAdvertisement _shopEvent, EBannerType _bannerType)
        {
            // Resets the base state first: the node is cleared, the collider disabled and the main
            // container hidden; the container is shown again at the end only when an ad is
            // present.
            base.UpdateData(null);
            m_shopEvent = _shopEvent;
            m_bannerType = _bannerType;
            // Overrides the disable just done: the collider is on only for a real ad and only
            // while tapping is allowed.
            ActivateColliders(_shopEvent != null && IsAllowedToBeTapped);
            if (_shopEvent == null)
            {
                Clear();
                return;
            }
            var banner = m_shopEvent.Template;
            var details = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
            // May be null; GetSelectTargets then falls back to the category, and UpdateTexture
            // skips the quality adjustment of the tint.
            m_itemNodeData = details.CategoryRootNode.GetShopItemById(banner.ShopProductId);

            bool isEventDetailsActive = false;
            bool isStandardDetailsActive = false;
            bool isHappyHourActive = false;

            // The order decides ties: a happy-hour banner wins even with a direct-purchase layout,
            // then direct purchase, else standard.
            if (banner.IsHappyHourBanner())
            {
                isHappyHourActive = true;
                m_currentActive = m_happyHourDetails;
            }
            else if (banner.AdvertisementBannerLayoutType == EAdvertisementBannerType.DirectPurchase)
            {
                isEventDetailsActive = true;
                m_currentActive = m_eventDetails;
            }
            else
            {
                isStandardDetailsActive = true;
                m_currentActive = m_standardDetails;
            }
            // The panel is filled using the banner controller's LayoutType, not the _bannerType
            // passed in; the three assignments below then leave exactly one panel visible.
            m_currentActive.UpdateDetails(m_shopEvent, m_bannerShopAdertisementController.LayoutType);
            m_eventDetails.IsActive = isEventDetailsActive;
            m_standardDetails.IsActive = isStandardDetailsActive;
            m_happyHourDetails.IsActive = isHappyHourActive;

            UpdateTexture();
            // Reverses the hide done by base.UpdateData(null); IsActive then turns on the
            // GameObject itself.
            MainContainer.gameObject.SetActive(true);
            IsActive = true;
        }

        /// <summary>
        /// Hides the view and drops the ad, item and panel references; the panels' own IsActive
        /// flags keep their values until the next fill.
        /// </summary>
        public void Clear()
        {
            IsActive = false;
            m_itemNodeData = null;
            m_shopEvent = null;
            m_currentActive = null;
        }

        /// <summary>
        /// Returns where a tap should lead: the item's parent category and the item itself when the
        /// product was found, otherwise the ad's configured category and a null item. The fallback
        /// reads m_shopEvent, so call this only while an ad is shown.
        /// </summary>
        public void GetSelectTargets(out ShopCategoryNode _nextCategory, out ShopBaseNode _selectItem)
        {
            ShopCategoryNode nextCategory = null;
            ShopBaseNode selectItem = null;
            if (m_itemNodeData != null)
            {
                nextCategory = m_itemNodeData.ParentNode;
                selectItem = m_itemNodeData;
            }
            else
            {
                var details = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
                nextCategory = details.CategoryRootNode.GetShopCategoryByType(m_shopEvent.Template.ShopCategory);
            }

            _nextCategory = nextCategory;
            _selectItem = selectItem;
        }
        #endregion

        #region Event Handler
        protected override void OnAwake()
        {
            // Runs from the base Awake after EnterScreenTweens is cached; every tween component on
            // each object is collected, so several tweens can run together.
            SelectTweens = m_onSelectedTweensGameObject.GetComponents<NGUIExtensions.Tweens.BBTargetedTween>();
            FadeOutTweens = m_onFadeOutTweensGameObject.GetComponents<NGUIExtensions.Tweens.BBTargetedTween>();
        }

        protected override void OnDestroyItem()
        {
            base.OnDestroyItem();
            Clear();
            FadeOutTweens = null;
            SelectTweens = null;
        }

        /// <summary>
        /// Press plays the pressed tween forward, and release snaps it back without animating.
        /// ActivateColliders also calls this with false, so toggling taps resets the pressed look.
        /// </summary>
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

        /// <summary>
        /// IsSelected is still true here because the base clears it only after this hook, so a drag
        /// that starts during a press eases the pressed tween back.
        /// </summary>
        protected override void OnItemDragStart()
        {
            if (IsSelected)
            {
                m_pressedTween.StartTweenPlayReverse();
            }
        }

        /// <summary>
        /// Runs on the release of a press that did not become a drag, and only for a profile
        /// holding the shop entitlement. OnSelected listeners run first, then the redirect, then
        /// the banner controller's navigation.
        /// </summary>
        protected override void OnItemClicked()
        {
            if (IsSelected && Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.ShopEntitlementGUID))
            {
                EventDelegate.Execute(OnSelected);
                OnClickedtoRedirect(m_shopEvent);
                m_bannerShopAdertisementController.OnNavigateToScreen();
            }
        }
        #endregion

        #region MonoBehavior Calls

        private void Update()
        {
            // Cleared views do no per-frame work.
            if (!IsActive)
            {
                return;
            }
            if (m_currentActive != null)
            {
                m_currentActive.UpdateDynamicData();
            }
        }
        #endregion
        #region Attribute Methodes
        /// <summary>
        /// Loads the background for the current layout and sets its tint. Example: a valid id with
        /// a tintable background and a found item gets the glow color as adjusted by
        /// UpdateShopItemBannerQuality; a non-tintable one gets plain white. An invalid id skips
        /// both, so the texture keeps what it showed before.
        /// </summary>
        private void UpdateTexture()
        {
            var backgroundNewsIconColor = UIItemUtil.GetWidgetColor(m_shopEvent.Template.GlowLayerColorGameId);
            var backgroundImageDatabaseId = m_shopEvent.Template.GetBackgroundGameId(m_bannerType);
            if (backgroundImageDatabaseId.Valid())
            {
                UIItemUtil.UpdateUITexture(backgroundImageDatabaseId, m_backgroundTexture);
                var color = s_defaultbackgroundColor;
                if (m_shopEvent.Template.IsUsingTintableBackground())
                {
                    color = backgroundNewsIconColor;
                    bool isValid = m_itemNodeData != null;
                    if (isValid)
                    {
                        UIUtil.UpdateShopItemBannerQuality(m_itemNodeData.ShopBundle, ref color);
                    }
                }
                m_backgroundTexture.color = color;
            }
        }
        #endregion

        #region Static Methodes
        /// <summary>
        /// Static, so it uses only the passed event and global singletons; sourceLocation is the
        /// label sent to tracking and switches to the news-feed variant when the tap came from that
        /// screen.
        /// </summary>
        private static void OnClickedtoRedirect(EventShopAdvertisement _event)
        {
            string sourceLocation = "ShopBanner";
            var details = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
            var itemNode = details.CategoryRootNode.GetShopItemById(_event.Template.ShopProductId);

            // The menu bars are shown before any branch, so they are visible even when the
            // tutorial takes over below.
            Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.Show();
            bool isOnNewsFeedScreen = Singleton<UIScreenManager>.Instance.CurrentScreenId == EScreenID.NewsFeedScreen;
            if (isOnNewsFeedScreen)
            {
                sourceLocation = "NewsFeedShopBanner";
                var notificationPopup = SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<Mission.HUD.UINotificationPopup>();
                notificationPopup.IsShowingNotificationPaused = false;
                SolraDor.Utils.Singleton<UiMain>.Instance.FlowHandler.OnEnterAnimusAtStartup();
                // SetFirstAvailableStep, and its side effect, is only reached when the network is
                // on and the tutorial is unfinished. If it returns true and the current screen,
                // read again after the calls above, is no longer the news feed, the redirect stops
                // and no preview opens.
                if (Main.Instance.IsNetworkEnabled
                    && !SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialFinished
                    && SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.SetFirstAvailableStep()
                    && Singleton<UIScreenManager>.Instance.CurrentScreen.ScreenId != EScreenID.NewsFeedScreen)
                {
                    return;
                }
            }
            ShopBundle bundle = _event.GetShopProductShopBundle();
            CampaignCatalog.Campaign campaign = null;
            // The ref argument receives the campaign when the bundle unlocks one; a null bundle
            // short-circuits and leaves campaign null.
            bool isValid = bundle != null && bundle.IsAnUnlockCampaignBundle( ref campaign );

            if (isValid)
            {
                // Unlock-campaign bundles take priority over the item lookup; from the news feed
                // the campaign list is opened with the campaign selected before the preview.
                TrackingManager.OpenShopBundles(sourceLocation, bundle.id, true);
                if (isOnNewsFeedScreen)
                {
                    UIMissionListCampaigns.OpenAndSelectCampaignsItem(campaign);
                }
                Singleton<UIScreenManager>.Instance.SceneData.UnlockMissionBundlePreview.OpenPreviewByEvent(campaign);
            }
            else if (itemNode != null)
            {
                // Tracking here uses the found item's bundle id.
                TrackingManager.OpenShopBundles(sourceLocation, itemNode.ShopBundle.id, true);

                // One-shot callback registered before the focus request, so it is attached when
                // focusing starts. It acts only if auto-focus succeeded and looks the item up
                // again at that time: bundleValue above zero opens the item bundle preview, zero
                // or less the event bundle preview.
                EventDelegate.Add(details.OnItemAutoFocused, delegate
                {
                    bool validFocus = UIShopDetails.s_itemAutoFocusSuccessful;
                    if (validFocus)
                    {
                        var currentItemNode = details.CategoryRootNode.GetShopItemById(_event.Template.ShopProductId);
                        if (currentItemNode != null)
                        {
                            if (currentItemNode.ShopBundle.bundleValue > 0)
                            {
                                Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OpenPreviewByShopItem(currentItemNode.ShopBundle);
                            }
                            else
                            {
                                Singleton<UIScreenManager>.Instance.SceneData.EventBundlePreview.OpenPreviewByEvent(_event);
                            }
                        }
                    }
                }, true);

                details.OpenAndSetFocusOnItem(itemNode);
            }
            else
            {
                // Neither a campaign bundle nor a shop item: the shop opens on the ad's category
                // instead.
                UIShopDetails.OpenAndSetFocusOnItem(_event.Template.ShopCategory);
            }
        }
        #endregion
    }
}
