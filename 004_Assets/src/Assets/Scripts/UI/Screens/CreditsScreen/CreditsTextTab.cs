using UnityEngine;

namespace Assets.Scripts.UI.Screens.CreditsScreen
{
    /// <summary>
    /// Represents a single text entry.
    /// </summary>
    class CreditsTextTab : CreditsTab
    {
        /// <summary>
        /// Reference to the text.
        /// </summary>
        [SerializeField] private UIExtendedLabel m_text;

        /// <summary>
        /// The default font size which is used if no credits-specific one is available.
        /// </summary>
        private int m_baseFontSize = 20;


        /// <summary>
        /// Read default values for unignorable settings.
        /// </summary>
        public override void Init()
        {
            // Stores the label's initial size as the base, so repeated SetFontScale calls do not
            // compound.
            m_baseFontSize = m_text.fontSize;
        }

        private void Awake()
        {
        }

        /// <summary>
        /// Update the text for the next entry.
        /// </summary>
        /// <param name="_item">The next credits item to present.</param>
        public override void UpdateItem(ICreditsItem _item)
        {
            base.UpdateItem(_item);
            // Items passed here must be CreditsTextItem. Any other type leaves textItem null.
            CreditsTextItem textItem = _item as CreditsTextItem;
            m_text.text = textItem.Text;
        }

        /// <summary>
        /// Sets the font size based on the entire crawls global setting.
        /// </summary>
        public void SetFontScale(float _scale)
        {
            // Scales from the stored base, for example 20 * 1.5 = 30.
            m_text.fontSize = Mathf.RoundToInt(m_baseFontSize * _scale);
        }
    }
}
