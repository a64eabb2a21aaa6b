/*
 * Base for tutorial steps that make the player click one highlighted control while the rest of the
 * screen is blocked. Setup picks the click target, which is the panel if set and otherwise the
 * widget. It hands every widget under that target to the subclass so it can hook the click, turns
 * on each blocker, opens the highest blocker for those widgets and draws a highlight. A click goes
 * through OnClick, which by default moves the category to its next step. Deactivate unhooks the
 * click, lowers the highest blocker's depth, then hides, lowers and clears each listed blocker.
 */
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Codex;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialClickBase : TutorialPopupBase
    {
        #region Fields

        [SerializeField]
        protected UIWidget m_buttonWidget;

        [SerializeField]
        protected UIPanel m_buttonPanel;
        #endregion

        protected override void OnScreenInit()
        {
            base.OnScreenInit();
        }
		
		#region private methods
        /// <summary>
        /// Subclasses return false to keep the options button covered when the highest blocker is
        /// opened.
        /// </summary>
        protected virtual bool OptionsButtonClickable { get { return true; } }

        public override void Deactivate()
        {
            // A repeated call does nothing, so the blocker depths are not decremented a second
            // time.
            if (!IsActive)
                return;

            TidyUpClickWidget();

            ActivateMenuBarBlockers(false);

            base.Deactivate();
        }

		/// <summary>
		/// _widgets holds every UIWidget under the click target, inactive ones included.
		/// </summary>
		protected abstract void AddButtonToEventDelegate(UIWidget[] _widgets);

		protected abstract void RemoveButtonFromEventDelegate();

		protected void ActivateBlocker(FullscreenBlocker _blocker)
		{
			ActivateMenuBarBlockers(true);

			if( _blocker != null )
			{
				_blocker.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// A null blocker does nothing. PrepareClickWidget passes null for _clickWidget, so only
		/// the excluded widgets, and optionally the options button, are let through before the
		/// depth is raised.
		/// </summary>
		protected void BlockerUnblockAndIncrement(FullscreenBlocker _blocker, UIWidget _clickWidget, UIWidget[] _excludedWidgets)
		{
			if( _blocker != null )
			{
				UnblockWidget(_clickWidget, _blocker, _excludedWidgets);
                if (OptionsButtonClickable)
                {
                    UnblockOptionsButton(_blocker);
                }
				_blocker.IncrementDepth();
			}
		}
        #endregion

        #region protected methods

		protected void OnClick()
		{
			OnClickInternal();
		}

		/// <summary>
		/// The result of NextStep is not used. Subclasses override this to finish the category
		/// instead.
		/// </summary>
		protected virtual void OnClickInternal()
		{
			bool success = UiMain.Instance.TutorialManager.NextStep( Category );
		}

        protected override void OnSetupInternal()
        {
            base.OnSetupInternal();

			PrepareClickWidget();
        }

        protected void PrepareClickWidget()
		{
			// When m_buttonPanel is null, m_buttonWidget must already be set, or this line throws.
			GameObject clickWidget = m_buttonPanel != null ? m_buttonPanel.gameObject : m_buttonWidget.gameObject;

			// The true argument includes inactive children, and the target's own UIWidget is in
			// the result too.
			UIWidget[] excludedWidgets = clickWidget.GetComponentsInChildren<UIWidget>(true);

			AddButtonToEventDelegate(excludedWidgets);

			for( int index = 0; index < m_blockers.Count; index++ )
			{
				ActivateBlocker(m_blockers[index]);
			}

			if( m_highestBlocker != null )
			{
				// This depth increment is matched by the DecrementDepth in TidyUpClickWidget.
				BlockerUnblockAndIncrement(m_highestBlocker, null, excludedWidgets);
			}

			CreateButtonHighlight(clickWidget, Vector3.zero);
		}

		protected void TidyUpClickWidget()
		{
			RemoveButtonFromEventDelegate();
			if( m_highestBlocker != null )
			{
				m_highestBlocker.DecrementDepth();
			}

			for( int index = 0; index < m_blockers.Count; index++ )
			{
				var blocker = m_blockers[index];
				// Unity's object check skips blockers whose GameObject has been destroyed.
				if(blocker.gameObject)
				{
					blocker.gameObject.SetActive(false);
					blocker.DecrementDepth();
					blocker.Clear();
				}
			}
		}
		#endregion
	}
}
