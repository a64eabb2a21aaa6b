using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Tweens the local rotation of the target between two sets of euler angles.
	/// </summary>
	public class BBTweenRotation : BBTargetedTween
	{
		public Vector3 from;
		public Vector3 to;

		public Quaternion value
		{
			get { return Target.transform.localRotation; }
			set { Target.transform.localRotation = value; }
		}

		protected override void OnUpdate(float _factor, bool _isFinished)
		{
			// The euler angles are blended, not the rotations, so going from 0 to 360 degrees
			// turns a full circle instead of standing still.
			if (!IsDeactivated) value = Quaternion.Euler(from * (1f - _factor) + to * _factor);
		}

		public override void SwapToAndFromValues()
		{
			Vector3 tmp = from; from = to; to = tmp;
		}

		protected override void ClearCache()
		{
		}

		public override void SetStartToCurrentValue() { from = value.eulerAngles; }
		public override void SetEndToCurrentValue() { to = value.eulerAngles; }
	}
}
