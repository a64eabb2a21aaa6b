using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Tweens the local (or world) position of the target, on all axes or on X only.
	/// </summary>
	public class BBTweenPosition : BBTargetedTween
	{
		public enum ETweenPosition
		{
			AllAxes,
			XAxisOnly
		}

		public Vector3 from;
		public Vector3 to;

		[SerializeField]
		private ETweenPosition m_tweenType;

		public ETweenPosition TweenType
		{
			get { return m_tweenType; }
			set { m_tweenType = value; }
		}

		/// <summary>
		/// Tweens the world position instead of the local one.
		/// </summary>
		public bool worldSpace;

		public Vector3 value
		{
			get { return worldSpace ? Target.transform.position : Target.transform.localPosition; }
			set
			{
				if (worldSpace)
				{
					Target.transform.position = value;
				}
				else
				{
					Target.transform.localPosition = value;
				}
			}
		}

		protected override void OnUpdate(float _factor, bool _isFinished)
		{
			if (IsDeactivated)
			{
				return;
			}
			Vector3 pos = from * (1f - _factor) + to * _factor;
			if (m_tweenType == ETweenPosition.XAxisOnly)
			{
				pos = new Vector3(pos.x, value.y, value.z);
			}
			value = pos;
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
