/*
 * Holds shop advertisement banner events and answers banner queries for the news feed and the
 * shop. Change detection uses the base class CRC32 comparison, and Update re-validates all events
 * to raise OnChanged on any flip. The query methods read the read-only Events view and filter on
 * per-banner checks; when one banner is chosen, list order acts as priority.
 */
using AcierProtocol;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.State.EventManager
{
    public class EventShopAdvertisementsManager : EventManagerBase
    {
        public override EEventType ManagerType
        {
            get { return EEventType.Event_Shop_Ad_Banner; }
        }

        public override void ProcessEvent(Event _event)
        {
            var event_ = new EventShopAdvertisement(_event);

            bool hasSameEvent = HasInOldEvents(event_);

            m_hasChanged |= !hasSameEvent;

            m_Events.Add(event_);
        }

        public bool HasActiveNewsFeedAdvertisements()
        {
            return GetNumberOfActiveBannersInNewsFeed() > 0;
        }

        public bool HasActiveShopAdvertisements()
        {
            return GetNumberOfActiveBannersInShop() > 0;
        }

        public int GetNumberOfActiveBannersInNewsFeed() 
        {
            int count = 0;
            // Events returns a read-only view of m_Events; filtering is left to each banner's own
            // checks below.
            for (int i = 0; i < Events.Count; i++)
            {
                EventShopAdvertisement event_ = (EventShopAdvertisement)Events[i];

                // A banner counts only when it may appear in the news feed and its template passes
                // IsHappyHourBannerAndAllowedToBeShown; failing either check skips it.
                if (!event_.CanShowBannerInNewsFeed() || !event_.Template.IsHappyHourBannerAndAllowedToBeShown())
                    continue;

                count++;
            }
            return count;
        }
        
        public int GetNumberOfActiveBannersInShop()
        {
            int count = 0;
            for (int i = 0; i < Events.Count; i++)
            {
                EventShopAdvertisement event_ = (EventShopAdvertisement)Events[i];

                // Same rule as the news feed count, with CanShowBannerInShop in place of the news
                // feed check.
                if (!event_.CanShowBannerInShop() || !event_.Template.IsHappyHourBannerAndAllowedToBeShown())
                    continue;

                count++;
            }
            return count;
        }

        public EventShopAdvertisement GetHappyHourAdvertisementByCategory(EShopCategory _category)
        {            
            for (int i = 0; i < Events.Count; i++)
            {
                EventShopAdvertisement event_ = (EventShopAdvertisement)Events[i];
                // Only happy hour layouts must be showable in the shop; banners of any other
                // layout are considered without that check.
                if ((event_.Template.AdvertisementBannerLayoutType != EAdvertisementBannerType.HappyHours) || event_.CanShowBannerInShop())
                {
                    ShopBundle bundlePromoted = event_.GetShopProductShopBundle();
                    // Matches through the promoted bundle's category when there is a bundle, or
                    // else through the template's own category; the first match in list order is
                    // returned.
                    if ((bundlePromoted != null && bundlePromoted.category == _category)
                        || event_.Template.ShopCategory == _category)
                    {
                        return event_;
                    }
                }
            }
            return null;
        }

        public EventShopAdvertisement GetFirstShopCTAAdvertisementShownInShopByPriority()
        {
            EventShopAdvertisement promotedBanner = null;
            for (int i = 0; i < Events.Count; i++)
            {
                EventShopAdvertisement eventShopAdvertisement = ((EventShopAdvertisement)Events[i]);

                // An eligible banner needs the shop CTA highlight, must be showable in the shop
                // and must point to an unlocked shop item.
                if (!eventShopAdvertisement.Template.HighlightWithShopCta || !eventShopAdvertisement.CanShowBannerInShop() || !eventShopAdvertisement.IsShopItemUnlocked())
                    continue;

                // A banner with a valid product id wins at once, even over an earlier eligible
                // banner. Example: eligible [A without a product id, B with one] returns B.
                if (eventShopAdvertisement.Template.HasValidShopProductId())
                    return eventShopAdvertisement;

                // We are going to show the first banner with a cta linking to a shop category if no higher priority proposition is available
                if (promotedBanner == null)
                {
                    promotedBanner = eventShopAdvertisement;
                }

            }
            // Null when no banner passed the filters; otherwise the first eligible banner, none of
            // which had a valid product id.
            return promotedBanner;
        }

        public override void Update()
        {
            bool hasValidityChanged = false;
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventBase eventToUpdate = m_Events[i];

                // Works on EventBase directly because only validity is needed, and OnChanged fires
                // once after the loop if any event flipped.
                bool validity = eventToUpdate.LastValidState;
                if (validity != eventToUpdate.Validate())
                {
                    hasValidityChanged = true;
                }
            }

            if (hasValidityChanged)
                OnChanged.Trigger(this);
        }
    }
}
