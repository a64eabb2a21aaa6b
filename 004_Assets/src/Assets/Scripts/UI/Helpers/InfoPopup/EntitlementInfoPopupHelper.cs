/*
 * Shows an info popup for an entitlement that is described by a placeholder inventory element,
 * using the heroic shop frame and background colours, the localized description, and a texture
 * chosen by the element's guid.
 */
using AcierProtocol;
using Database;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.InfoPopup.Content;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Helpers.InfoPopup
{
    public static class EntitlementInfoPopupHelper
    {
        #region Methods
        /// <summary>
        /// From _fakeItem only the heading and description language keys and the guid are read.
        /// </summary>
        public static void ShowInfoPopup(UIInfoPopup _infoPopup, InventoryElement _fakeItem, Transform _indicatorTarget = null, bool _showCloseButton = true, string _colorOverrride = "")
        {
            // get colors from db for the generic pop-up
            ColorDef frameColorDef = UIItemUtil.GetColorDefForColorGuid(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.HeroicShopFrameColor);
            ColorDef itemColorDef = UIItemUtil.GetColorDefForColorGuid(string.IsNullOrEmpty(_colorOverrride) ? SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.HeroicShopGlowColor : Main.Instance.GameDB.FindGameIdFromGuid(_colorOverrride));
            ColorDef backgroundColorDef = UIItemUtil.GetColorDefForColorGuid(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.HeroicShopBackgroundColor);

            // The quality area uses the background colour and the text uses the frame colour. The
            // content receives the localized description and takes the element's guid as its
            // texture guid.
            _infoPopup.IndicatorTarget = _indicatorTarget;
            _infoPopup.Configure(new InfoPopUpConfiguration
                                {
                                    Buttons = null,
                                    Heading = LocalizationManager.Instance.Get((StringId)_fakeItem.langKey.neutral), 
                                    FrameColor = frameColorDef.Color0,
                                    QualityColor = backgroundColorDef.Color0,
                                    QualityTextColor = frameColorDef.Color0,
                                    OnCloseButtonClicked = null,
                                    ShowCloseButton = _showCloseButton,
                                    Data = new EntitlementInfoPopupContent.EntitlementInfoPopUpData
                                    {
                                        Description = LocalizationManager.Instance.Get((StringId)_fakeItem.descriptionlangKey.neutral),
                                        TextureGuid = _fakeItem.guid
                                    }
                                });
        }

        #endregion
    }
}
