/*
 * Fires a call-to-action once for each time a local counter reports that a revive was not
 * possible, and it uses up that counter by resetting it to zero. Its redirect runs the base
 * redirect and then opens the shop focused on the forge category.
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
    public class CTADefinitionRevive : CTADefinitionBase
    {
        public CTADefinitionRevive(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }

        protected override EResult CheckTrigger()
        {
            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;
            // A counter of zero or less means no failed revive is pending.
            if (storage.CTACounterGet(LocalStorage.CTACounterReviveNotPossible) <= 0)
            {
                return EResult.Proceed;
            }

            // Clearing the counter before firing means the popup is not shown again until the
            // counter is raised once more.
            storage.CTACounterSet(LocalStorage.CTACounterReviveNotPossible, 0);

            return EResult.Fullfilled;
        }

        public override void RedirectToScreen()
        {
            base.RedirectToScreen();
            // The shop is opened on the forge category after the base redirect has run.
            UIShopDetails.OpenAndSetFocusOnItem(EShopCategory.Shopcat_Forge);
        }
    }
}
