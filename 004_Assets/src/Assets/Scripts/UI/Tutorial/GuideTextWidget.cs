/*
 * Displays a guide panel with a title, body text and an optional button whose click runs a
 * callback supplied by the caller. Set only overwrites the texts it is given and shows the button
 * only when its label ends up non-empty. Each call to Set replaces any earlier callback.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial
{
    public class GuideTextWidget : MonoBehaviour
    {
        public struct Data
        {
            public string Title;
            public string Text;
            public string ButtonText;

            private static Defaults m_default;

            public static Defaults Default
            {
                // Created on first access and reused afterwards.
                get { return m_default ?? (m_default = new Defaults()); }
            }

            public class Defaults
            {
                private static string m_buttonText;

                public static string ButtonText
                {
                    // Localised on first use and then cached in a static field, so a later
                    // language change does not update it.
                    get { return m_buttonText ?? (m_buttonText = LocalizationManager.Instance.Get(StringTableEntryIds.SquadSelectClick)); }
                }
            }

        }

        [SerializeField] private UISprite m_icon;
        [SerializeField] private UIExtendedLabel m_title;
        [SerializeField] private UIExtendedLabel m_text;
        [SerializeField] private GameObject m_button;
        [SerializeField] private UIExtendedLabel m_buttonLabel;
        private readonly List<EventDelegate> m_eventDelegates = new List<EventDelegate>();

        void Awake()
        {

        }

        // ReSharper disable once UnusedMember.Local
        private void OnButtonClick()
        {
            EventDelegate.Execute(m_eventDelegates);
        }

        public void Set(Data _data, EventDelegate.Callback _callback)
        {
            // A null field keeps the label's current text, while an empty string clears it.
            m_title.text = _data.Title ?? m_title.text;
            m_text.text = _data.Text ?? m_text.text;
            m_buttonLabel.text = _data.ButtonText ?? m_buttonLabel.text;

            if (string.IsNullOrEmpty(m_buttonLabel.text))
            {
                m_button.SetActive(false);
            }
            else
            {
                m_button.SetActive(true);
            }

            m_eventDelegates.Clear();
            // Registered as one-shot, so NGUI drops it after the first button click. The list is
            // cleared first so only the latest callback remains.
            EventDelegate.Add(m_eventDelegates, _callback, true);
        }
    }
}
