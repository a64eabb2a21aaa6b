/*
 * Tutorial step that highlights one button of an info popup. Activate resolves m_buttonProxy from
 * m_buttonToHighlight only while it is null, and makes that proxy the click target. It then lets
 * the subclass register its action callback and adds the popup's blocker to m_blockers, all before
 * base activation. The event-delegate hooks and OnClickInternal are empty, so the subclass's
 * action callbacks decide what a press does. Deactivate removes those callbacks before the base
 * tidy-up.
 */
using Assets.Scripts.UI.InfoPopup;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialInfoPopUpBase : TutorialButtonProxyClickBase
    {
        #region Fields

        [UnityEngine.SerializeField]
        private UIInfoPopup m_infoPopup;

        [UnityEngine.SerializeField]
        private EButtonToHighlight m_buttonToHighlight;

        public enum EButtonToHighlight
        {
            Single,
            Primary,
            Secondary
        }

        #endregion

        /// <summary>
        /// Registers the subclass's reaction to the highlighted button. It runs on every Activate.
        /// </summary>
        protected abstract void AddActionCallback();

        protected abstract void RemoveActionCallback();

        protected void Awake()
        {
        }

        public override void Activate()
        {
            if( m_buttonProxy == null )
            {
                // A value matching no case leaves m_buttonProxy null.
                switch (m_buttonToHighlight) 
                {
                    case EButtonToHighlight.Single:
                        m_buttonProxy = m_infoPopup.SingleButton;
                        break;
                    case EButtonToHighlight.Primary:
                        m_buttonProxy = m_infoPopup.PrimaryButton;
                        break;
                    case EButtonToHighlight.Secondary:
                        m_buttonProxy = m_infoPopup.SecondaryButton;
                        break;
                }
            }

            // This must be set before base.Activate so the click target is the chosen popup
            // button.
            m_buttonWidget = m_buttonProxy;

            AddActionCallback();

            if( m_infoPopup.Blocker != null )
            {
                var blocker = m_infoPopup.Blocker;
                // The blocker is added before base.Activate so the base turns it on, and later
                // hides, lowers and clears it along with the rest.
                m_blockers.Add(blocker);
            }
            base.Activate();
        }

        public override void Deactivate()
        {
            if( !IsActive )
                return;

            // The callback is removed only when the step is active, and before the base
            // deactivation.
            RemoveActionCallback();

            base.Deactivate();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            m_buttonWidget = null;
        }

        #region protected methods

        protected override void OnClickInternal()
        {
            // intentionally not calling base method
        }

        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {
            // we will add to RemoveActionCallback and AddActionCallback
        }

        protected override void RemoveButtonFromEventDelegate()
        {
            // we will remove to RemoveActionCallback and AddActionCallback
        }
        #endregion
    }
}
