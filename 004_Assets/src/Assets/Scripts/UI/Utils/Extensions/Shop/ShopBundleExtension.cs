/*
 * Answers the shop UI's questions about a server-sent ShopBundle and its shop category: whether a
 * bundle is shown, enabled, unlocked or owned, what its payout holds, what it costs after
 * discounts, what it pays after happy-hour bonuses, and which preview, color and localized strings
 * to show. The methods are static and keep no state. Each call reads the bundle's payout loot
 * templates, costs and required entitlements and combines them with global singletons: the
 * profile's entitlements, the template catalogs, the game database and the event manager's shop
 * events. Only events whose LastValidState is set are counted. Discount and happy-hour figures go
 * from the category and bundle event queries through the two private combining helpers into the
 * final price and payout methods, which the display and localization methods then use.
 */
using Assets.Scripts.Database;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.State.EventManager.HappyHourCategoryManager;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using AcierProtocol;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using SolraDor.Utils;
using UnityEngine;
using EItemCategory = AcierProtocol.Item.EItemCategory;
using GameID = Database.GameID;

namespace Assets.Scripts.UI.Utils.Extensions.Shop
{
    /// <summary>
    /// Every result is worked out again from the bundle and the current singleton state on each
    /// call, so repeated calls can differ as events start or end.
    /// </summary>
    public static class ShopBundleExtension
    {
        /// <summary>
        /// Compared against the lower-cased entitlement name, so it has to stay lower-case to match
        /// anything.
        /// </summary>
        public const string _locationAvailableString = "location available";
        /// <summary>
        /// Same rule as the location prefix: compared against a lower-cased name, so it must stay
        /// lower-case.
        /// </summary>
        public const string _missionTypeAvailableString = "mission type available";

        /// <summary>
        /// Indicate whether the bundle is a location entitlement bundle
        /// </summary>
        public static bool IsLocationEntitlementBundle(this ShopBundle _shopBundle)
        {
            // True as soon as any payout loot template grants an entitlement whose definition
            // name, lower-cased, begins with the location prefix. Templates without an entitlement
            // are skipped. The entitlement GUID is resolved to a GameID and then to its definition
            // in the game database.
            return _shopBundle.payout.lootTemplates.Any(x =>
            {
                if (x.entitlementTemplate != null)
                {
                    GameID gameId = Main.Instance.GameDB.FindGameIdFromGuid(x.entitlementTemplate.gameIdGuid);
                    EntitlementDefinition itemDef = Main.Instance.GameDB.GetItem<EntitlementDefinition>(gameId);
                    return itemDef.Name.ToLowerInvariant().StartsWith(_locationAvailableString);
                }
                return false;
            });
        }

        /// <summary>
        /// Indicate whether the bundle is a mission type entitlement bundle
        /// </summary>
        public static bool IsMissionTypeEntitlementBundle(this ShopBundle _shopBundle)
        {
            // Same scan as IsLocationEntitlementBundle, using the mission-type prefix.
            return _shopBundle.payout.lootTemplates.Any(x =>
            {
                if (x.entitlementTemplate != null)
                {
                    GameID gameId = Main.Instance.GameDB.FindGameIdFromGuid(x.entitlementTemplate.gameIdGuid);
                    EntitlementDefinition itemDef = Main.Instance.GameDB.GetItem<EntitlementDefinition>(gameId);
                    return itemDef.Name.ToLowerInvariant().StartsWith(_missionTypeAvailableString);
                }
                return false;
            });
        }

        /// <summary>
        /// Indicate whether the category for this bundle is shown in shop
        /// </summary>
        public static bool IsCategoryShownInShop(this EShopCategory _shopCategory)
        {
            // Visible by default. A category is hidden only when the visibility event manager
            // exists and reports the category as not visible.
            bool shownInShop = true;

            EventManager eventManager = StateManager.Instance.EventManager;
            EventCategoryVisibilityManager categoryVisibilityManager = (EventCategoryVisibilityManager)eventManager.GetEventManger(EEventType.Event_Shop_Category_Visibility);
            if (categoryVisibilityManager != null)
             {
                 if (!categoryVisibilityManager.IsCategoryVisible(_shopCategory))
                 {
                     shownInShop = false;
                 }
             }

             return shownInShop;
        }

