/*
 * Banner controller that hands shop advertisement events to a UIShopAdvertisementDetails
 * component. That component owns the tap permission and layout type, which this class exposes
 * through its overridden properties, so every read and write goes straight to it.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.Controllers.Banner
{
    public class UIBannerShopAdvertisementController : UIBannerBaseController
    {
        [SerializeField]
        private UIShopAdvertisementDetails m_advertisementDetails;

        public override bool IsAllowedToBeTapped
        {
            get { return m_advertisementDetails.IsAllowedToBeTapped; }
            set { m_advertisementDetails.IsAllowedToBeTapped = value; }
        }

        public override EBannerType LayoutType
        {
            get { return m_advertisementDetails.LayoutType; }
            set { m_advertisementDetails.LayoutType = value; }
        }

        public override void UpdateBannerData(EventBase _event)
        {
            // Tapping is allowed only when the profile holds the shop tab entitlement. It is set
            // before the data update, which also receives the layout type. The cast throws
            // InvalidCastException for any other event type.
            IsAllowedToBeTapped = Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.ShopTabEntitlementGUID);
            m_advertisementDetails.UpdateAdvertisementData((EventShopAdvertisement) _event, LayoutType);
        }

        public override void InstantShowItem()
        {
            base.InstantShowItem();
            m_advertisementDetails.InstantShowItem();
        }
    }
}
