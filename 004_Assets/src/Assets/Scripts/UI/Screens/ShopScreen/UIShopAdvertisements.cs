/*
 * Keeps a growing pool of shop advertisement banner views, wide and square, and fills them from
 * the current ad events. Init must run first; it creates one view of each size, the wide one first
 * at index 0. UpdateAdvertisments clears every view, then for each showable event reuses the first
 * inactive view of the preferred size or instantiates a new one, and returns how many ads were
 * placed. Each created view's OnSelected is wired to the parent scroller, and the large-ad methods
 * feed enter, select and fade tweens of the active wide views to a TweenHandler.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens.ShopScreen.Advertisement;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.TweenHandling;
using Assets.Scripts.UI.Utils.Extensions;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopAdvertisements : MonoBehaviour
    {
        #region Serialized Fields
        [SerializeField]
        private UIShopAdvertisementDetails m_advertisement1X2Prefab;
        [SerializeField]
        private UIShopAdvertisementDetails m_advertisement1X1Prefab;
        [SerializeField]
        private UIShopScrollers m_parent;
        [SerializeField]
        private GameObject m_smallAdContainer;
        [SerializeField]
        private UIExtendedTable m_largeAdTable;
        #endregion

        #region Attributes
        /// <summary>
        /// Set to the first pooled view on each update, whether or not an ad fills it.
        /// </summary>
        private UIShopAdvertisementDetails m_firstActiveAd;
        /// <summary>
        /// Every view created so far, in creation order; only OnDestroy empties it.
        /// </summary>
        private readonly SharedBaseLib.Core.BBSimpleList<UIShopAdvertisementDetails> m_createdDetails = new SharedBaseLib.Core.BBSimpleList<UIShopAdvertisementDetails>(0);
        private readonly List<EventDelegate> m_onAdsChanged = new List<EventDelegate>();
        #endregion

        #region Properties
        /// <summary>
        /// Number of ads placed by the last UpdateAdvertisments call.
        /// </summary>
        public int ActivatedItemsCount {get; set; }
        public List<EventDelegate> OnAdsChanged { get { return m_onAdsChanged; } }
        #endregion

        #region Public Methodes
        public void Init()
        {
            CreateCategoryItem(EBannerType.Advertisement1X2);
            CreateCategoryItem(EBannerType.Advertisement1X1);
        }

        /// <summary>
        /// Null before the first update; Unity's bool conversion also treats a destroyed view as
        /// missing.
        /// </summary>
        public GameObject GetFirstAd()
        {
            return m_firstActiveAd ? m_firstActiveAd.gameObject : null;
        }

        public int UpdateAdvertisments()
        {
            m_firstActiveAd = m_createdDetails[0];

            ActivatedItemsCount = 0;
            for (int i = 0; i < m_createdDetails.Count; ++i)
            {
                // Clear deactivates each view so all of them are free for reuse; UpdateData(null)
                // on an advertisement view changes nothing, since only happy-hour nodes are
                // handled there.
                m_createdDetails[i].Clear();
                m_createdDetails[i].UpdateData(null);
            }

            // During the tutorial no ads are placed and the count stays 0.
            if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialActive)
            {
                return ActivatedItemsCount;
            }

            EventShopAdvertisementsManager e =
                    (EventShopAdvertisementsManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner);
            var events = e.Events;
            for (int i = 0; i < events.Count; i++)
            {
                var ev = (EventShopAdvertisement)events[i];
                // An event is placed only when it may show in the shop and its template also
                // passes the happy-hour check.
                if (!ev.CanShowBannerInShop() || !ev.Template.IsHappyHourBannerAndAllowedToBeShown())
                {
                    continue;
                }

                ActivatedItemsCount++;
                // Example: with Init's two views, two big-preferred events fill the existing wide
                // view and then a new one, so the pool grows to three; the extra view is kept for
                // later calls.
                var bType = ev.Template.IsBigBannerPrefered ? EBannerType.Advertisement1X2 : EBannerType.Advertisement1X1;
                var details = GetAdDetailsByType(bType);
                details.UpdateAdvertisementData(ev, bType);
            }
            return ActivatedItemsCount;
        }
        #endregion

        #region Event Handler
        private void Awake()
        {
        }

        /// <summary>
        /// Unhooks the parent's handler only while the parent still exists, then destroys each view
        /// component and empties the pool.
        /// </summary>
        private void OnDestroy()
        {
            m_firstActiveAd = null;
            m_onAdsChanged.Clear();
            for (int i = 0; i < m_createdDetails.Count; ++i)
            {
                UIShopAdvertisementDetails details = m_createdDetails[i];
                if (details != null)
                {
                    if (m_parent)
                        EventDelegate.Remove(details.OnSelected, m_parent.OnItemSelected);
                    Destroy(details);
                }
            }
            m_createdDetails.Clear();
        }
        #endregion

        #region Attribute Methodes
        /// <summary>
        /// Views are searched in creation order, so the earliest free view of the requested size is
        /// reused; a view that was not cleared beforehand is still active and is skipped.
        /// </summary>
        private UIShopAdvertisementDetails GetAdDetailsByType(EBannerType _type)
        {
            for (int i = 0; i < m_createdDetails.Count; i++)
            {
                UIShopAdvertisementDetails detail = m_createdDetails[i];

                if (detail.IsActive == false && detail.LayoutType == _type)
                {
                    return detail;
                }
            }
            return CreateCategoryItem(_type);
        }
        /// <summary>
        /// Wide views go into the large-ad table and square ones into the small container; any
        /// other type creates nothing and returns null. NGUITools.AddChild instantiates the prefab
        /// under that parent.
        /// </summary>
        private UIShopAdvertisementDetails CreateCategoryItem(EBannerType _type)
        {
            GameObject parent = null;
            GameObject detailsGo = null;
            switch (_type)
            {
                case EBannerType.Advertisement1X2:
                    parent = m_largeAdTable.gameObject;
                    detailsGo = m_advertisement1X2Prefab.gameObject;
                    break;
                case EBannerType.Advertisement1X1:
                    parent = m_smallAdContainer;
                    detailsGo = m_advertisement1X1Prefab.gameObject;
                    break;
                default:
                    return null;
            }

            var go = NGUITools.AddChild(parent, detailsGo);
            var details = go.GetComponent<UIShopAdvertisementDetails>();
            // LayoutType is what GetAdDetailsByType and the large-ad methods match on.
            details.LayoutType = _type;

            // A tap on the view runs OnSelected, which reaches the parent scroller through this
            // link.
            EventDelegate.Add(details.OnSelected, m_parent.OnItemSelected);
            m_createdDetails.Add(details);
            return details;
        }
        #endregion

        #region Public Methodes LargeAdvertisements

        /// <summary>
        /// Numbers the active wide views 1, 2, 3 in pool order and gives all enter tweens of each
        /// view that StartOrder. Example: two active wide views get 1 and 2, and the method returns
        /// 2.
        /// </summary>
        public int AddEnterScreenTweensForLargeAdvertisements(TweenHandler _handler)
        {
            int detailCount = 0;

            for (int i = 0; i < m_createdDetails.Count; i++)
            {
                UIShopAdvertisementDetails detail = m_createdDetails[i];
                if (detail.IsActive && detail.LayoutType == EBannerType.Advertisement1X2)
                {
                    detailCount++;
                    var tweens = detail.EnterScreenTweens;
                    for (int t = 0; t < tweens.Length; t++)
                    {
                        tweens[t].StartOrder = detailCount;
                    }
                    _handler.AddTweens(tweens, 1);
                }
            }

            return detailCount;
        }

        /// <summary>
        /// The selected wide view plays its select tweens and every other active wide view fades
        /// out; colliders are disabled on all of them, which also resets their pressed tween.
        /// </summary>
        public void AddNewCategorySelectedForLargeAdvertisements(UIShopBaseItem _selectedCategoryDetails, TweenHandler _tweenHandler)
        {
            for (int i = 0; i < m_createdDetails.Count; i++)
            {
                UIShopAdvertisementDetails detail = m_createdDetails[i];
                if (detail.IsActive && detail.LayoutType == EBannerType.Advertisement1X2)
                {
                    var details = detail.GetComponent<UIShopAdvertisementDetails>();
                    var tweener = _selectedCategoryDetails == details ? details.SelectTweens : details.FadeOutTweens;
                    _tweenHandler.AddTweens(tweener, 0);
                    details.ActivateColliders(false);
                }
            }
        }

        /// <summary>
        /// Each call adds the callback to the table's reposition event again; repositionNow makes
        /// NGUI lay the table out on its next update.
        /// </summary>
        public void UpdateLayout(UITable.OnReposition _onRepositionItemTable)
        {
            m_largeAdTable.onReposition += _onRepositionItemTable;
            m_largeAdTable.repositionNow = true;
        }
        #endregion
    }
}
