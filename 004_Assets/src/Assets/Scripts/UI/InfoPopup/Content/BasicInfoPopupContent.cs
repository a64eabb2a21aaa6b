/*
 * Fills a popup content panel from one inventory element. The description label gets the localized
 * text of the element's neutral description key, and the portrait is redrawn from the element and
 * its color definition. The scroll view then goes back to its start. The nested data class reports
 * BasicContent as its type.
 */
#region

using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.InfoPopup.Content
{
    public class BasicInfoPopupContent : InfoPopUpContentView<BasicInfoPopupContent.BasicInfoPopupData>
    {
        public override UIPortraitTexture GetPortraitTexture()
        {
            return m_imageTexture;
        }

        protected override void Render(BasicInfoPopupContent.BasicInfoPopupData _data)
        {
            m_descriptionLabel.text = LocalizationManager.Instance.Get(_data.Element.descriptionlangKey.neutral);

            UIItemUtil.UpdateItem(_data.Element, true, m_imageTexture, _data.ItemColordef);

            // Runs after the new text is set, so the view does not keep the scroll offset of the
            // previously shown description.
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

        [SerializeField]
        [CheckAssigned]
        private UIExtendedLabel m_descriptionLabel;

        public class BasicInfoPopupData : InfoPopUpContentData
        {
            public override UIInfoPopup.EContentType Type
            {
                get { return UIInfoPopup.EContentType.BasicContent; }
            }

            /// <summary>
            /// Read for both its description key and its image, so it must not be null when
            /// rendered.
            /// </summary>
            public InventoryElement Element;

            public global::Database.ColorDef ItemColordef;
        }
    }
}
