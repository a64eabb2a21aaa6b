/*
 * Base for tutorial steps that show a slanted text popup. OnSetupInternal fills the popup from the
 * subclass's integer ids. The header is always localized. The description is localized unless its
 * id is StringId.Invalid, in which case the raw GetDescription text is used. The button text is
 * set only for a positive id. The popup then slides in and the back button is disabled. Deactivate
 * hides the popup instantly before base deactivation.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialPopupBase : TutorialFlowBase, IPopupTexts
    {
        #region Fields

        [UnityEngine.SerializeField]
        protected UISlantedPopup m_textPopup;

        #endregion

        /// <summary>
        /// Integer id cast straight to StringId for the header.
        /// </summary>
        public abstract int GetHeaderText();

        public abstract int GetDescriptionText();

        /// <summary>
        /// Raw description text, used only when GetDescriptionText yields StringId.Invalid. It
        /// returns null unless overridden.
        /// </summary>
        public virtual string GetDescription()
        {
            return null;
        }

        protected override void OnSetupInternal()
        {
            base.OnSetupInternal();

            if( m_textPopup != null )
            {
                m_textPopup.gameObject.SetActive(true);
                m_textPopup.SetHeaderTextLocalized((StringId) GetHeaderText());

                StringId descStringId = (StringId) GetDescriptionText();

                // Example: if GetDescriptionText returns the integer value of StringId.Invalid,
                // the text comes from GetDescription() instead of localization.
                if( descStringId == StringId.Invalid )
                {
                    string text = GetDescription();

                    m_textPopup.SetDescriptionText(text);
                }
                else
                {
                    m_textPopup.SetDescriptionTextLocalized(descStringId);
                }

                int buttonText = GetButtonText();
                // The default of -1, and also 0, leave the popup's existing button text unchanged.
                if( buttonText > 0 )
                {
                    m_textPopup.SetButtonText( LocalizationManager.Instance.Get((StringId) buttonText) );
                }

                m_textPopup.MoveIn();
            }

            // This runs even when no text popup is assigned.
            ActivateBackButton(false);
        }

        public override void Deactivate()
        {
            if( m_textPopup != null )
            {
                m_textPopup.MoveOutInstant();
            }
            
            base.Deactivate();
        }

        protected virtual int GetButtonText()
        {
            return -1;
        }
    }
}
