using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Tweens the local scale of the target.
	/// </summary>
	public class BBTweenScale : BBTargetedTween
	{
		public Vector3 from = Vector3.one;
		public Vector3 to = Vector3.one;

		public Vector3 value
		{
			get { return Target.transform.localScale; }
			set { Target.transform.localScale = value; }
		}

		protected override void OnUpdate(float _factor, bool _isFinished)
		{
			// The blend is unclamped, so a factor above 1 or below 0 scales past to or from,
			// unlike the Mathf.Lerp tweens.
			if (!IsDeactivated) value = from * (1f - _factor) + to * _factor;
		}

		public override void SwapToAndFromValues()
		{
			Vector3 tmp = from; from = to; to = tmp;
		}

		protected override void ClearCache()
		{
		}

		public override void SetStartToCurrentValue() { from = value; }
		public override void SetEndToCurrentValue() { to = value; }
	}
}
