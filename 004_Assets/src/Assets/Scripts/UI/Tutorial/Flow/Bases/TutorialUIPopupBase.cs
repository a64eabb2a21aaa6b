/*
 * Highlights one button of the shared UI popup screen. Setup fetches the popup from the screen
 * manager when none is assigned. It stores the button at GetButtonIndexToHighlight in m_button and
 * adds the popup's blocker to m_blockers, all before base setup runs.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialUIPopupBase : TutorialButtonClickBase
    {
        #region Fields

        [UnityEngine.SerializeField]
        protected UIPopup m_popup;

        #endregion

        #region protected methods

        protected override void OnSetupInternal()
        {
            if (m_popup == null)
            {
                // If the screen is not a UIPopup, the cast yields null and the next line throws.
                m_popup = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.UIPopUp) as UIPopup;
            }

            // This is set before base.OnSetupInternal so the base setup uses this button.
            m_button = m_popup.GetButton(GetButtonIndexToHighlight());

            if( m_popup.Blocker != null )
            {
				m_blockers.Add(m_popup.Blocker);
            }

            base.OnSetupInternal();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            m_button = null;
        }

        protected abstract int GetButtonIndexToHighlight();
        #endregion
    }
}
