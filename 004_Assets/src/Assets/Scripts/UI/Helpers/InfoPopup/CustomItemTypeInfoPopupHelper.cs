/*
 * Shows an info popup for a custom item type together with a count, using the default shop item
 * colour and the resource heading colour.
 */
using Database;
using UnityEngine;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.InfoPopup.Content;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Helpers.InfoPopup
{
    public static class CustomItemTypeInfoPopupHelper
    {
        #region Methods

        public static void ShowInfoPopup(UIInfoPopup _infoPopup, Utils.Extensions.ECustomItemType _customItemType, int _customItemCount, bool _showCloseButton = true, Transform _indicatorTarget = null)
        {
            CustomItemDescription itemDescription = null;
            // Descriptions are keyed by the enum's integer value, and the entry found supplies
            // both the heading id and the description language key.
            UIDataMapper.Instance.CustomItemDescriptions.TryGetValue((int)_customItemType, out itemDescription);

            Color itemColor = UIItemUtil.s_defaultShopItemColor;
            Color32 headingColor = UIDataMapper.UITextColors.ResourceInfoPopupHeaderColor;

            _infoPopup.IndicatorTarget = _indicatorTarget;
            // The popup has no buttons. The frame and the quality area share the default shop item
            // colour, and the count reaches the content as Value.
            _infoPopup.Configure(new InfoPopUpConfiguration
                                {
                                    Buttons = null,
                                    Heading = LocalizationManager.Instance.Get(itemDescription.InfoHeadingId), 
                                    QualityColor = itemColor,
                                    FrameColor = itemColor,
                                    QualityTextColor = headingColor,
                                    OnCloseButtonClicked = null,
                                    ShowCloseButton = _showCloseButton,
                                    Data = new BasicWithItemCountInfoPopupContent.BasicWithItemCountInfoPopupData
                                    {
                                        CustomItemType = _customItemType,
                                        Value = _customItemCount,
                                        DescriptionlangKey = itemDescription.InfoDescriptionId,
                                    }
                                });
        }
        
        #endregion Methods
    }
}
