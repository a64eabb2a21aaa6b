using UnityEngine;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Screens.ShopScreen.Advertisement
{
    public interface IShopAdBaseDetails
    {
        /// <summary>
        /// Reapplies the event shop data to this ad using the given banner layout.
        /// </summary>
        void UpdateDetails(EventShopAdvertisement _shopEventData, EBannerType _layoutType);

        /// <summary>
        /// Updates the dynamic data, useful for countdowns and such.
        /// </summary>
        void UpdateDynamicData();
    }
}
