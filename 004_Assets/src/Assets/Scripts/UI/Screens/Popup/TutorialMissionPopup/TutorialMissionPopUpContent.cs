/*
 * Shows a tutorial description and an image looked up by mission name. Render stores the data,
 * sets the text and starts a coroutine. The coroutine clears the image, waits one frame, loads the
 * mapped texture from Resources when a path exists, and then repositions the vBox with a one-shot
 * callback that raises onLayoutFinished. UpdateLayout repeats that reposition only when a texture
 * is already present. Until then, the coroutine supplies the notification.
 */
namespace Assets.Scripts.UI.Screens.Popup.TutorialMissionPopup
{
    using System.Collections;
    using State;
    using UI.NGUIExtensions;
    using UI.Utils;
    using UnityEngine;

    public class TutorialMissionPopUpContent : PopUpContentView<TutorialMissionPopUpContent.TutorialMissionPopUpData>
    {
#pragma warning disable 649
        [SerializeField]
        private UITexture m_TutorialContextImage;
        [SerializeField]
        private UILabel m_TutorialDescriptionText;
        [SerializeField]
        private UIAlignmentBox m_vBox;
#pragma warning restore 649

        /// <summary>
        /// Kept because the coroutine reads MissionName after Render has returned.
        /// </summary>
        private TutorialMissionPopUpData m_data;

        private void Awake()
        {
        }

        protected override void Render(TutorialMissionPopUpData _data)
        {
            m_data = _data;
            m_TutorialDescriptionText.text = m_data.Description;
            StartCoroutine(UpdateTexture());
        }

        private IEnumerator UpdateTexture()
        {
            // The old image is cleared so an earlier mission's picture does not stay visible while
            // the new one is resolved.
            m_TutorialContextImage.mainTexture = null;
            // Yielding null resumes the coroutine on the next frame.
            yield return null;

            string imagePath = string.Empty;
            // A missing key or an empty path leaves the image empty. The reposition below still
            // runs, so the layout chain finishes either way.
            if (UIDataMapper.Instance.TutorialMissionDescription.TryGetValue(m_data.MissionName, out imagePath) && !string.IsNullOrEmpty(imagePath))
            {
                Texture2D textureAtlas = (Texture2D)Resources.Load(imagePath, typeof(Texture2D));
                m_TutorialContextImage.mainTexture = textureAtlas;
            }

            EventDelegate.Add(m_vBox.OnReposition, OnAlignmentUpdate, true);
            m_vBox.RepositionNow = true;
        }

        public override void UpdateLayout()
        {
            // With no texture yet, this does nothing and relies on the coroutine's reposition to
            // raise onLayoutFinished.
            if (m_TutorialContextImage.mainTexture != null)
            {
                EventDelegate.Add(m_vBox.OnReposition, OnAlignmentUpdate, true);
                m_vBox.RepositionNow = true;
            }
        }

        public void OnAlignmentUpdate()
        {
            EventDelegate.Execute(onLayoutFinished);
        }

        public class TutorialMissionPopUpData : PopUpContentData
        {
            public string MissionName;
            public string Description;

            public override UIPopup.EContentType Type
            {
                get
                {
                    return UIPopup.EContentType.TutorialMission;
                }
            }
        }
    }
}
