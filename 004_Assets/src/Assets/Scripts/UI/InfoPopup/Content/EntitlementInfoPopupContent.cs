/*
 * Shows an entitlement from a ready-made description string and a texture looked up by GUID, with
 * no localization step. Its image is a plain UITexture, so there is no portrait texture to return.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.InfoPopup.Content
{
    public class EntitlementInfoPopupContent : InfoPopUpContentView<EntitlementInfoPopupContent.EntitlementInfoPopUpData>
    {
        //from unity
        [SerializeField]
        private UIScrollView m_scrollView;

        [SerializeField]
        private UIExtendedLabel m_descriptionLabel;


        [SerializeField]
        private UITexture m_imageTexture;

        public override UIPortraitTexture GetPortraitTexture()
        {
            return null;
        }

        void Awake()
        {
        }

        protected override void Render(EntitlementInfoPopupContent.EntitlementInfoPopUpData _data)
        {
            // The description is written verbatim; it is not passed through LocalizationManager.
            m_descriptionLabel.text = _data.Description;

            UIItemUtil.UpdateUITexture(_data.TextureGuid, m_imageTexture);

            m_scrollView.ResetPosition();
        }


        public class EntitlementInfoPopUpData : InfoPopUpContentData
        {
            public override UIInfoPopup.EContentType Type
            {
                get { return UIInfoPopup.EContentType.Entitlement; }
            }

            /// <summary>
            /// Already display-ready text, because Render does not localize it.
            /// </summary>
            public string Description;

            public string TextureGuid;

        }
    }
}
