/*
 * Base for components that show localized content for a serialized integer key. It localizes once
 * in Start, again on each onLanguageChange until destroyed, and whenever Key is assigned, passing
 * only valid keys to the subclass's DoLocalize.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Localization
{
    public abstract class UILocalization : MonoBehaviour
    {
        /// <summary>
        /// The default -1 is invalid, so nothing is localized until a positive key is set.
        /// </summary>
        [SerializeField]
        private int m_key = -1;

        public int Key
        {
            get { return m_key; }
            set
            {
                m_key = value;
                Localize(m_key);
            }
        }

        private void Start()
        {
            EventDelegate.Add(LocalizationManager.onLanguageChange, OnLanguageChange);
            Localize(m_key);
        }

        private void OnDestroy()
        {
            // Removing the handler stops the static list from calling a destroyed component.
            EventDelegate.Remove(LocalizationManager.onLanguageChange, OnLanguageChange);
        }

        private void OnLanguageChange()
        {
            Localize(m_key);
        }

        private void Localize(StringId _key)
        {
            if (!_key.Valid)
            {
                return;
            }

            DoLocalize(m_key);
        }

        protected abstract void DoLocalize(StringId _key);
    }
}
