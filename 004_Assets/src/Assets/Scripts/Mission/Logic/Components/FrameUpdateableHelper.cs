/*
 * Extension methods that derive frame-update timing from an IFrameUpdateable's last update time,
 * interval and offset.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
	internal static class FrameUpdateableHelper
	{
		public static int ComputeTurnsSinceFrameUpdate(this IFrameUpdateable _frameUpdateable)
		{
			// The quotient is truncated, so 0.35 seconds counts as 3 turns.
			return (int) (_frameUpdateable.TimeSinceFrameUpdate / 0.1f);
		}

		public static float ComputeTimeSinceFrameUpdate(this IFrameUpdateable _frameUpdateable)
		{
			return LogicMain.CurrentTime - _frameUpdateable.LastFrameUpdateTime;
		}

		public static float ComputeNextFrameUpdateTime(this IFrameUpdateable _frameUpdateable)
		{
			float frameUpdateIntervalTime = _frameUpdateable.FrameUpdateIntervalSeconds;
			float frameUpdateOffsetPercent = _frameUpdateable.FrameUpdateOffsetPercent;
			// Takes the next interval boundary after the last update and shifts it by the offset.
			// With last 1.0, interval 0.4 and offset 0.25, the result is (2 + 1 + 0.25) × 0.4 =
			// 1.3. An interval of zero or below returns -1.
			return frameUpdateIntervalTime > 0.0f
				       ? (Mathf.Floor(_frameUpdateable.LastFrameUpdateTime / frameUpdateIntervalTime) + 1.0f + frameUpdateOffsetPercent) *
				         frameUpdateIntervalTime
				       : -1.0f;
		}
	}
}
