/*
 * Shows an info popup for a custom loot item in the lock pick colours, with an optional different
 * item colour.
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
    public static class CustomLootInfoPopupHelper
    {
        #region Methods
        public static void ShowInfoPopup(UIInfoPopup _infoPopup, InventoryElement _item, bool _showCloseButton = true, Transform _indicatorTarget = null, string _itemColorOverrride = "")
        {
            Color32 frameColor = UIDataMapper.UITextColors.LockPickFrameQualityColor;
            Color32 itemColor = UIDataMapper.UITextColors.LockPickQualityColor;

            // An override guid is resolved to a game id and replaces only the quality colour; the
            // frame and the text keep the lock pick frame colour.
            if(!string.IsNullOrEmpty(_itemColorOverrride))
            {
                ColorDef colorDef = UIItemUtil.GetColorDefForColorGuid(Main.Instance.GameDB.FindGameIdFromGuid(_itemColorOverrride));
                itemColor = colorDef.Color0;
            }
            _infoPopup.IndicatorTarget = _indicatorTarget;
            // The content's glow colour always comes from the lock pick glow id, even when the
            // quality colour is overridden.
            _infoPopup.Configure(new InfoPopUpConfiguration
                                {
                                    Buttons = null,
                                    Heading = LocalizationManager.Instance.Get((StringId)_item.langKey.neutral), 
                                    QualityColor = itemColor,
                                    FrameColor = frameColor,
                                    QualityTextColor = frameColor,
                                    ShowCloseButton = _showCloseButton,
                                    OnCloseButtonClicked = null,
                                    Data = new BasicInfoPopupContent.BasicInfoPopupData
                                    {
                                        Element = _item,
                                        ItemColordef = UIItemUtil.GetColorDefForColorGuid(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.LockpicksGlowColor),
                                    }
                                });
        }

        #endregion
    }
}
