/*
 * Builds the column of event and shop banners beside the news feed and animates it together with
 * the feed items. HasBannersToShow lets the feed decide whether to leave room for the column.
 * UpdateFeedBanners clears the table, then works out the height available. It adds at most one
 * progression challenge banner, then shop ad banners while space remains. It hides the table if
 * nothing was added, lays it out, and gives each banner a position tween driven by the caller's
 * TweenHandler. The space accounting relies on template heights cached in Awake and on
 * m_bannersAdded, which each update resets so that table padding is counted only between banners.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.MVC.Controllers.Banner;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.TweenHandling;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils.Extensions;
using UnityEngine;
using EBannerType = Assets.Scripts.UI.Utils.Extensions.EBannerType;

namespace Assets.Scripts.UI.Screens.NewsFeedScreen {
    public class UINewsFeedShopBanners : MonoBehaviour {
        [CheckAssigned]
        [SerializeField]
        private GameObject m_shopBanner1X1Templet;

        [SerializeField]
        [CheckAssigned]
        private GameObject m_shopBanner1X2Templet;

        [SerializeField]
        [CheckAssigned]
        private GameObject m_eventBanner1X1Templet;

        [CheckAssigned]
        [SerializeField]
        private GameObject m_eventBanner1X2Templet;


        [SerializeField]
        [CheckAssigned]
        private UIRect m_anchorTargetRect;

        [SerializeField]
        [CheckAssigned]
        private UITable m_bannerTable;

        [SerializeField]
        [CheckAssigned]
        private UIScrollView m_scrollview;

        [SerializeField]
        [CheckAssigned]
        private BBTargetedTween m_refTween;

        /// <summary>
        /// Banners created in the current UpdateFeedBanners pass; when it is above zero,
        /// GetBannerTypeSpace adds table padding.
        /// </summary>
        private int m_bannersAdded;
        /// <summary>
        /// These four heights are read from the templates' widgets in Awake, and they stay zero
        /// until Awake has run.
        /// </summary>
        private int m_shopBanner1x1Height;
        private int m_shopBanner1x2Height;
        private int m_eventBanner1x1Height;
        private int m_eventBanner1x2Height;

        /// <summary>
        /// True when a valid progression challenge exists or the shop ad manager reports active
        /// news feed ads; it checks the same two sources that the create methods use.
        /// </summary>
        public bool HasBannersToShow {
            get {
                var eventManager = (EventProgressionChallengesManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges);
                var eventProgression = eventManager.GetFirstValidEventProgressionEvent();
                if ( eventProgression != null ) {
                    return true;
                }

                var advertisementManager = (EventShopAdvertisementsManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner);
                return advertisementManager.HasActiveNewsFeedAdvertisements();
            }
        }

        public void UpdateFeedBanners(float _tweenDistance, TweenHandler _tweenHandler) {
            // Earlier banners are removed first, so repeated feed updates rebuild the column
            // instead of stacking new banners under the old ones.
            m_bannerTable.transform.ClearChildren();
            m_anchorTargetRect.ForceUpdate(true);
            // Bounds are invalidated after the anchor target is updated, so bounds.size.y below
            // reflects the current layout.
            m_scrollview.InvalidateBounds();

            m_bannersAdded = 0;
            // The space is the larger of the scroll view's height and one 1x2 shop banner, with no
            // padding since m_bannersAdded is 0 here. For example, a height of 300 and a banner of
            // 420 give 420, so a 1x2 shop banner still fits in a short view.
            var bannerSpaceAvailable = (int)Mathf.Max(m_scrollview.bounds.size.y, GetBannerTypeSpace(EBannerType.Advertisement1X2));

            // The progression banner takes its share of the space before any shop ad is
            // considered.
            CreateProgressionChallengeBanners(ref bannerSpaceAvailable);
            CreateShopAdBanners(ref bannerSpaceAvailable);

            // Hide table if no item was created
            var childCount = m_bannerTable.transform.childCount;
            // With no children the table is deactivated, but the tween loop below still runs over
            // its (empty) children.
            var tableIsActive = childCount > 0;
            m_bannerTable.gameObject.SetActive(tableIsActive);

            // Animate banners categories
            m_bannerTable.RepositionOption = UITable.ELockReposition.DontMoveXAxis;
            // Repositioning comes before the tweens are built, because SetEndToCurrentValue takes
            // each banner's laid-out position as the tween's end.
            m_bannerTable.Reposition();
            for ( int i = 0; i < m_bannerTable.Children.Count; i++ ) {
                var child = m_bannerTable.Children[i];
                // Reuses a tween component already on the banner, if any, instead of adding
                // another.
                var posTween = child.gameObject.AddComponentIfNotExist<BBTweenPosition>();
                posTween.CopyFrom(m_refTween);
                posTween.SetEndToCurrentValue();
                // The banner starts _tweenDistance to the left of its end; for example, an end of
                // 50 and a distance of 800 give a start of -750.
                posTween.from = new Vector3(posTween.to.x - _tweenDistance, 0);
                // It stays disabled so it does not play by itself; the TweenHandler starts it in
                // the order given by StartOrder.
                posTween.enabled = false;

                posTween.StartOrder = i;
                _tweenHandler.AddTweens(new[] { posTween }, 1);
            }
        }

        private void Awake() {
            m_shopBanner1x1Height = m_shopBanner1X1Templet.GetComponent<UIWidget>().height;
            m_shopBanner1x2Height = m_shopBanner1X2Templet.GetComponent<UIWidget>().height;
            m_eventBanner1x1Height = m_eventBanner1X1Templet.GetComponent<UIWidget>().height;
            m_eventBanner1x2Height = m_eventBanner1X2Templet.GetComponent<UIWidget>().height;
        }

        private void OnDestroy() {
            if ( m_bannerTable != null && m_bannerTable.transform != null ) {
                m_bannerTable.transform.ClearChildren();
            }
        }

        private void CreateProgressionChallengeBanners(ref int _spaceAvailable) {
            EventManagerBase eventManagerBase = Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges);

            var eventManager = (EventProgressionChallengesManager)eventManagerBase;

            EventProgressionChallenges progressionChallenges = eventManager.GetFirstValidEventProgressionEvent();
            // Only the first valid progression event gets a banner.
            if ( progressionChallenges != null )
            {
                EventShopAdvertisementsManager advertisementManager = (EventShopAdvertisementsManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner);

                var bannerType = EBannerType.EventBanner1X2;
                // When shop ads will also appear, the progression banner shrinks to the 1x1 layout
                // to share the column.
                if ( advertisementManager.HasActiveNewsFeedAdvertisements() )
                {
                    // Shop banners are shown as well, use the 1x1 banner
                    bannerType = EBannerType.EventBanner1X1;
                }
                CreateBanner(bannerType, progressionChallenges, ref _spaceAvailable);
            }
        }

        private void CreateShopAdBanners(ref int _spaceAvailable) {
            // More than one banner to show => use 1x1 banners
            bool shop1x2Prefered = GetBannersToShowCount() > 1;

            var manager = ( EventShopAdvertisementsManager ) Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner);

            var newsFeedItems = manager.Events;

            for (var i = 0; i < newsFeedItems.Count; i++) {
                var shopAd = ( EventShopAdvertisement ) newsFeedItems[i];

                // Ads that cannot appear in the news feed, or that fail the happy-hour check, are
                // skipped.
                if( !( shopAd.CanShowBannerInNewsFeed() && shopAd.Template.IsHappyHourBannerAndAllowedToBeShown() ) ) {
                    continue;
                }

                var bannerType = EBannerType.Advertisement1X2;

                // A 1x2 ad is used only when it is the single banner to show and its template
                // prefers the big layout.
                if ( shop1x2Prefered || !shopAd.Template.IsBigBannerPrefered )
                {
                    bannerType = EBannerType.Advertisement1X1;
                }

                // CreateBanner skips the ad without using any space when it does not fit, and the
                // loop then goes on to the next ad.
                CreateBanner(bannerType, shopAd, ref _spaceAvailable);

                // Stop creating banners if no space left on shop banner card..
                if (_spaceAvailable < m_shopBanner1x1Height)
                    break;
            }
        }

        /// <summary>
        /// The result is 0 or 1 for the progression event, plus the ad manager's count of active
        /// news feed banners.
        /// </summary>
        private static int GetBannersToShowCount() {
            var numberOfBannersToShow = 0;
            EventManagerBase eventManagerBase = Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges);

            var eventManager = (EventProgressionChallengesManager)eventManagerBase;

            EventProgressionChallenges progressionChallenges = eventManager.GetFirstValidEventProgressionEvent();
            if ( progressionChallenges != null )
            {
                numberOfBannersToShow++;
            }
            var advertisementManager = ( EventShopAdvertisementsManager ) Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner);
            numberOfBannersToShow += advertisementManager.GetNumberOfActiveBannersInNewsFeed();

            return numberOfBannersToShow;
        }

        /// <summary>
        /// A banner is created only if it fits; the space it uses, including any padding, is then
        /// taken from the remaining total.
        /// </summary>
        private void CreateBanner(EBannerType _type, EventBase _baseEvent, ref int _spaceAvailable) {
            var spaceNeeded = GetBannerTypeSpace(_type);

            if (spaceNeeded <= _spaceAvailable) {
                var item = CreateCategoryItem(_type);
                item.UpdateBannerData(_baseEvent);
                item.InstantShowItem();
                m_bannersAdded++;
                _spaceAvailable -= spaceNeeded;
            }
        }

        private int GetBannerTypeSpace(EBannerType _type) {
            // Padding is added only before the second and later banners. With padding 10 and a 1x1
            // height of 200, the first banner needs 200 and the next needs 210.
            var totalSpace = m_bannersAdded > 0 ? (int)m_bannerTable.padding.y : 0;
            switch ( _type ) {
                case EBannerType.Advertisement1X2: {
                    totalSpace += m_shopBanner1x2Height;
                    break;
                }

                case EBannerType.Advertisement1X1: {
                    totalSpace += m_shopBanner1x1Height;
                    break;
                }

                case EBannerType.EventBanner1X2: {
                    totalSpace += m_eventBanner1x2Height;
                    break;
                }

                case EBannerType.EventBanner1X1: {
                    totalSpace += m_eventBanner1x1Height;
                    break;
                }
            }

            // An unknown type adds no height, so it costs only the padding.
            return totalSpace;
        }

        /// <summary>
        /// Creates the matching template under the banner table, sets its layout type and stretches
        /// it across the anchor target; for any other type it returns null.
        /// </summary>
        private UIBannerBaseController CreateCategoryItem(EBannerType _type) {
            GameObject templetToUse = null;
            switch ( _type ) {
                case EBannerType.Advertisement1X2: {
                    templetToUse = m_shopBanner1X2Templet.gameObject;
                    break;
                }

                case EBannerType.Advertisement1X1: {
                    templetToUse = m_shopBanner1X1Templet.gameObject;
                    break;
                }

                case EBannerType.EventBanner1X2: {
                    templetToUse = m_eventBanner1X2Templet.gameObject;
                    break;
                }

                case EBannerType.EventBanner1X1: {
                    templetToUse = m_eventBanner1X1Templet.gameObject;
                    break;
                }

                default:
                    return null;
            }

            var go = NGUITools.AddChild(m_bannerTable.gameObject, templetToUse);
            var item = go.GetComponent<UIBannerBaseController>();
            item.LayoutType = _type;

            var w = item.GetComponent<UIWidget>();
            w.leftAnchor.Set(m_anchorTargetRect.transform, 0, 0);
            w.rightAnchor.Set(m_anchorTargetRect.transform, 1, 0);
            // Resetting and updating the anchors and then forcing an update gives the new banner
            // its width before the table is repositioned.
            w.ResetAnchors();
            w.UpdateAnchors();
            w.ForceUpdate(true);
            return item;
        }

    }
}
