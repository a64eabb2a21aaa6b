/*
 * Parses a shop banner template from the event's properties and answers whether the banner may
 * show in the news feed or in the shop. A banner shows only when three things hold: the event was
 * valid at the last Validate call, the affected item is shown in the shop, and its bundle is
 * either absent or not yet owned.
 */
using System.Linq.Expressions;

using Assets.Scripts.UI.State.ThemeManager;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using AcierProtocol;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.State.EventManager.Data
{
    public class EventShopAdvertisement : EventBase
    {
        #region Constructors

        public EventShopAdvertisement(Event _event) : base(_event)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The initializer runs before the base constructor, so Template already exists when the
        /// base calls OnProcessEvent.
        /// </summary>
        public EventShopBannerTemplate Template { get; } = new EventShopBannerTemplate();

        public bool CanShowBannerInNewsFeed()
        {
            return CanShowBanner() && Template.ShowInNewsFeed;
        }

        public bool CanShowBannerInShop()
        {
            return CanShowBanner() && Template.ShowInShop;
        }

        public bool IsAffectedItemShownInShop()
        {
            return Template.IsAffectedItemShownInShop();
        }

        public ShopBundle GetShopProductShopBundle()
        {
            return Template.GetShopProductShopBundle();
        }

        public bool IsUsingTintableBackground()
        {
            return Template.IsUsingTintableBackground();
        }

        public bool IsShopItemUnlocked()
        {
            return Template.IsShopItemUnlocked();
        }

        #endregion

        #region Protected

        protected override void OnProcessEvent(Event _event)
        {
            Template.ProcessEvent(_event.properties);
        }

        #endregion

        #region Private

        private bool CanShowBanner()
        {
            // LastValidState is not refreshed here, so call Validate first to check against the
            // current time.
            if (LastValidState && IsAffectedItemShownInShop())
            {
                var x = GetShopProductShopBundle();
                // A null bundle still allows the banner; only an already owned bundle blocks it.
                if (x == null || !x.IsAlreadyOwned())
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
