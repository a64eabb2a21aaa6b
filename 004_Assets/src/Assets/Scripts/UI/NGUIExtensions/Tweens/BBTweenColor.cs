using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Tweens the colour of the target's widget.
	/// </summary>
	public class BBTweenColor : BBTargetedTween
	{
		public Color from = Color.white;
		public Color to = Color.white;

		private UIWidget m_widget;

		public Color value
		{
			// With no UIWidget, reads return black, not the white default of from and to.
			// SetStartToCurrentValue would then store black.
			get { return Widget != null ? Widget.color : Color.black; }
			set { if (Widget != null) Widget.color = value; }
		}

		private UIWidget Widget
		{
			get { if (m_widget == null) m_widget = Target.GetComponent<UIWidget>(); return m_widget; }
		}

		protected override void OnUpdate(float _factor, bool _isFinished)
		{
			if (!IsDeactivated) value = Color.Lerp(from, to, _factor);
		}

		public override void SwapToAndFromValues()
		{
			Color tmp = from; from = to; to = tmp;
		}

		protected override void ClearCache()
		{
			m_widget = null;
		}

		public override void SetStartToCurrentValue() { from = value; }
		public override void SetEndToCurrentValue() { to = value; }
	}
}
