/*
 * Defines a call-to-action that fires when the current assassin's level is above the scaling range
 * of the player's highest unlocked heroic rank while a higher rank still exists. Serialize loads
 * the WaitMissions setting next to the base fields. CheckTrigger reads the profile, the heroic
 * rank template table and two local-storage counters, and it resets one of those counters to zero
 * when it fires. GetBodyMapper supplies the localized name of the highest rank for the popup text.
 * RedirectToScreen opens the shop bundle for the next locked rank when the target is the shop, and
 * otherwise changes to the configured screen.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.ShopScreen;
using UiShopDetails = Assets.Scripts.UI.Screens.ShopScreen.UIShopDetails;

namespace Assets.Scripts.Database
{
    public class CTADefinitionExceedingRank : CTADefinitionBase
    {
        public CTADefinitionExceedingRank(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }

        public int WaitMissions
        {
            get;
            set;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            // The value returned by the serializer is assigned back to the property, so after
            // loading it holds the stored setting.
            WaitMissions = _s.SerializeInt("WaitMissions", WaitMissions);
        }

        public override StringMapper GetBodyMapper()
        {
            int rankIdx = Singleton<StateManager>.Instance.ProfileManager.Profile.maxRankIdx;
            HeroicRankDescription heroicRankDescription;
            // Looks up the display data for the player's highest rank index, which is then turned
            // into a localized name.
            Singleton<UIDataMapper>.Instance.HeroicRankDescription.TryGetValue(rankIdx, out heroicRankDescription);
            string rankName = LocalizationManager.Instance.Get(heroicRankDescription.NameId);
            
            // The popup body text can use the "yourHighestRankTitle" placeholder to show the
            // player's highest rank name.
            return new StringMapper
            {
                {"yourHighestRankTitle", rankName}
            };
        }

        public override void RedirectToScreen()
        {
            // Finds the next heroic rank the player has not unlocked yet; the null check below
            // covers the case where there is none.
            var nextHeroicRankEntry = Assets.Scripts.UI.Utils.Extensions.EntitlementExtensions.GetNextHeroicRankToUnlock(Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping);

            // The shop-focus path needs both the shop as the target and a next rank; otherwise the
            // code falls back to a plain screen change, and it does nothing when RedirectScreen is
            // Invalid.
            if (RedirectScreen == EScreenID.ShopScreen && nextHeroicRankEntry != null)
            {
                var uiShopDetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
                // The next rank's entitlement is used to find the shop bundle that grants it, so
                // the shop opens focused on that bundle.
                var shopBundleEntry = uiShopDetails.CategoryRootNode.GetHeroicRankShopBundleByEntitlement(nextHeroicRankEntry.entitlement);

                uiShopDetails.OpenAndSetFocusOnItem(shopBundleEntry, true);
            }
            else if (RedirectScreen != EScreenID.Invalid)
            {
                Singleton<UIScreenManager>.Instance.ChangeScreen(RedirectScreen);
            }
        }

        protected override EResult CheckTrigger()
        {
            ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;
            if (profileManager.CurrentAssassin == null)
            {
                // With no assassin selected there is no level to compare, so no popup is shown.
                return EResult.Proceed;
            }

            int assassinLvl = profileManager.CurrentAssassin.level;
            int maxRankIdx = profileManager.Profile.maxRankIdx;

            // Example: with 5 rank entries (indices 0 to 4) and maxRankIdx 4, the check below
            // returns Proceed because no higher rank is left.
            HeroicRankMapping.Entry[] ranks = Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping;

            // No more ranks to unlock
            if (maxRankIdx >= ranks.Length - 1)
            {
                return EResult.Proceed;
            }

            // The earlier check keeps maxRankIdx below the last index, so this read never goes
            // past the top of the table.
            HeroicRankMapping.Entry currentRank = ranks[maxRankIdx];

            // Assassin level is not above the scaling range of the current rank
            if (assassinLvl <= currentRank.randomMissionsScalingLevelUpper)
            {
                return EResult.Proceed;
            }

            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;
            // The trigger fires only when this counter is strictly above WaitMissions; with
            // WaitMissions 3 the counter must be at least 4.
            int missionsToCtaReset = storage.CTACounterGet(LocalStorage.CTACounterExceedingRankNextAvail);

            if (missionsToCtaReset <= WaitMissions)
            {
                return EResult.Proceed;
            }

            int triggerCurrentRankIdx = storage.CTACounterGet(LocalStorage.CTACounterExceedingRankCurrent);

            // A stored rank index below the current highest rank suppresses the popup; the popup
            // can only fire when the stored index is at least maxRankIdx.
            if (triggerCurrentRankIdx < maxRankIdx)
            {
                return EResult.Proceed;
            }

            // Resetting the counter to zero makes the mission wait start again before the next
            // popup.
            storage.CTACounterSet(LocalStorage.CTACounterExceedingRankNextAvail, 0);
            return EResult.Fullfilled;
        }
    }
}
