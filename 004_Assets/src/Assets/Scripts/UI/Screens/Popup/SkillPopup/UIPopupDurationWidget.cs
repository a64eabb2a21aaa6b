namespace Assets.Scripts.UI.Screens.Popup.SkillPopup
{
    using Localization;
    using UI.Types;
    using UnityEngine;

    public class UIPopupDurationWidget : MonoBehaviour
    {
        private static readonly StringId s_TimeId = Loca.GetId("BA_M_SKILL_TIME_HOT");
#pragma warning disable 649
        [SerializeField]
        private UIExtendedLabel m_label;
        [SerializeField]
        private GameObject m_parent;
        [SerializeField]
        private UIProgressBar m_progressBar;
#pragma warning restore 649

        private void Awake()
        {

        }

        /// <summary>
        /// Gets or sets a value indicating whether widget should be visible.
        /// </summary>
        public bool Visible
        {
            get { return m_parent.activeSelf; }
            set
            {
                m_parent.SetActive(value);
            }
        }

        /// <summary>
        /// Set data to the widget.
        /// </summary>
        /// <param name="_duration">Duration object.</param>
        /// <param name="_progress">Current progress.</param>
        public void Init(UIDuration _duration, float _progress)
        {
            if (_duration != null)
            {
                // The placeholder in the localized string must be named "Training_Time_Left".
                m_label.text = LocalizationManager.Instance.Get(s_TimeId, new StringMapper { { "Training_Time_Left", _duration } });
            }

            m_progressBar.value = _progress;
        }
    }
}
