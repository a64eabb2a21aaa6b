using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Tweens the height of the target's widget.
	/// </summary>
	public class BBTweenHeight : BBTargetedTween
	{
		public int from = 100;
		public int to = 100;

		private UIWidget m_widget;

		public int value
		{
			get { return Widget != null ? Widget.height : 0; }
			set { if (Widget != null) Widget.height = value; }
		}

		private UIWidget Widget
		{
			get { if (m_widget == null) m_widget = Target.GetComponent<UIWidget>(); return m_widget; }
		}

		protected override void OnUpdate(float _factor, bool _isFinished)
		{
			// The blend is done in floats and then rounded, because height is an int; from 100 to
			// 151 at factor 0.5 gives 125.5, which becomes 126. The factor is not clamped here.
			if (!IsDeactivated) value = Mathf.RoundToInt(from * (1f - _factor) + to * _factor);
		}

		public override void SwapToAndFromValues()
		{
			int tmp = from; from = to; to = tmp;
		}

		protected override void ClearCache()
		{
			m_widget = null;
		}

		public override void SetStartToCurrentValue() { from = value; }
		public override void SetEndToCurrentValue() { to = value; }
	}
}
