/*
 * Fills the mystery box preview panel from MysteryBoxData. The preview texture is tinted with the
 * first color of the reward quality's color definition. Special boxes get fixed tourney title and
 * description strings, while other boxes get a localized title and description with the reward
 * quality inserted as colored text. OnGeneralUpdate has an empty body.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.Utils;
using AcierProtocol;
using MysteryBoxData = Assets.Scripts.UI.Screens.MysteryBox.MysteryBoxData;
using Database;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MysteryBoxScreen
{
    public class MysteryBoxPreviewManager : MonoBehaviour
    {
        #region Serialized Var

        [SerializeField]
        private UIExtendedLabel m_header;

        [SerializeField]
        private UIExtendedLabel m_description;

        [SerializeField]
        private UIPortraitTexture m_previewTexture;
        #endregion Serialized Var

        #region Private Var

        private MysteryBoxData m_data;

        #endregion Private Var

        public void Setup(MysteryBoxData _data)
        {
            m_data = _data;
            ColorDef _colorDef = UIItemUtil.GetColorDefForColorGuid(Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)m_data.RewardQuality].ColorGUID);
            // The reward slot uses the second color of the same definition; the preview uses the
            // first.
            m_previewTexture.RarityColor = _colorDef.Color0;
            if (_data.Chain.mysteryBoxType == EMysteryBoxType.kSpecial)
            {
                m_description.text = LocalizationManager.Instance.Get(StringId.ID_7250_MysteryBoxSpecialTourney_Description);
                m_header.SetLocalizationKey(StringId.ID_7257_MysteryBoxSpecialTourney_Title);
            }
            else
            {
                // The same quality-colored text fills the description's color_Code placeholder and
                // the header's item_Quality placeholder.
                UINGUIFormattedText _formattedText = UIItemUtil.GetFormattedColoredText(m_data.RewardQuality);
                m_description.text = LocalizationManager.Instance.Get(StringId.ID_6691_MysteryBox_PreviewDescription, new StringMapper
                    {
                        { "color_Code", _formattedText }
                    });
                m_header.SetLocalizationKey(StringId.ID_6690_MysteryBox_Preview_Title, new StringMapper
                    {
                        { "item_Quality", _formattedText }
                    });
            }
        }

        #region Event Handling
        public void OnGeneralUpdate()
        {
        }
        #endregion Event Handling
    }
}
