/*
 * Relays changes of a settings slider to a static event and lets callers set the slider while
 * refreshing its toggle highlight.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Screens.GeneralSettingsScreen {
    public class GlobalPushNotificationSection : MonoBehaviour {

        [SerializeField] private UIExtendedLabel m_switchLabel;
        [SerializeField] private GameObject m_separator;
        [SerializeField] public UISlider m_switchSlider;

        public delegate void GlobalSwitchDelegate();

        public static event GlobalSwitchDelegate OnGlobalSwitchDelegate;

        /// <summary>
        /// Subscribing only while enabled keeps disabled sections silent; the event is static and
        /// parameterless, so a listener hears from every instance without learning which one
        /// changed.
        /// </summary>
        void OnEnable() {
            EventDelegate.Add(m_switchSlider.onChange, OnSwitchUpdate);
        }

        void OnDisable() {
            EventDelegate.Remove(m_switchSlider.onChange, OnSwitchUpdate);
        }

        private void OnSwitchUpdate() {
            if(OnGlobalSwitchDelegate != null) {
                OnGlobalSwitchDelegate();
            }
        }

        public void SetSliderValue(float _value) {
            m_switchSlider.value = _value;
            // Expects a GenericToggleHighlighter on the slider's object, refreshed after the value
            // is set.
            GenericToggleHighlighter toggle = m_switchSlider.GetComponent<GenericToggleHighlighter>();
            toggle.OnValueChange();
        }

        public float GetSliderValue() {
            return m_switchSlider.value;
        }
    }
}
