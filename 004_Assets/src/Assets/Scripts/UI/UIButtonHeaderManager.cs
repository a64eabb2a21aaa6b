/*
 * Keeps one header button selected to match the current screen, and runs a flow callback when
 * bottom bar buttons finish an unlock change. A button can be pressed by an NGUI event trigger,
 * remotely by its GameObject, or by Update following UIScreenManager's current screen, with the
 * event button checked before the bottom bar. Every path goes through PressButton, which acts only
 * when the header type changes, so the per-frame press in Update does not reselect the same button
 * again. ActivateBottomBarButtons stores the callback, subscribes to each button's unlock event
 * and switches its evaluator on; OnDestroy unsubscribes.
 */
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI
{
	public class UIButtonHeaderManager : MonoBehaviour
	{
		[SerializeField]
		private UIButtonHeader[] m_bottomBarButtons;

		[SerializeField]
		private UIButtonHeader m_eventButton;

		private UIButtonHeader m_lastButton;

		private UIFlowQueueItem m_onActivateButtonCompleted;

		public UIButtonHeader[] AllBottomBarButtons
		{
			get
			{
				return m_bottomBarButtons;
			}
		}

		public UIButtonHeader LastButton
		{
			get
			{
				return m_lastButton;
			}
		}

		public void ActivateRemote(GameObject _button)
		{
			UIButtonHeader header = _button.GetComponent<UIButtonHeader>();
			if (header != null)
			{
				PressButton(header);
			}
		}

		public void OnPress()
		{
			GameObject pressedObject = UIEventTrigger.current.gameObject;
			if (pressedObject != null)
			{
				UIButtonHeader header = pressedObject.GetComponent<UIButtonHeader>();
				if (header != null)
				{
					PressButton(header);
				}
			}
		}

		public UIButtonHeader GetButtonByHeaderType(UIButtonHeader.EHeaderType _eHeader)
		{
			if (m_eventButton != null && m_eventButton.HeaderType == _eHeader)
			{
				return m_eventButton;
			}
			return m_bottomBarButtons.Find((UIButtonHeader _header) => _header.HeaderType == _eHeader);
		}

		public void ActivateBottomBarButtons(UIFlowQueueItem _onActivateButtonCompleted)
		{
			// A later call replaces the stored item, so buttons already subscribed then invoke the
			// new one.
			m_onActivateButtonCompleted = _onActivateButtonCompleted;
			for (int i = 0; i < m_bottomBarButtons.Length; i++)
			{
				UIButtonHeader button = m_bottomBarButtons[i];
				UIButtonHeaderEvaluator evaluator = button.GetComponent<UIButtonHeaderEvaluator>();
				// The subscription is added as one-shot. Each button that completes invokes the
				// stored item, so with several buttons it can run several times.
				EventDelegate.Add(button.OnUnlockChangeCompleted, OnUnlockChangeCompleted, true);
				evaluator.IsActive = true;
			}
		}

		private void OnUnlockChangeCompleted()
		{
			if (m_onActivateButtonCompleted != null)
			{
				m_onActivateButtonCompleted.Invoke();
			}
		}

		private void OnDestroy()
		{
			m_lastButton = null;
			for (int i = 0; i < m_bottomBarButtons.Length; i++)
			{
				if (m_bottomBarButtons[i] != null)
				{
					// Entries may be destroyed or unset, so each is checked before its handler is
					// removed.
					EventDelegate.Remove(m_bottomBarButtons[i].OnUnlockChangeCompleted, OnUnlockChangeCompleted);
				}
			}
		}

		private void Update()
		{
			EScreenID currentScreenId = UIScreenManager.Instance.CurrentScreenId;
			UIButtonHeader.EHeaderType buttonHeaderTypeByScreen = UIButtonHeaderUtil.GetButtonHeaderTypeByScreen(currentScreenId);
			// Invalid means the screen maps to no header; the current selection is then left
			// unchanged.
			if (buttonHeaderTypeByScreen != UIButtonHeader.EHeaderType.Invalid)
			{
				if (m_eventButton != null && m_eventButton.HeaderType == buttonHeaderTypeByScreen)
				{
					PressButton(m_eventButton);
					return;
				}
				// The loop does not stop at a match, but after the first press PressButton ignores
				// further buttons of the same type.
				for (int i = 0; i < m_bottomBarButtons.Length; i++)
				{
					UIButtonHeader button = m_bottomBarButtons[i];
					if (button.HeaderType == buttonHeaderTypeByScreen)
					{
						PressButton(button);
					}
				}
			}
		}

		private void PressButton(UIButtonHeader _nextButton)
		{
			// Pressing a button whose type is already selected does nothing; a destroyed last
			// button compares equal to null under Unity's rules and counts as none.
			if (!(m_lastButton != null) || m_lastButton.HeaderType != _nextButton.HeaderType)
			{
				if (m_lastButton != null)
				{
					m_lastButton.DeselectButton();
				}
				m_lastButton = _nextButton;
				if (m_lastButton != null)
				{
					m_lastButton.SelectButton();
				}
			}
		}
	}
}
