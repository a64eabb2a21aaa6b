/*
 * Fires a call-to-action when the player's highest heroic rank index differs from the index stored
 * as last shown, as long as it is at least MinRank. The constructor sets the base flag
 * CheckOnProfileUpdate. The stored index is updated when the popup fires, and also through the
 * static UpdateHeroicRankShown.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.Database
{
    public class CTADefinitionUnlockNewHeroicRank : CTADefinitionBase
    {
        public CTADefinitionUnlockNewHeroicRank(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            CheckOnProfileUpdate = true;
        }

        public int MinRank
        {
            get;
            set;
        }

        public static void UpdateHeroicRankShown()
        {
            AcierProtocol.UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
            // Stores the current highest rank, so CheckTrigger will not fire for it.
            SolraDor.Utils.Singleton<LocalStorage>.Instance.CTACounterSet(LocalStorage.CTACounterHeroicRank, profile.maxRankIdx);
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            MinRank = _s.SerializeInt("MinRank", MinRank);
        }

        protected override EResult CheckTrigger()
        {
            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;
            AcierProtocol.UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;

            int shownMaxRankIdx = storage.CTACounterGet(LocalStorage.CTACounterHeroicRank);
            int currentMaxRankIdx = profile.maxRankIdx;

            // The test is for inequality, so any change fires, including a lower index. Example:
            // MinRank 3, stored 2, current 4 fires and stores 4; the next check sees 4 equal to 4
            // and returns Proceed.
            if (currentMaxRankIdx < MinRank || shownMaxRankIdx == currentMaxRankIdx)
            {
                return EResult.Proceed;
            }

            // The new index is recorded before returning, so the same rank does not fire twice.
            storage.CTACounterSet(LocalStorage.CTACounterHeroicRank, currentMaxRankIdx);

            return EResult.Fullfilled;
        }
    }
}
