/*
 * Shows the revive-with-video question. Render copies Description into the single question label.
 * UpdateLayout is not overridden, so the base version raises onLayoutFinished as soon as UIPopup
 * asks for layout.
 */
namespace Assets.Scripts.UI.Screens.Popup.RevivePlayer
{
    using UnityEngine;
    using Assets.Scripts.UI.NGUIExtensions;

    public class RevivePlayerWithVideoContent : PopUpContentView<RevivePlayerWithVideoContent.RevivePlayerWithVideoData>
    {
#pragma warning disable 649
        [SerializeField]
        private UIExtendedLabel m_questionLabel;
#pragma warning restore 649

        private void Awake()
        {
        }

        protected override void Render(RevivePlayerWithVideoData _data)
        {
            m_questionLabel.text = _data.Description;
        }

        /// <summary>
        /// HasResourceContentDisplay is not overridden here, so the button bar follows the base
        /// class's value.
        /// </summary>
        public class RevivePlayerWithVideoData : PopUpContentData
        {
            public string Description;

            public override UIPopup.EContentType Type
            {
                get
                {
                    return UIPopup.EContentType.RevivePlayerWithVideo;
                }
            }
        }
    }
}
