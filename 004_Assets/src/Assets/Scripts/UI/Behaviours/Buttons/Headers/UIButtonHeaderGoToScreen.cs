using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons.Headers
{
	/// <summary>
	/// A header button that only leads to its screen (the wallet's way to the shop): no tab
	/// highlight, never locked; its button takes taps while it is enabled.
	/// </summary>
	public class UIButtonHeaderGoToScreen : UIButtonHeader
	{
		[SerializeField]
		private UIButton m_button;

		private bool m_isEnabled = true;

		public override bool IsEnabled
		{
			get { return m_isEnabled; }
			set
			{
				m_isEnabled = value;
				if (m_button != null) m_button.isEnabled = value;
			}
		}

		public override bool IsAnimating { get; protected set; }

		public override bool IsUnlocked
		{
			get { return true; }
			set { }
		}
	}
}
