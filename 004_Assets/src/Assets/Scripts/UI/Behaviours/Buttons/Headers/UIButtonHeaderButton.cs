using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons.Headers
{
	/// <summary>
	/// A tab of the bottom bar: its button takes taps while it is enabled and unlocked, the
	/// selected tab shows its highlight, and a locked tab shows its lock.
	/// </summary>
	public class UIButtonHeaderButton : UIButtonHeader
	{
		[SerializeField]
		private UIButton m_button;
		[SerializeField]
		private GameObject m_selectedHighlight;
		[SerializeField]
		private GameObject m_lockedIcon;

		private bool m_isEnabled = true;

		public override bool IsEnabled
		{
			get { return m_isEnabled; }
			set
			{
				m_isEnabled = value;
				UpdateButton();
			}
		}

		public override bool IsAnimating { get; protected set; }

		public override bool IsUnlocked
		{
			get { return m_isUnlocked; }
			set { ChangeLockedState(value, true); }
		}

		public override void InitButton()
		{
			if (m_button == null)
			{
				m_button = GetComponent<UIButton>();
			}
			DeselectButton();
			UpdateButton();
		}

		public override void SelectButton()
		{
			m_isSelected = true;
			if (m_selectedHighlight != null) m_selectedHighlight.SetActive(true);
		}

		public override void DeselectButton()
		{
			m_isSelected = false;
			if (m_selectedHighlight != null) m_selectedHighlight.SetActive(false);
		}

		/// <summary>
		/// The change is shown at once (the unlock animation is the evaluator's); the listeners are
		/// told when the state changed or when forced.
		/// </summary>
		public override void ChangeLockedState(bool _isUnlocked, bool _changeInstantly, bool _forceUpdate = false)
		{
			m_isUnlocked = _isUnlocked;
			UpdateButton();
			// The change is instant: it completes at once, changed or not (the flow handler and the tab-unlock step wait for each evaluated button).
			EventDelegate.Execute(m_unlockChangeCompleted);
		}

		private void UpdateButton()
		{
			if (m_button != null) m_button.isEnabled = m_isEnabled && m_isUnlocked;
			if (m_lockedIcon != null) m_lockedIcon.SetActive(!m_isUnlocked);
		}
	}
}
