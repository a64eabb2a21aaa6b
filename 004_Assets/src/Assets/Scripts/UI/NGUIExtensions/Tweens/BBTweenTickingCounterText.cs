using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Counts the target label's number from "from" to "to", followed by StringSufix.
	/// </summary>
	public class BBTweenTickingCounterText : BBTargetedTween
	{
		public float from;
		public float to;

		private string m_stringSufix = string.Empty;
		private UILabel m_label;
		private float m_value;

		public string StringSufix
		{
			get { return m_stringSufix; }
			set { m_stringSufix = value ?? string.Empty; }
		}

		public float value
		{
			get { return m_value; }
			set
			{
				m_value = value;
				if (Label != null) Label.text = Mathf.RoundToInt(value).ToString() + m_stringSufix;
			}
		}

		private UILabel Label
		{
			get { if (m_label == null) m_label = Target.GetComponent<UILabel>(); return m_label; }
		}

		protected override void OnUpdate(float _factor, bool _isFinished)
		{
			if (!IsDeactivated) value = Mathf.Lerp(from, to, _factor);
		}

		/// <summary>
		/// Jumps a running count to its end value and stops it.
		/// </summary>
		public void FinishTween()
		{
			tweenFactor = direction == AnimationOrTween.Direction.Forward ? 1f : 0f;
			Sample(tweenFactor, true);
			enabled = false;
		}

		/// <summary>
		/// Runs the onFinished callbacks (the one-shot ones are dropped).
		/// </summary>
		public void ExecuteOnFinishCallbacks()
		{
			UITweener before = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = before;
		}

		public override void SwapToAndFromValues()
		{
			float tmp = from; from = to; to = tmp;
		}

		protected override void ClearCache()
		{
			m_label = null;
		}
	}
}
