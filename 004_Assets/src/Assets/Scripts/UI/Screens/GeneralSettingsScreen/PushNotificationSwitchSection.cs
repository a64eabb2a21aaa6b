/*
 * Shows one push-notification group as a labelled slider switch, and raises a static event
 * whenever any such slider changes. Setting PushNotificationGroup looks up the group's heading in
 * the UI data mapper and writes its localized text into the label. A group with no entry in the
 * table leaves the label as it was. The slider's onChange is hooked only while the component is
 * enabled, so changes made while it is disabled raise nothing. SetSliderValue writes the value and
 * then refreshes the slider's highlighter; GetSliderValue reads the value back.
 */
using UnityEngine;
using Assets.Scripts.Engine;

namespace Assets.Scripts.UI.Screens.GeneralSettingsScreen
{
    public class PushNotificationSwitchSection : MonoBehaviour
    {

        [SerializeField]
        private UIExtendedLabel     m_switchLabel       = null;

        [SerializeField]
        public GameObject           m_separator         = null;

        [SerializeField]
        private UISlider            m_switchSlider      = null;

        private AcierProtocol.EPushNotificationGroup m_type;

        public AcierProtocol.EPushNotificationGroup PushNotificationGroup
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
                UpdateData();
            }
        }
        public delegate void SingleSwitchDelegate();
        /// <summary>
        /// The event is static, so one subscriber hears the switches of every section. It carries
        /// no sender and no value, so a listener has to read the sliders itself.
        /// </summary>
        public static event SingleSwitchDelegate OnSingleSwitchDelegate;
        private void OnEnable()
        {
            EventDelegate.Add(m_switchSlider.onChange, OnSwitchUpdate);
        }
        private void OnDisable()
        {
            EventDelegate.Remove(m_switchSlider.onChange, OnSwitchUpdate);
        }

        private void OnSwitchUpdate()
        {
            if (OnSingleSwitchDelegate != null)
            {
                OnSingleSwitchDelegate();
            }
        }

        private void UpdateData()
        {
            Utils.PushNotificationSwitchDescription pushData;
            // The group enum is cast to int because the description table is keyed by int.
            if (Utils.UIDataMapper.Instance.PushNotificationSwitchDescription.TryGetValue((int)PushNotificationGroup, out pushData))
            {
                m_switchLabel.text = Localization.LocalizationManager.Instance.Get(pushData.HeadingId);
            }
        }

        public void SetSliderValue(float _value)
        {
            m_switchSlider.value = _value;
            // GetComponent runs on every call. The slider object must carry a
            // GenericToggleHighlighter, because the result is used without a null check.
            GenericToggleHighlighter highlighter = m_switchSlider.GetComponent<GenericToggleHighlighter>();
            highlighter.OnValueChange();

        }
        public float GetSliderValue()
        {
            return m_switchSlider.value;
        }



    }
}
