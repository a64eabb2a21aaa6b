/*
 * Popup content for the app-rating prompt; Render copies the data's Description into the question
 * label.
 */
using System;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Popup.AppRatingPopup {
    public class AppRatingContent : PopUpContentView<AppRatingContent.AppRatingData> {

        [SerializeField] private UIExtendedLabel m_questionLabel;

        protected override void Render(AppRatingData _data) {
            m_questionLabel.text = _data.Description;
        }

        private void Awake() {

        }

        public class AppRatingData : PopUpContentData {

            public string Description;

            /// <summary>
            /// The Type reports AppRating, which tells UIPopup what kind of content this data is.
            /// </summary>
            public override UIPopup.EContentType Type {
                get { return UIPopup.EContentType.AppRating; }
            }
        }
    }
}
