/*
 * Fires a call-to-action at most once per WaitHours when the shop-advertisement event manager has
 * a shop CTA advertisement to show. ShowPopup replaces the base popup with a bundle preview. If
 * the advertisement names a shop product whose bundle has a positive value, an item bundle preview
 * opens; otherwise an event bundle preview opens. The close and accept handlers on either preview
 * report the result back through CallToActionPopup.Proceed.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.Database
{
    public class CTADefinitionShopEvent : CTADefinitionBase
    {
        public CTADefinitionShopEvent(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }

        public int WaitHours
        {
            get;
            set;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            WaitHours = _s.SerializeInt("WaitHours", WaitHours);
        }

        protected override EResult CheckTrigger()
        {
            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;

            // Hours are turned into seconds for the time check; for example, WaitHours 6 becomes
            // 21600.
            if (!storage.CTACounterCheckTimeDiff(LocalStorage.CTACounterLastShopEvent, WaitHours * 3600))
            {
                return EResult.Proceed;
            }

            EventShopAdvertisementsManager eventManager = (EventShopAdvertisementsManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner);
            // Takes the first shop CTA advertisement by priority; no advertisement means no popup.
            EventShopAdvertisement eventShopAdvertisement = eventManager.GetFirstShopCTAAdvertisementShownInShopByPriority();

            if (eventShopAdvertisement == null)
            {
                return EResult.Proceed;
            }

            // The timestamp is written only when the popup fires, which starts the WaitHours wait.
            storage.CTACounterSetTimestamp(LocalStorage.CTACounterLastShopEvent);

            return EResult.Fullfilled;
        }

        public override void ShowPopup()
        {
            // ShowPopup fetches the advertisement again instead of keeping the one from
            // CheckTrigger, so it uses whatever is first at display time.
            EventShopAdvertisementsManager eventManager = (EventShopAdvertisementsManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner);
            EventShopAdvertisement eventShopAdvertisement = eventManager.GetFirstShopCTAAdvertisementShownInShopByPriority();

            // When no advertisement is found at display time, no preview opens and no handlers are
            // registered.
            if (eventShopAdvertisement != null)
            {
                // If ShopProductId specified, try to fetch bundle, then show preview popup with tracking, otherwise default to shop event popup
                if (!string.IsNullOrEmpty(eventShopAdvertisement.Template.ShopProductId))
                {
                    UIShopDetails shopDetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
                    ShopItemNode shopItemNode = shopDetails.CategoryRootNode.GetShopItemById(eventShopAdvertisement.Template.ShopProductId);

                    // All templates can be empty, but we should check for bundles too
                    if (shopItemNode != null && shopItemNode.ShopBundle.bundleValue > 0)
                    {
                        // Tag it as a CTA source
                        TrackingManager.OpenShopBundles("CTA", shopItemNode.ShopBundle.id, true);

                        // The true argument registers each handler as one-shot, so it is removed
                        // after its first call and repeat popups do not stack handlers.
                        EventDelegate.Add(Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnCloseButton, OnClosePopup, true);
                        EventDelegate.Add(Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnAcceptedButton, OnAccepted, true);

                        // The bundle from the shop item is shown in the item preview with a
                        // localized title string.
                        Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OpenPreviewByShopItem(shopItemNode.ShopBundle, LocalizationManager.Instance.Get((StringId)7980));
                        // Returning here keeps the code from falling through and also opening the
                        // event preview.
                        return;
                    }
                }

                // Reached when there is no product id, no matching shop item, or a bundle value of
                // 0; the event's own preview is shown instead.
                EventDelegate.Add(Singleton<UIScreenManager>.Instance.SceneData.EventBundlePreview.OnCloseButton, OnClosePopup, true);
                EventDelegate.Add(Singleton<UIScreenManager>.Instance.SceneData.EventBundlePreview.OnAcceptedButton, OnAccepted, true);

                Singleton<UIScreenManager>.Instance.SceneData.EventBundlePreview.OpenPreviewByEvent(eventShopAdvertisement);
            }
        }

        void OnClosePopup()
        {
            // Closing reports false and true to Proceed, while accepting reports true and false.
            CallToActionPopup.Proceed(this, false, true);
        }

        void OnAccepted()
        {
            CallToActionPopup.Proceed(this, true, false);
        }
    }
}