        /// <summary>
        /// Return true if the bundle unlock the entitlement for campaign else return false
        /// </summary>
        /// <param name="_campaign">The campaign in wich the entitlement is unlock, null if the bundle isn't a campaign unlock</param>
        public static bool IsAnUnlockCampaignBundle(this ShopBundle _shopBundle, ref CampaignCatalog.Campaign _campaign)
        {
            // Only bundles whose payout is exactly one entitlement template are considered. The
            // campaigns are then tried in catalog order, and the first one whose required
            // entitlements are all granted by the payout is returned through _campaign. Campaigns
            // with no requirements are skipped, because an empty request would match any bundle
            // with an entitlement payout. When false is returned, _campaign keeps the value the
            // caller passed in.
            if (_shopBundle.HasSoloEntitlemetnPayout())
            {
                CampaignCatalog catalog = StateManager.Instance.TemplateManager.CampaignCatalog;
                for (int i = 0; i < catalog.campaigns.Length; i++)
                {
                    if (catalog.campaigns[i].reqEntitlements.Length > 0 && _shopBundle.HasEntitlementsPayout(catalog.campaigns[i].reqEntitlements) == true)
                    {
                        _campaign = catalog.campaigns[i];
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool IsHeroicBundle(this ShopBundle _shopBundle)
        {
            // Decided by the category field alone, not by the payout; HasHeroicRankPayout checks
            // the payout instead.
            return _shopBundle.category == AcierProtocol.EShopCategory.Shopcat_Heroic;
        }

        /// <summary>
        /// Indicate whether the bundle is unlock
        /// </summary>
        public static bool IsUnlocked(this ShopBundle _shopBundle)
        {
            // A bundle with no required entitlements is always unlocked. Otherwise the profile's
            // entitlement manager must report that it holds the required entitlements.
            string[] reqEntitlements = _shopBundle.reqEntitlementGuids;
            if (reqEntitlements.Length > 0)
            {
                return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlements(reqEntitlements);
            }
            return true;
        }

        /// <summary>
        /// Indicate whether the bundle has already been bought
        /// </summary>
        public static bool IsAlreadyOwned(this ShopBundle _shopBundle)
        {
            // Ownership is judged only from entitlement payouts. A bundle that grants no
            // entitlements, such as a pure resource pack, is never reported as owned. It therefore
            // keeps getting discounts and happy hours in GetDiscountData and GetHappyHourData.
            string[] entitlementsPayout = _shopBundle.payout.lootTemplates.GetEntitlementsFromLootTemplate();
            if (entitlementsPayout.Length > 0)
            {
                return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlements(entitlementsPayout);
            }
            return false;
        }

        /// <summary>
        /// Indicates whether the bundle unlocks the entitlement for Heroic ranks
        /// </summary>
        public static bool HasHeroicRankPayout(this ShopBundle _shopBundle)
        {
            // True when any entitlement in the payout equals the entitlement of some heroic rank
            // mapping entry. Null entries are skipped. The comparison is exact and case-sensitive,
            // unlike HasEntitlementsPayout.
            string[] entitlementsPayout = _shopBundle.payout.lootTemplates.GetEntitlementsFromLootTemplate();
            if (entitlementsPayout.Length > 0)
            {
                foreach (HeroicRankMapping.Entry entry in StateManager.Instance.TemplateManager.HeroicRankMapping)
                {
			        if (entry == null)
				        continue;

                    for (int i = 0; i < entitlementsPayout.Length; i++)
                    {
                        string entitlement = entitlementsPayout[i];
                        if (entry.entitlement == entitlement)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Return true if the bundle unlock the entitlements else return false
        /// </summary>
        public static bool HasEntitlementsPayout(this ShopBundle _shopBundle, string[] _entitlementPayout)
        {
            // Every GUID in _entitlementPayout must appear in the bundle's entitlement payout,
            // compared without regard to case. A bundle with no entitlement payout returns false
            // even for an empty request; with a non-empty payout, an empty request returns true.
            // For example, a payout of A and B matches a request of b, but not a request of A and
            // C.
            string[] entitlementsPayout = _shopBundle.payout.lootTemplates.GetEntitlementsFromLootTemplate();
            if (entitlementsPayout.Length > 0)
            {
                for (int i = 0; i < _entitlementPayout.Length; i++)
                {
                    bool entitlementFound = false;
                    string entitlementToFind = _entitlementPayout[i];
                    for (int j = 0; j < entitlementsPayout.Length; j++)
                    {
                        string entitlement = entitlementsPayout[j];
                        // The inner loop keeps scanning after a match; all that matters is whether
                        // one was found before the missing check below.
                        if(string.Compare(entitlementToFind, entitlement, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            entitlementFound = true;
                        }
                    }

                    if(!entitlementFound)
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Indicates if Heroic bundle unlocks entitlement for Heroic ranks, and return the rank for that Heroic bundle if true.
        /// </summary>
        public static bool TryGetHeroicRank(this ShopBundle _shopBundle, out int _rank)
        {
            // Walks the heroic rank mapping in its own order and returns the rankIdx of the first
            // entry whose entitlement is in the payout. It uses the same exact comparison as
            // HasHeroicRankPayout, and _rank is set to -1 whenever false is returned.
            string[] entitlementsPayout = _shopBundle.payout.lootTemplates.GetEntitlementsFromLootTemplate();
            if (entitlementsPayout.Length > 0)
            {
                foreach (HeroicRankMapping.Entry entry in StateManager.Instance.TemplateManager.HeroicRankMapping)
                {
			        if (entry == null)
				        continue;

                    for (int i = 0; i < entitlementsPayout.Length; i++)
                    {
                        string entitlement = entitlementsPayout[i];
                        if (entry.entitlement == entitlement)
                        {
                            _rank = entry.rankIdx;
                            return true;
                        }
                    }
                }
            }
            _rank = -1;
            return false;
        }

        /// <summary>
        /// Indicate whether the bundle unlock the campaign
        /// </summary>
        public static bool HasCampaignUnlock(this ShopBundle _shopBundle)
        {
            // This is a subset check with a single GUID, so it is true whenever the payout
            // includes the campaign-available entitlement, whatever else the payout holds.
            return _shopBundle.HasEntitlementsPayout(new[] { StaticEntitlementIds.CampaignAvailableForli });
        }

        /// <summary>
        /// Indicate if this bundle should be enabled for sale at the current
        /// time. This is the same as the flag passed in from the server except
        /// it can be modified by the event manager.
        /// </summary>
        public static bool IsEnabled(this ShopBundle _shopBundle)
        {
            // The server flag is the default. A live visibility event for this bundle id
            // replaces it in both directions.
            bool enabled = _shopBundle.enabled;

            // Unlike IsShownInShop, category visibility, tutorial overrides and campaign unlocks
            // play no part here.
            EventManager eventManager = StateManager.Instance.EventManager;
            EventShopBundleVisibilityManager shopBundleVisibilityManager = (EventShopBundleVisibilityManager)eventManager.GetEventManger(EEventType.Event_Shop_Item_Visibility);
            if (shopBundleVisibilityManager != null)
            {
                EventShopBundleVisibility visible = shopBundleVisibilityManager.GetShopBundleVisibilityEvent(_shopBundle.id);
                // An event that exists but is not in a valid state is ignored, leaving the server
                // flag as it was.
                if (visible != null && visible.LastValidState)
                {
                    enabled = visible.IsVisible;
                }
            }
            return enabled;
        }

        /// <summary>
        /// Indicate whether the bundle should be shown in the shop
        /// </summary>
        public static bool IsShownInShop(this ShopBundle _shopBundle, bool _isTutorial = false)
        {
            // Tutorial overrides are checked first. The tutorial's special item is shown, and its
            // hidden item is withheld, whatever the enabled flag or the events say.
            if (_isTutorial)
            {
                if (_shopBundle.id == TutorialHelper.TutorialShopSpecialItem)
                {
                    return true;
                }

                if (_shopBundle.id == TutorialHelper.TutorialShopItemToHide)
                {
                    return false;
                }
            }

            // Starts from the server flag. A hidden category then forces false. Otherwise a valid
            // bundle visibility event may replace the flag in either direction, so an event can
            // show a bundle the server disabled.
            bool shownInShop = _shopBundle.enabled;

            EventManager eventManager = StateManager.Instance.EventManager;
            if (!_shopBundle.category.IsCategoryShownInShop())
            {
                shownInShop = false;
            }
            else
            {
                EventShopBundleVisibilityManager shopBundleVisibilityManager = (EventShopBundleVisibilityManager)eventManager.GetEventManger(EEventType.Event_Shop_Item_Visibility);
                if (shopBundleVisibilityManager != null)
                {
                    EventShopBundleVisibility visible = shopBundleVisibilityManager.GetShopBundleVisibilityEvent(_shopBundle.id);
                    if (visible != null && visible.LastValidState)
                    {
                        shownInShop = visible.IsVisible;
                    }
                }
            }

            // Campaign-unlock bundles are always kept out of the shop listing, even when every
            // other check says visible.
            if (shownInShop && _shopBundle.HasCampaignUnlock())
            {
                shownInShop = false;
            }

            return shownInShop;
        }

        /// <summary>
        /// Indicate whether it's a direct purchases bundle(that would be the iOS coins bundle for example)
        /// </summary>
        public static bool IsDirectPurchasesBundle(this ShopBundle _shopBundle)
        {
            // Any non-empty houstonId marks the bundle as a direct purchase; the field's content
            // is not inspected.
            return !string.IsNullOrEmpty(_shopBundle.houstonId);
        }

        /// <summary>
        /// Indicate whether the bundle payout an item that contains the given item type
        /// </summary>
        public static bool IsBundleWithSoloItemType(this ShopBundle _shopBundle, EItemCategory _type)
        {
            // Requires exactly one loot template, so a bundle holding an outfit plus anything else
            // is not a solo outfit bundle. That single template must carry an item template of the
            // given category.
            if (_shopBundle.payout.lootTemplates.Length == 1)
            {
                AcierProtocol.LootTemplate currenItemTemplate = _shopBundle.payout.lootTemplates[0];
                return (currenItemTemplate.itemTemplate != null && currenItemTemplate.itemTemplate.category == _type);
            }

            return false;
        }

        public static bool IsSoloOutFit(this ShopBundle _shopBundle)
        {
            return _shopBundle.IsBundleWithSoloItemType(EItemCategory.Outfit);
        }

         /// <summary>
         /// This and the next two wrappers only forward to the loot-template array extensions.
         /// Their _isSingleItem parameter defaults to true here.
         /// </summary>
         public static bool IsMysteryBox(this ShopBundle _shopBundle, bool _isSingleItem = true)
         {
             return _shopBundle.payout.lootTemplates.IsMysteryBox(_isSingleItem);
         }

         public static bool IsBluePrint(this ShopBundle _shopBundle, bool _isSingleItem = true)
         {
             return _shopBundle.payout.lootTemplates.IsBluePrint(_isSingleItem);
         }

         public static bool IsCustomLootItemType(this ShopBundle _shopBundle, ECustomLootTemplateType _type, bool _isSingleItem = true)
         {
             return _shopBundle.payout.lootTemplates.IsCustomItemType(_type, _isSingleItem);
         }

        /// <summary>
        /// Indicate whether the bundle only contain an entitlement payout
        /// </summary>
        public static bool HasSoloEntitlemetnPayout(this ShopBundle _shopBundle)
        {
            // Exactly one loot template, and that template grants an entitlement.
            // IsAnUnlockCampaignBundle relies on this to limit campaign matching.
            if (_shopBundle.payout.lootTemplates.Length == 1)
            {
                AcierProtocol.LootTemplate lootTemplate = _shopBundle.payout.lootTemplates[0];
                return lootTemplate.entitlementTemplate != null;
            }
            return false;
        }

        /// <summary>
        /// get the localized shopbundle name
        /// </summary>
        public static string LocaName(this ShopBundle _shopBundle, StringMapper _mapper = null)
        {
            // The title uses the loot-template mapper, while the description and short description
            // use the fuller GetShopBundleStringMapper, so each kind of text can reference
            // different placeholders. A mapper passed in by the caller replaces the default
            // entirely.
            if(_mapper == null)
            {
                _mapper = _shopBundle.GetShopBundleTitleStringMapper();
            }
            return LocalizationManager.Instance.Get(_shopBundle.nameLangKey.neutral, _mapper);
        }

        /// <summary>
        /// get the localized shopbundle description
        /// </summary>
        public static string LocaDescription(this ShopBundle _shopBundle, StringMapper _mapper = null)
        {
            if (_mapper == null)
            {
                _mapper = _shopBundle.GetShopBundleStringMapper();
            }
            return LocalizationManager.Instance.Get(_shopBundle.descLangKey.neutral, _mapper);
        }

        /// <summary>
        /// get the localized shopbundle short description
        /// </summary>
        public static string LocaShortDescription(this ShopBundle _shopBundle, StringMapper _mapper = null)
        {
            // A bundle without a short description key yields an empty string rather than a
            // lookup, so callers need not check the key themselves.
            if (_shopBundle.shortDescLangKey == null)
            {
                return string.Empty;
            }
            if (_mapper == null)
            {
                _mapper = _shopBundle.GetShopBundleStringMapper();
            }
            return LocalizationManager.Instance.Get(_shopBundle.shortDescLangKey.neutral, _mapper);
        }

        /// <summary>
        /// Gets the best shop category discount event, and returns true if it exists valid.
        /// </summary>
        /// <param name="_category">Shop category.</param>
        /// <param name="_earliestEndTime">Earliest end time.</param>
        /// <param name="_discountValue">Discount value.</param>
        /// <returns>True if there is a valid event.</returns>
        public static bool GetShopCategoryDiscountData(this EShopCategory _category, out long _earliestEndTime, out int _discountValue)
        {
            // Starts with no discount and an end time of long.MaxValue. These are the out values,
            // with a false result, when no valid event exists.
            bool validEvent = false;
            int discountValue = 0;
            long earliestEndTime = long.MaxValue;

            EventManager eventManager = StateManager.Instance.EventManager;
            EventCategoryPercentageManager categoryPercentageManager = (EventCategoryPercentageManager)eventManager.GetEventManger(EEventType.Event_Shop_Category_Percentage);

            // Each valid category event folds its multiplier into the running discount and can
            // move the end time earlier. The earliest end time is the minimum across all of them.
            BBList<EventCategoryPercentage> events = categoryPercentageManager.GetCategoryPercentageEventsByCategory(_category);
            for (int i = 0; i < events.Count; ++i )
            {
                EventCategoryPercentage eventCategoryPercent = events[i];
                if (eventCategoryPercent != null && eventCategoryPercent.LastValidState)
                {
                    MultiplyEventDiscountValue(eventCategoryPercent.Multiplier, eventCategoryPercent.Event.endTimeUTC, ref discountValue, ref earliestEndTime);
                    validEvent = true;
                }
            }

            _discountValue = discountValue;
            _earliestEndTime = earliestEndTime;
            return validEvent;
        }

        /// <summary>
        /// Gets the discount data including both bundle and category discounts (if valid).
        /// </summary>
        /// <param name="_shopBundle">Shop bundle.</param>
        /// <param name="_earliestEndTime">Earliest end time out stamp.</param>
        /// <param name="_discountValue">Discount value out stamp.</param>
        /// <returns>True if there is a discount.</returns>
        public static bool GetDiscountData(this ShopBundle _shopBundle, out long _earliestEndTime, out int _discountValue)
        {
            bool validEvent = false;
            int discountValue = 0;
            long earliestEndTime = long.MaxValue;

            // Owned bundles get no discount at all: the out values stay at zero and long.MaxValue,
            // and false is returned.
            if (!_shopBundle.IsAlreadyOwned())
            {
                EventManager eventManager = StateManager.Instance.EventManager;

                // Category discounts are gathered first and seed the running value, then
                // bundle-specific events compound on top. For example, a category multiplier of
                // 0.8 gives 20, and a bundle multiplier of 0.9 then gives 1 - 0.8 * 0.9 = 0.28,
                // about 28 percent.
                validEvent = _shopBundle.category.GetShopCategoryDiscountData(out earliestEndTime, out discountValue);

                EventShopBundlePercentageManager bundlePercentageManager = (EventShopBundlePercentageManager)eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage);
                BBList<EventShopBundlePercentage> events = bundlePercentageManager.GetShopBundlePercentageEvents(_shopBundle.id);
                for (int i = 0; i < events.Count; ++i)
                {
                    EventShopBundlePercentage eventBundlePercent = events[i];
                    if (eventBundlePercent != null && eventBundlePercent.LastValidState)
                    {
                        MultiplyEventDiscountValue(eventBundlePercent.Multiplier, eventBundlePercent.Event.endTimeUTC, ref discountValue, ref earliestEndTime);
                        validEvent = true;
                    }
                }
            }

            _earliestEndTime = earliestEndTime;
            _discountValue = discountValue;
            return validEvent;
        }

        /// <summary>
        /// Gets the end of the most imminent event affecting the item's availability.
        /// </summary>
        public static long GetAvailableEndTimer(this ShopBundle _shopBundle)
        {
            // Takes the minimum end time across every valid event that can change the bundle's
            // price or visibility: bundle and category discounts, bundle visibility and category
            // visibility. When none is active it returns 0 rather than long.MaxValue, so callers
            // can treat 0 as no timer. Ownership is not checked here.
            long endTimeUTC = long.MaxValue;

            EventManager eventManager = StateManager.Instance.EventManager;

            EventShopBundlePercentageManager bundlePercentageManager = (EventShopBundlePercentageManager)eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage);
            BBList<EventShopBundlePercentage> bundlePercents = bundlePercentageManager.GetShopBundlePercentageEvents(_shopBundle.id);
            for (int i = 0; i < bundlePercents.Count; ++i)
            {
                EventShopBundlePercentage bundlePercent = bundlePercents[i];
                if (bundlePercent != null && bundlePercent.LastValidState)
                {
                    endTimeUTC = System.Math.Min(bundlePercent.Event.endTimeUTC, endTimeUTC);
                }
            }

            EventCategoryPercentageManager categoryPercentageManager = (EventCategoryPercentageManager)eventManager.GetEventManger(EEventType.Event_Shop_Category_Percentage);
            BBList<EventCategoryPercentage> categoryPercents = categoryPercentageManager.GetCategoryPercentageEventsByCategory(_shopBundle.category);
            for (int i = 0; i < categoryPercents.Count; ++i)
            {
                EventCategoryPercentage categoryPercent = categoryPercents[i];
                if (categoryPercent != null && categoryPercent.LastValidState)
                {
                    endTimeUTC = System.Math.Min(categoryPercent.Event.endTimeUTC, endTimeUTC);
                }
            }

            EventShopBundleVisibilityManager bundleVisibilityManager = (EventShopBundleVisibilityManager)eventManager.GetEventManger(EEventType.Event_Shop_Item_Visibility);
            EventShopBundleVisibility bundleVisibility = bundleVisibilityManager.GetShopBundleVisibilityEvent(_shopBundle.id);
            if (bundleVisibility != null && bundleVisibility.LastValidState)
            {
                endTimeUTC = System.Math.Min(bundleVisibility.Event.endTimeUTC, endTimeUTC);
            }

            EventCategoryVisibilityManager categoryVisibilityManager = (EventCategoryVisibilityManager)eventManager.GetEventManger(EEventType.Event_Shop_Category_Visibility);
            EventCategoryVisibility categoryVisibility = categoryVisibilityManager.GetCategoryVisibilityEvent(_shopBundle.category);
            if (categoryVisibility != null && categoryVisibility.LastValidState)
            {
                endTimeUTC = System.Math.Min(categoryVisibility.Event.endTimeUTC, endTimeUTC);
            }

            if (endTimeUTC != long.MaxValue)
            {
                return endTimeUTC;
            }

            return 0;
        }

        /// <summary>
        /// Gets the happy hour data.
        /// </summary>
        /// <param name="_shopBundle">Shop bundle.</param>
        /// <param name="_earliestEndTime">Earliest end time.</param>
        /// <param name="_bonusValue">Bonus value.</param>
        /// <returns>True if there is a happy hour live on the item.</returns>
        public static bool GetHappyHourData(this ShopBundle _shopBundle, out long _earliestEndTime, out float _bonusValue)
        {
            bool validEvent = false;
            float bonusValue = 0;
            long earliestEndTime = long.MaxValue;

            EventManager eventManager = StateManager.Instance.EventManager;

            // Owned bundles get no happy hour. Otherwise category happy hours are combined first
            // through MultiplyEventHappyHourValue, and they alone set the end time.
            if (!_shopBundle.IsAlreadyOwned())
            {
                validEvent = _shopBundle.category.GetShopCategoryHappyHourData(out earliestEndTime, out bonusValue);

                EventShopCategoryHappyHourManager categoryPercentageManager = (EventShopCategoryHappyHourManager)eventManager.GetEventManger(EEventType.Event_Shop_Category_Payout_Increase);
                // Bundle-level happy hours are looked up by bundle name, not id. Each valid one
                // adds its raw Multiplier to the bonus without going through the combining helper,
                // and none of them moves the earliest end time.
                BBList<EventShopCategoryHappyHour> events = categoryPercentageManager.GetHappyHourEvents(_shopBundle.name);
                for (int i = 0; i < events.Count; ++i)
                {
                    EventShopCategoryHappyHour eventHappyHour = events[i];
                    if (eventHappyHour != null && eventHappyHour.LastValidState)
                    {
                        bonusValue += eventHappyHour.Multiplier;
                        validEvent = true;
                    }
                }
            }

            _earliestEndTime = earliestEndTime;
            _bonusValue = bonusValue;
            return validEvent;
        }

        /// <summary>
        /// Checks if there is an event boosting resources for this category.
        /// </summary>
        public static bool IsPayoutIncreaseActForCategory(EShopCategory _category)
        {
            // Not an extension method. Returns true as soon as one valid payout-increase event
            // exists for the category; multipliers and end times are not read.
            EventManager eventManager = StateManager.Instance.EventManager;
            var categoryPercentageManager = (EventShopCategoryHappyHourManager)eventManager.GetEventManger(EEventType.Event_Shop_Category_Payout_Increase);
            BBList<EventShopCategoryHappyHour> events = categoryPercentageManager.GetHappyHourEventsbyByCategory(_category);
            for (int i = 0; i < events.Count; ++i)
            {
                EventShopCategoryHappyHour eventHappyHour = events[i];
                if (eventHappyHour != null && eventHappyHour.LastValidState)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the shop category happy hour data.
        /// </summary>
        /// <param name="_category">Category.</param>
        /// <param name="_earliestEndTime">Earliest end time.</param>
        /// <param name="_bonusValue">Bonus value.</param>
        /// <returns>True if valid happy hour.</returns>
        public static bool GetShopCategoryHappyHourData(this EShopCategory _category, out long _earliestEndTime, out float _bonusValue)
        {
            // Same shape as GetShopCategoryDiscountData, but the running value is a bonus
            // percentage built by MultiplyEventHappyHourValue.
            bool validEvent = false;
            float bonusValue = 0;
            long earliestEndTime = long.MaxValue;

            EventManager eventManager = StateManager.Instance.EventManager;
            EventShopCategoryHappyHourManager categoryPercentageManager = (EventShopCategoryHappyHourManager)eventManager.GetEventManger(EEventType.Event_Shop_Category_Payout_Increase);

            BBList<EventShopCategoryHappyHour> events = categoryPercentageManager.GetHappyHourEventsbyByCategory(_category);
            for (int i = 0; i < events.Count; ++i)
            {
                EventShopCategoryHappyHour eventHappyHour = events[i];
                if (eventHappyHour != null && eventHappyHour.LastValidState)
                {
                    MultiplyEventHappyHourValue(eventHappyHour.Multiplier, eventHappyHour.Event.endTimeUTC, ref bonusValue, ref earliestEndTime);
                    validEvent = true;
                }
            }

            _bonusValue = bonusValue;
            _earliestEndTime = earliestEndTime;
            return validEvent;
        }

        /// <summary>
        /// Multiplies the event data value, and returns the combined value plus the earliest end time.
        /// </summary>
        private static void MultiplyEventDiscountValue(float _multiplyer, long _discountEndTimeUTC, ref int _currentDiscountValue, ref long _earliestDiscountEndTime)
        {
            // The discount percentage is turned back into a price factor, the new event multiplies
            // that factor, and the result is turned back into a percentage, so discounts compound
            // instead of adding. From 0 with a multiplier of 0.75, the factor goes from 1 to 0.75
            // and the discount becomes 25. A further 0.75 gives 1 - 0.75 * 0.75 = 0.4375, about
            // 44, not 50.
            float oldMultiplier = 1 - (_currentDiscountValue / 100f);
            float newMultiplier = 1 - (oldMultiplier * _multiplyer);

            // The percentage passes through the two fixed-point helpers to become an integer, and
            // their rounding decides the last unit.
            int rawValue = (newMultiplier * 100).FloatToCeilFixed();
            _currentDiscountValue = rawValue.FixedToIntCeil();
            // The end time can only move earlier, since every caller starts it at long.MaxValue.
            _earliestDiscountEndTime = System.Math.Min(_discountEndTimeUTC, _earliestDiscountEndTime);
        }

        /// <summary>
        /// Multiplies the event data value, and returns the combined value plus the earliest end time.
        /// </summary>
        private static void MultiplyEventHappyHourValue(float _multiplyer, long _happyHourEndTimeUTC, ref float _currentHappyHourValue, ref long _earliestHappyHourEndTime)
        {
            // Bonus percentages compound as growth factors. From 0 with a multiplier of 1.5, the
            // factor 1 becomes 1.5 and the bonus is |1 - 1.5| * 100 = 50. A further 1.2 gives 1.5
            // * 1.2 = 1.8, a bonus of 80. Because of the absolute value, a multiplier below 1 also
            // gives a positive figure: 0.8 from 0 yields 20.
            float oldMultiplier = 1 + (_currentHappyHourValue / 100f);
            float newMultiplier = oldMultiplier * _multiplyer;

            int rawValue = Mathf.Abs((1 - newMultiplier) * 100).FloatToCeilFixed();
            _currentHappyHourValue = rawValue.FixedToIntCeil();
            _earliestHappyHourEndTime = System.Math.Min(_happyHourEndTimeUTC, _earliestHappyHourEndTime);
        }

        /// <summary>
        /// Returns the combined discount percentage, which is 0 when none applies or the bundle is
        /// owned. The end time and the validity flag are dropped.
        /// </summary>
        public static int GetDisplayDiscountvalue(this ShopBundle _shopBundle)
        {
            long earliestEndTime;
            int displayedDiscount;
            _shopBundle.GetDiscountData(out earliestEndTime, out displayedDiscount);
            return displayedDiscount;
        }

        /// <summary>
        /// Gets the bundles first Resource cost, with discount applied.
        /// </summary>
        /// <returns>The discounted resource cost.</returns>
        public static Resource GetFinalDiscountedResourceCost(this ShopBundle _shopBundle)
        {
            
            // Only the first cost resource is discounted; any other entries in costs are ignored.
            Resource resourceCost = _shopBundle.GetFirstResourceCost();
            if (resourceCost != null)
            {
                int discountValue;
                long earliestEndTime;

                bool hasDiscount = _shopBundle.GetDiscountData(out earliestEndTime, out discountValue);
                // The discounted amount is floored: 150 at 25 percent gives 150 * 75 / 100 =
                // 112.5, which becomes 112. A new Resource is built, so the bundle's own cost
                // entry is left unchanged.
                if (hasDiscount)
                {
                    // Clamp the minimum price to 1
                    return new Resource { amount = System.Math.Max(1, Mathf.FloorToInt(resourceCost.amount * (100f - discountValue) / 100f)), type = resourceCost.type };
                }
            }
            else
            {
                // A bundle with no cost is reported as zero soft currency rather than null, so
                // callers always get a Resource.
                resourceCost = new Resource { amount = 0, type = EResourceType.SoftCurrency };
            }

            // Without a discount, this is the element from the bundle's costs array itself, not a
            // new object.
            return resourceCost;
        }

        /// <summary>
        /// Gets the bundles first Resource cost, with happy hour applied.
        /// </summary>
        /// <returns>The happy hour resource cost.</returns>
        public static long GetFinalHappyHourPayout(this ShopBundle _shopBundle)
        {
            // Uses the minimum amount of the first resource payout. A bundle without a resource
            // payout returns 0.
            long resourceCost = 0;

            Resource payoutResource = _shopBundle.GetFirstResourcePayout();
            if (payoutResource != null)
            {
                resourceCost = payoutResource.amount;

                float bonusValue = 0;
                long earliestEndTime;

                // The bonus is a floored percentage of the base: 200 with a bonus of 50 gives 200
                // + floor(200 / 100 * 50) = 300.
                bool hasBonus = _shopBundle.GetHappyHourData(out earliestEndTime, out bonusValue);
                if (hasBonus)
                {
                    return resourceCost + Mathf.FloorToInt(resourceCost / 100.0f * bonusValue);
                }
            }

            return resourceCost;
        }

        /// <summary>
        /// Gets the resources needed to buy the item.
        /// </summary>
        public static Resource GetFirstResourceCost(this ShopBundle _shopBundle)
        {
            // Null when costs is missing or empty. GetFinalDiscountedResourceCost replaces that
            // null with a zero soft-currency cost.
            if ((_shopBundle.costs != null) && (_shopBundle.costs.resources.Length > 0))
            {
                return _shopBundle.costs.resources[0];
            }

            return null;
        }

        /// <summary>
        /// Gets the resources resulting from buying the item.
        /// </summary>
        public static Resource GetFirstResourcePayout(this ShopBundle _shopBundle)
        {
            AcierProtocol.LootTemplate.ResourceTemplate template = _shopBundle.payout.lootTemplates.GetFirstResourceTemplate();
            // The minimum of the first resource template's range is used as the payout amount. The
            // result is null when the payout has no resource template.
            return (template == null) ? null : template.minResource;
        }

        public static int GetInventorySpaceNeededForLootTemplates(this ShopBundle _shopBundle)
        {
	        // A missing payout or missing loot templates means no inventory space is needed.
	        if((_shopBundle.payout != null) && (_shopBundle.payout.lootTemplates != null))
	        {
		       return _shopBundle.payout.lootTemplates.GetInventorySpaceNeededForLootTemplates();
	        }
	        return 0;
        }

        public static bool HasInventorySpaceForBundle(this ShopBundle _shopBundle)
        {
	        // A missing payout or missing loot templates counts as always fitting.
	        if((_shopBundle.payout != null) && (_shopBundle.payout.lootTemplates != null))
	        {
	        	return _shopBundle.payout.lootTemplates.HasInventorySpaceForLootTemplates();
	        }
	        return true;
        }

        /// <summary>
        /// Indicate whether the bundle payouts are resources
        /// </summary>
        public static bool HasOnlyResourcePayout(this ShopBundle _shopBundle)
        {
            // Every template must be a resource template. An empty payout returns false, not true.
            if (_shopBundle.payout.lootTemplates.Length > 0)
            {
                for (int i = 0; i < _shopBundle.payout.lootTemplates.Length; i++)
                {
                    AcierProtocol.LootTemplate lootTemplate = _shopBundle.payout.lootTemplates[i];
                    if (lootTemplate.resourceTemplate == null)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Indicate whether the bundle payouts are resources corresponding to the resource type
        /// </summary>
        public static bool HasOnlyResourceTypePayout(this ShopBundle _shopBundle, EResourceType _resourceType)
        {
            // Like HasOnlyResourcePayout, but each resource template's minimum resource must also
            // be of the requested type. One mismatching or non-resource template makes the result
            // false.
            if (_shopBundle.payout.lootTemplates.Length > 0)
            {
                for (int i = 0; i < _shopBundle.payout.lootTemplates.Length; i++)
                {
                    AcierProtocol.LootTemplate lootTemplate = _shopBundle.payout.lootTemplates[i];
                    if ((lootTemplate.resourceTemplate == null)
                        || (lootTemplate.resourceTemplate.minResource.type != _resourceType))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the given shop bundle has a wallet resource payout.
        /// </summary>
        public static bool HasWalletPayoutResource(this ShopBundle _shopBundle)
        {
            bool result = false;
            // Scans every resource template without stopping early, and sets the flag if any of
            // them pays social, hard or soft currency.
            _shopBundle.payout.lootTemplates.DoForResourceTemplates(_template =>
                {
                    if (_template.minResource.type == EResourceType.SocialCurrency
                        || _template.minResource.type == EResourceType.HardCurrency
                        || _template.minResource.type == EResourceType.SoftCurrency)
                    {
                        result = true;
                    }
                }
            );

            return result;
        }

        /// <summary>
        /// Gets the preview weapon or item to show in the shop.
        /// </summary>
        public static AcierProtocol.LootTemplate GetShopPreviewLootTemplate(this ShopBundle _shopBundle)
        {
            // A template wrapping an item is preferred. Otherwise the first template with a
            // non-empty guid, in array order, is used, and null is returned when neither exists.
            AcierProtocol.LootTemplate LootTemplate = _shopBundle.payout.lootTemplates.GetFirstItemTemplateWrapper();
            if (LootTemplate != null)
            {
                return LootTemplate;
            }

            //Step 1, try to find the first non item type with an itemdef
            for (int i = 0; i < _shopBundle.payout.lootTemplates.Length; i++)
            {
                LootTemplate = _shopBundle.payout.lootTemplates[i];
                if (LootTemplate != null && !string.IsNullOrEmpty(LootTemplate.guid))
                {
                    return LootTemplate;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the GameID of the preview game item definition.
        /// </summary>
        public static GameID GetPreviewImageGameID(this ShopBundle _shopBundle)
        {
            // An explicit itemDefGuid on the bundle wins over anything derived from the payout.
            // GameID.Invalid is returned when neither gives a result.
            GameID previewItemDef = GameID.Invalid;

            if (string.IsNullOrEmpty(_shopBundle.itemDefGuid))
            {
                AcierProtocol.LootTemplate previewWeapon = _shopBundle.GetShopPreviewLootTemplate();
                if (previewWeapon != null)
                {
                    previewItemDef = AvatarData.TryGetItemModification(previewWeapon);
                }
            }
            else
            {
                previewItemDef = Main.SafeGameDb.FindGameIdFromGuid(_shopBundle.itemDefGuid);
            }

            return previewItemDef;
        }

        /// <summary>
        /// Gets the GameID of the preview game color definition.
        /// </summary>
        public static GameID GetPreviewColorGameID(this ShopBundle _shopBundle)
        {
            // When the bundle has no colorDefGuid, the fallback order is the color of the first
            // item template, then the blueprint glow color, then the lockpick glow color,
            // otherwise GameID.Invalid. Unlike GetPreviewImageGameID, there is no fallback to
            // templates that only have a guid.
            GameID previewColor = GameID.Invalid;

            if (string.IsNullOrEmpty(_shopBundle.colorDefGuid))
            {
                AcierProtocol.LootTemplate previewWeapon = _shopBundle.payout.lootTemplates.GetFirstItemTemplateWrapper();
                if (previewWeapon != null)
                {
                    previewColor = AvatarData.TryGetItemColorModification(previewWeapon);
                }
                else if (_shopBundle.IsBluePrint())
                {
                    previewColor = SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.BlueprintGlowColor;
                }
                else if (_shopBundle.IsCustomLootItemType(ECustomLootTemplateType.LockPick))
                {
                    previewColor = SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.LockpicksGlowColor;
                }
            }
            else
            {
                previewColor = Main.SafeGameDb.FindGameIdFromGuid(_shopBundle.colorDefGuid);
            }

            return previewColor;
        }

        /// <summary>
        /// Retrieves the first required entitlement
        /// </summary>
        public static EntitlementDefinition GetFirstRequiredEntitlement(this ShopBundle _shopBundle)
        {
            // Only the first GUID of reqEntitlementGuids is resolved. The result is null when the
            // bundle has no requirements.
            string[] reqEntitlements = _shopBundle.reqEntitlementGuids;
            if (reqEntitlements.Length > 0)
            {
                return reqEntitlements[0].GetEntitlementByGUID();
            }
            return null;
        }

        /// <summary>
        /// Indicate whether the bundle has a resource cost
        /// </summary>
        public static bool HasResourceCost(this ShopBundle _shopBundle)
        {
	        // Same emptiness test as GetFirstResourceCost.
	        if ((_shopBundle.costs != null) && (_shopBundle.costs.resources.Length > 0))
	        {
		        return true;
	        }
	        return false;
	    }

        /// <summary>
        /// Indicate if the bundle quality must be shown
        /// </summary>
        public static bool ShowShopBundleQuility(this ShopBundle _shopBundle)
        {
            // Quality is shown only for a bundle with a single template. That template must not be
            // a blueprint, resource, mystery box or custom template, nor an outfit item, and the
            // bundle must be outside the Items category. Bundles with more than one template never
            // show quality.
            if (_shopBundle.payout.lootTemplates.Length == 1)
            {
                AcierProtocol.LootTemplate lootTemplateItem = _shopBundle.payout.lootTemplates[0];
                return lootTemplateItem.blueprintTemplate == null &&
                    lootTemplateItem.resourceTemplate == null &&
                    lootTemplateItem.mysteryBoxTemplate == null &&
                    lootTemplateItem.customTemplate == null &&
                    _shopBundle.category != EShopCategory.Shopcat_Items &&
                    (lootTemplateItem.itemTemplate == null || lootTemplateItem.itemTemplate.category != EItemCategory.Outfit);
            }

            return false;
        }

        /// <summary>
        /// Gets the item quality color associated to the shop bundle
        /// </summary>
        public static Color32 GetShopBundleRewardItemColor(this ShopBundle _shopBundle)
        {
	        // Module bundles take the mapped module quality unless the preview is an item.
	        // Blueprints and lockpicks take the first color of their global glow color, and
	        // anything else keeps the bundle's own quality color. The branches are tested in that
	        // order and the first match wins.
	        AcierProtocol.LootTemplate previewItem = _shopBundle.GetShopPreviewLootTemplate();

	        bool isItem = previewItem != null && previewItem.itemTemplate != null;

	        Color itemQualityColor = UIItemUtil.GetItemQualityColor(_shopBundle.quality);
	        if (_shopBundle.payout.lootTemplates.GetFirstModuleTemplate() != null && !isItem)
	        {
		        itemQualityColor = UIItemUtil.GetItemQualityColor(_shopBundle.GetModuleDisplayItemQuality());
	        }
	        else if (_shopBundle.IsBluePrint())
	        {
		        itemQualityColor = UIItemUtil.GetColorDefForColorGuid(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.BlueprintGlowColor).Color0;
	        }
            else if (_shopBundle.IsCustomLootItemType(ECustomLootTemplateType.LockPick))
	        {
		        itemQualityColor = UIItemUtil.GetColorDefForColorGuid(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.LockpicksGlowColor).Color0;
	        }
	        return itemQualityColor;
        }

        /// <summary>
        /// Gets the item quality color associated to the shop bundle
        /// </summary>
        public static Color32 GetShopBundleItemColor(this ShopBundle _shopBundle)
        {
            // Differs from GetShopBundleRewardItemColor in its default, which is the neutral
            // no-quality color. Bundle quality is used only when ShowShopBundleQuility allows it,
            // and blueprint and lockpick glows are not applied here.
            AcierProtocol.LootTemplate previewItem = _shopBundle.GetShopPreviewLootTemplate();

            bool isItem = previewItem != null && previewItem.itemTemplate != null;

            Color itemQualityColor = UIDataMapper.UITextColors.ShopNoQualityColor;
            if (_shopBundle.payout.lootTemplates.GetFirstModuleTemplate() != null && !isItem)
            {
                itemQualityColor = UIItemUtil.GetItemQualityColor(_shopBundle.GetModuleDisplayItemQuality());
            }
            else if (_shopBundle.ShowShopBundleQuility())
            {
                itemQualityColor = UIItemUtil.GetItemQualityColor(_shopBundle.quality);
            }
            return itemQualityColor;
        }

        public static AcierProtocol.Quality.EQuality GetModuleDisplayItemQuality(this ShopBundle _shopBundle)
        {
            // Maps the first module template's own quality through the global module quality
            // mapping. Returns Common when the payout has no module.
            AcierProtocol.LootTemplate firstModuleTemplate = _shopBundle.payout.lootTemplates.GetFirstModuleTemplateWrapper();
            if (firstModuleTemplate != null)
            {
                AcierProtocol.ModuleQualityMapping mapping = StateManager.Instance.TemplateManager.Globals.moduleQualityMapping;
                return mapping.GetModuleDisplayItemQuality(firstModuleTemplate.quality);
            }
            return AcierProtocol.Quality.EQuality.Common;
        }

        /// <summary>
        /// Gets the shop bundle string mapper.
        /// </summary>
        public static StringMapper GetShopBundleStringMapper(this ShopBundle _shopBundle)
        {
            // Builds the placeholder values for description text: the current and payout amounts
            // for each resource, a premium_time duration, and module and mystery box labels.
            StateManager stateManager = StateManager.Instance;
            StringMapper stringMapper = new StringMapper();

	        AcierProtocol.UserProfile profile = stateManager.ProfileManager.Profile;
            profile.resources.FillResourceStringBuilder(ref stringMapper, "current_amount");
            _shopBundle.payout.lootTemplates.FillResourceStringBuilder(ref stringMapper, "amount");

            AcierProtocol.LootTemplate.ResourceTemplate firstResourcePayout = _shopBundle.payout.lootTemplates.GetFirstResourceTemplate();
            if (firstResourcePayout != null)
            {
                // Sets the plain amount and current_amount keys from the first resource payout:
                // its minimum amount and the player's current holding of that resource type.
                stringMapper.Add("amount", firstResourcePayout.minResource.amount);
                stringMapper.Add("current_amount", profile.resources.GetResourceAmountByType(firstResourcePayout.minResource.type));
            }
            // premiumTime is passed to UIDuration.FromSeconds, so it is read as seconds.
            stringMapper.Add("premium_time", UIDuration.FromSeconds(_shopBundle.payout.premiumTime));

            _shopBundle.FillModuleStringBuilder(stringMapper);

            return stringMapper;
        }

        /// <summary>
        /// Gets the shop bundle name string mapper
        /// </summary>
        public static StringMapper GetShopBundleTitleStringMapper(this ShopBundle _shopBundle)
        {
            // Titles get only loot-template values, with no profile amounts and no module data.
            StringMapper stringMapper = new StringMapper();
            _shopBundle.payout.lootTemplates.FillLootTemplateStringBuilder(ref stringMapper);
            return stringMapper;
        }

        /// <summary>
        /// Fills the string builder according to what item he has inside and what these parts are
        /// </summary>
	    public static void FillModuleStringBuilder(this ShopBundle _shopBundle, StringMapper _mapper)
        {
            // Only the first mystery box template fills its labels, using that template's own
            // quality.
            AcierProtocol.LootTemplate firstMysteryBox = _shopBundle.payout.lootTemplates.GetFirstMysteryBoxTemplate();
            if (firstMysteryBox != null)
            {
                firstMysteryBox.mysteryBoxTemplate.type.FillMysteryBoxStringMapper(firstMysteryBox.quality, ref _mapper);
            }

			// Iterate for all the modules to replace labels properly.
			int i = 0;
			// Modules are numbered from 1, in the order DoForModuleTemplates visits them, through
			// the counter captured by the lambda. The second module's third skill, for example, is
			// stored under modules_2_skill_3_factor with that skill's effectValue.
			_shopBundle.payout.lootTemplates.DoForModuleTemplates(_template =>
			{
				_mapper.Add(string.Format("modules_{0}", i + 1), new UIShopModuleQuality(_template, false));
                
				for (int j = 0; j < _template.skills.Length; j++)
				{
					string key = string.Format("modules_{0}_skill_{1}_factor", i + 1, j + 1);
					_mapper.Add(key, _template.skills[j].effectValue);
				}

				// Incremented only after the module's keys are written, so numbering stays
				// 1-based.
				i++;
			});
        }
    }
}
