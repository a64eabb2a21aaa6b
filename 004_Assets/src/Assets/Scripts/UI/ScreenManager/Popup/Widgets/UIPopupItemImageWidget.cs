/*
 * Popup widget that shows an item's picture and a localized count. Configure fills both from one
 * popup item configuration.
 */
namespace Assets.Scripts.UI.ScreenManager.Popup.Widgets
{
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.Screens.Popup.ItemPopup;
    using Assets.Scripts.UI.Utils;
    using UnityEngine;

    public class UIPopupItemImageWidget : MonoBehaviour
    {
        [SerializeField]
        private UIPortraitTexture m_itemTexture;
        [SerializeField]
        private UIExtendedLabel m_itemCountLabel;

        public void Configure(ItemPopupContent.PopupItemConfiguration _config, bool _resize = true)
        {
            // The count is passed to the localized string as Items_Current.
            m_itemCountLabel.SetLocalizationKey(StringId.POPUP_ITEMSREWARD_XITEMS, new StringMapper{
                                                                                              {"Items_Current", _config.Amount}
                                                                                          });
            // The count label is shown only for amounts above 1; a single item shows only its
            // picture.
            m_itemCountLabel.gameObject.SetActive(_config.Amount > 1);
            m_itemTexture.IsResizeWidgetToOrgSize = _resize;
            UIItemUtil.UpdateShopItem(_config, true, m_itemTexture);
        }
    }
}
