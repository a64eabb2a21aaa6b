/*
 * Shows a custom item type with a number, using a localization key instead of an inventory
 * element. Render writes the number, localizes the description, draws the icon for the custom type
 * in one fixed color and resets the scroll view. The nested data class carries these three values
 * and reports BasicContentWithCount as its type.
 */
#region

using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.InfoPopup.Content
{
    // Generic panel for displaying basic infos about an object ( name + description + count)
    public class BasicWithItemCountInfoPopupContent : InfoPopUpContentView<BasicWithItemCountInfoPopupContent.BasicWithItemCountInfoPopupData>
    {
        public override UIPortraitTexture GetPortraitTexture()
        {
            return m_imageTexture;
        }

        protected override void Render(BasicWithItemCountInfoPopupContent.BasicWithItemCountInfoPopupData _data)
        {
            // The color is always the shop's no-quality text color; nothing in the data changes
            // it.
            var color = UIDataMapper.UITextColors.ShopNoQualityColor;

            // SetNumber writes the integer into the label rather than going through localization,
            // as the other labels do.
            m_valueLabel.SetNumber(_data.Value);

            m_descriptionLabel.text = LocalizationManager.Instance.Get(_data.DescriptionlangKey);

            UIItemUtil.UpdateCustomItem(_data.CustomItemType, color, true, m_imageTexture);

            m_scrollView.ResetPosition();
        }

        private void Awake()
        {
        }

        [CheckAssigned]
        [SerializeField]
        private UIScrollView m_scrollView;

        [CheckAssigned]
        [SerializeField]
        private UIPortraitTexture m_imageTexture;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_valueLabel;

        [SerializeField]
        [CheckAssigned]
        private UIExtendedLabel m_descriptionLabel;

        public class BasicWithItemCountInfoPopupData : InfoPopUpContentData
        {
            public override UIInfoPopup.EContentType Type
            {
                get { return UIInfoPopup.EContentType.BasicContentWithCount; }
            }

            /// <summary>
            /// Selects which custom icon UpdateCustomItem draws into the portrait.
            /// </summary>
            public ECustomItemType CustomItemType;

            public StringId DescriptionlangKey;

            /// <summary>
            /// Shown as is; zero or negative values are written without any check.
            /// </summary>
            public int Value;
        }
    }
}
