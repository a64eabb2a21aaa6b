/*
 * Shows an element's localized neutral description and draws its image with the given color
 * definition. Unlike the basic panel, it has no scroll view, so nothing is reset after the text
 * changes. The data class reports Blueprint as its type.
 */
#region

using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Database;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.InfoPopup.Content
{
    public class BlueprintInfoPopupContent : InfoPopUpContentView<BlueprintInfoPopupContent.BlueprintInfoPopUpData>
    {
        public override UIPortraitTexture GetPortraitTexture()
        {
            return m_imageTexture;
        }

        protected override void Render(BlueprintInfoPopupContent.BlueprintInfoPopUpData _data)
        {
            m_descriptionLabel.text = LocalizationManager.Instance.Get(_data.Element.descriptionlangKey.neutral);

            UIItemUtil.UpdateItem(_data.Element, true, m_imageTexture, _data.ItemColordef);
        }

        private void Awake()
        {
        }

        [CheckAssigned]
        [SerializeField]
        private UIPortraitTexture m_imageTexture;

        [SerializeField]
        [CheckAssigned]
        private UIExtendedLabel m_descriptionLabel;

        public class BlueprintInfoPopUpData : InfoPopUpContentData
        {
            public override UIInfoPopup.EContentType Type
            {
                get { return UIInfoPopup.EContentType.Blueprint; }
            }

            /// <summary>
            /// Used for both the description key and the image, so it must not be null.
            /// </summary>
            public InventoryElement Element;

            public ColorDef ItemColordef;
        }
    }
}
