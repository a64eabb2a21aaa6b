/*
 * Fires a call-to-action at most once per WaitHours when the player meets the optional Entitlement
 * and a locked campaign exists that can be unlocked with shop items. GetUnlockableCampaign chooses
 * the campaign whose id matches CampaignGameId, or else the first eligible one. CheckTrigger and
 * RedirectToScreen each call GetUnlockableCampaign again rather than sharing a result. The
 * redirect selects the campaign in the campaign list and opens its unlock preview.
 */
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using AssetBundleData;
using Database;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Database
{
    public class CTADefinitionUnlockCampaign : CTADefinitionBase
    {
        public CTADefinitionUnlockCampaign(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }

        public GameID CampaignGameId
        {
            get;
            protected set;
        }

        public int WaitHours
        {
            get;
            set;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            // The GameID is read through the SerializeGameID helper rather than a plain int read.
            CampaignGameId = SerializeGameID("CampaignGameId", _s, this, CampaignGameId);

            WaitHours = _s.SerializeInt("WaitHours", WaitHours);
        }

        protected override EResult CheckTrigger()
        {
            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;

            // Hours are turned into seconds for the time check; for example, WaitHours 48 becomes
            // 172800.
            if (!storage.CTACounterCheckTimeDiff(LocalStorage.CTACounterLastUnlockCampaign, WaitHours * 3600))
            {
                return EResult.Proceed;
            }

            // An empty Entitlement skips this requirement; a set one must be owned by the player.
            if (!string.IsNullOrEmpty(Entitlement) && !Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(Entitlement))
            {
                return EResult.Proceed;
            }

            CampaignCatalog.Campaign unlockableCampaign = GetUnlockableCampaign();

            if (unlockableCampaign == null)
            {
                return EResult.Proceed;
            }

            // The timestamp is written only on success, which starts the next wait.
            storage.CTACounterSetTimestamp(LocalStorage.CTACounterLastUnlockCampaign);

            return EResult.Fullfilled;
        }

        public override void RedirectToScreen()
        {
            CampaignCatalog.Campaign unlockableCampaign = GetUnlockableCampaign();

            if (unlockableCampaign == null)
            {
                // If no campaign is eligible by redirect time, nothing is opened and the base
                // redirect is not called either.
                return;
            }

            UIMissionListCampaigns.OpenAndSelectCampaignsItem(unlockableCampaign);
            Singleton<UIScreenManager>.Instance.SceneData.UnlockMissionBundlePreview.OpenPreviewByEvent(unlockableCampaign);
        }

        private CampaignCatalog.Campaign GetUnlockableCampaign()
        {
            CampaignCatalog.Campaign unlockableCampaign = null;
            CampaignCatalog campaignCatalog = Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog;

            // Campaigns are visited in catalog order, and that order decides which campaign
            // becomes the fallback.
            foreach (CampaignCatalog.Campaign campaign in campaignCatalog.campaigns)
            {
                // Skip already unlocked campaigns
                if (campaign.IsCampaignUnlocked())
                {
                    continue;
                }

                // Make sure campaign can be unlocked with items
                if (!campaign.CanUnlockByShopItems())
                {
                    continue;
                }

                // First unlockable campaign is the fallback
                if (unlockableCampaign == null)
                {
                    // The first eligible campaign is kept as the fallback, and the loop continues
                    // so a later id match can replace it.
                    unlockableCampaign = campaign;
                    continue;
                }

                // With CampaignGameId Invalid no match is attempted, and the result stays the
                // first eligible campaign.
                if (CampaignGameId != GameID.Invalid)
                {
                    string campaignId = campaign.id;

                    // The campaign's id string is hashed and compared with the configured GameID's
                    // hash code.
                    if (GameID.ComputeGuidHash(ref campaignId) == CampaignGameId.GetHashCode())
                    {
                        unlockableCampaign = campaign;
                        // The first match ends the search.
                        break;
                    }
                }
            }

            return unlockableCampaign;
        }
    }
}
