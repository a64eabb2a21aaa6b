/*
 * Contract for something updated on a time schedule: an interval in seconds, an offset given as a
 * percent, the next and last update times, the elapsed turns and seconds, a method to reschedule
 * and the update itself, which takes a delta time.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic
{
	public interface IFrameUpdateable : IUpdateable
	{
		float FrameUpdateIntervalSeconds { get; }

		float FrameUpdateOffsetPercent { get; }

		float NextFrameUpdateTime { get; }

		float LastFrameUpdateTime { get; }

		int TurnsSinceFrameUpdate { get; }

		float TimeSinceFrameUpdate { get; }

		void ScheduleFrameUpdate(bool _resetLastFrameUpdateTime);

		void DoFrameUpdate(float _deltaTime);
	}
}
