/*
 * Opens m_URL with Application.OpenURL when the object receives NGUI's OnClick message, unless the
 * component is disabled.
 */
using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions
{
    [AddComponentMenu("NGUI/Interaction/URL Opener")]
    public class UIURLOpener : MonoBehaviour
    {
        [SerializeField]
        private string m_URL;

        public string URL
        {
            get
            {
                return m_URL;
            }

            set
            {
                m_URL = value;
            }
        }

        void OnClick()
        {
            // Unity still delivers messages to disabled components, so this check is what ignores
            // clicks while disabled.
            if (!enabled)
            {
                return;
            }

            Application.OpenURL(m_URL);
        }
    }
}
