using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Tweens the value (0..1) of the target's progress bar.
	/// </summary>
	public class BBTweenProgressBar : BBTargetedTween
	{
		public float from;
		public float to = 1f;

		private UIProgressBar m_bar;

		public float value
		{
			get { return Bar != null ? Bar.value : 0f; }
			set { if (Bar != null) Bar.value = value; }
		}

		private UIProgressBar Bar
		{
			get { if (m_bar == null) m_bar = Target.GetComponent<UIProgressBar>(); return m_bar; }
		}

		protected override void OnUpdate(float _factor, bool _isFinished)
		{
			// Mathf.Lerp clamps the factor to 0..1, so an overshooting curve cannot push the bar
			// past from or to.
			if (!IsDeactivated) value = Mathf.Lerp(from, to, _factor);
		}

		public override void SwapToAndFromValues()
		{
			float tmp = from; from = to; to = tmp;
		}

		protected override void ClearCache()
		{
			m_bar = null;
		}

		public override void SetStartToCurrentValue() { from = value; }
		public override void SetEndToCurrentValue() { to = value; }
	}
}
