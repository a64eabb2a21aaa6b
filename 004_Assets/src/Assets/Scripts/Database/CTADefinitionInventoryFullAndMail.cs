/*
 * Fires a call-to-action when the inventory has no free space and can still be expanded, as long
 * as its size does not exceed MaxInventorySlots. It also needs either an overflow in the last
 * mission or an unread mail flagged for full inventory. Its redirect runs the base redirect and
 * then opens the popup for buying inventory space.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Database
{
    public class CTADefinitionInventoryFullAndMail : CTADefinitionBase
    {
        public CTADefinitionInventoryFullAndMail(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }

        public int MaxInventorySlots
        {
            get;
            protected set;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            MaxInventorySlots = _s.SerializeInt("MaxInventorySlots", MaxInventorySlots);
        }

        protected override EResult CheckTrigger()
        {
            ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;

            // Any free slot at all suppresses this popup.
            if (profileManager.InventoryFreeSpace > 0)
            {
                return EResult.Proceed;
            }

            // Example: with MaxInventorySlots 100, a size of exactly 100 can still trigger, but a
            // size of 101 cannot.
            if (!profileManager.CanExpandInventory || profileManager.InventorySize > MaxInventorySlots)
            {
                return EResult.Proceed;
            }

            // The overflow flag from the last mission is checked first, so the mail scan runs only
            // when there was no overflow.
            if (CallToActionPopup.LastMissionHadInventoryOverflow)
            {
                return EResult.Fullfilled;
            }

            var headers = MailCache.Headers;

            // The first mail that is both unread and flagged for full inventory is enough to fire
            // the popup.
            for (int i = 0; i < headers.Count; ++i)
            {
                if (headers[i].fullInventory && !headers[i].isRead)
                {
                    return EResult.Fullfilled;
                }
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
