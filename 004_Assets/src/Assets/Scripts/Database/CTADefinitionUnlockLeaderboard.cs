/*
 * Fires a call-to-action once WaitHours have passed since the stored leaderboard-shown timestamp,
 * with no other condition. The constructor sets the base flag CheckOnProfileUpdate. The static
 * UpdateLeaderboardLastShown writes the same timestamp, so other code can restart the wait.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;
using AcierProtocol;

namespace Assets.Scripts.Database
{
    public class CTADefinitionUnlockLeaderboard : CTADefinitionBase
    {
        public CTADefinitionUnlockLeaderboard(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            CheckOnProfileUpdate = true;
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

        /// <summary>
        /// Stamps the counter that CheckTrigger reads, which postpones this popup by another
        /// WaitHours.
        /// </summary>
        public static void UpdateLeaderboardLastShown()
        {
            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;
            storage.CTACounterSetTimestamp(LocalStorage.CTACounterLastLeaderboardShown);
        }

        protected override EResult CheckTrigger()
        {
            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;

            // Example: WaitHours 12 means 43200 seconds must pass since the last stamp.
            if (!storage.CTACounterCheckTimeDiff(LocalStorage.CTACounterLastLeaderboardShown, WaitHours * 3600))
            {
                return EResult.Proceed;
            }

            // Set timestamp to ensure minimum wait time between leaderboard prompts
            storage.CTACounterSetTimestamp(LocalStorage.CTACounterLastLeaderboardShown);

            return EResult.Fullfilled;
        }
    }
}
