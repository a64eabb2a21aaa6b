/*
 * Fires a call-to-action when free inventory slots fall below a threshold while the inventory can
 * still be expanded. UsageThresholdFirst applies while the size still equals the initial inventory
 * size from the globals template, and UsageThresholdNormal applies after that. Its redirect opens
 * the popup for buying inventory space.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using AcierProtocol;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Database
{
    public class CTADefinitionRunningOutOfInventory : CTADefinitionBase
    {
        public CTADefinitionRunningOutOfInventory(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }


        public float UsageThresholdFirst
        {
            get;
            protected set;
        }

        public float UsageThresholdNormal
        {
            get;
            protected set;
        }


        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            UsageThresholdFirst = _s.SerializeFloat("UsageThresholdFirst", UsageThresholdFirst);
            UsageThresholdNormal = _s.SerializeFloat("UsageThresholdNormal", UsageThresholdNormal);
        }

        protected override EResult CheckTrigger()
        {
            ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;
            Globals globals = Singleton<StateManager>.Instance.TemplateManager.Globals;

            // Additional space can't be bought
            if (!profileManager.CanExpandInventory)
            {
                // If no more space can be bought, the popup would have nothing to offer, so it
                // stays hidden.
                return EResult.Proceed;
            }

            // The chosen float is truncated to an int, so 5.9 becomes 5.
            int fullnessThreshold = (int)(profileManager.InventorySize == globals.initialInventorySize ? UsageThresholdFirst : UsageThresholdNormal);

            // The comparison is strict: with a threshold of 5, having 4 free slots fires the
            // popup, and having 5 does not.
            if (profileManager.InventoryFreeSpace < fullnessThreshold)
            {
                return EResult.Fullfilled;
            }

            return EResult.Proceed;
        }

        public override void RedirectToScreen()
        {
            base.RedirectToScreen();
            // The buy-inventory popup is opened after the base redirect.
            UIBuyHelper.OpenBuyInventoryPopup(null, 1);
        }
    }
}
