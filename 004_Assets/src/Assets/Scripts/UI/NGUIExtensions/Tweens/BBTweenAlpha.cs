using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Tweens the alpha of the target's widget or panel.
	/// </summary>
	public class BBTweenAlpha : BBTargetedTween
	{
		public float from = 1f;
		public float to = 1f;

		private UIRect m_rect;

		public float value
		{
			// With no UIRect on the target, reads give 1 and writes do nothing, so the tween runs
			// without visible effect.
			get { return Rect != null ? Rect.alpha : 1f; }
			set { if (Rect != null) Rect.alpha = value; }
		}

		private UIRect Rect
		{
			// The result of the first lookup is kept. Only ClearCache, or the component being
			// destroyed, makes it look on the target again.
			get { if (m_rect == null) m_rect = Target.GetComponent<UIRect>(); return m_rect; }
		}

		protected override void OnUpdate(float _factor, bool _isFinished)
		{
			if (!IsDeactivated) value = Mathf.Lerp(from, to, _factor);
		}

		public override void SwapToAndFromValues()
		{
			float tmp = from; from = to; to = tmp;
		}

		protected override void ClearCache()
		{
			m_rect = null;
		}

		public override void SetStartToCurrentValue() { from = value; }
		public override void SetEndToCurrentValue() { to = value; }
	}
}
