/*
 * Contract for something updated on a turn schedule: an interval and an offset in turns, a
 * separate bucket interval, the next and last update turns, the elapsed turns and seconds, a
 * method to reschedule and the update itself, which receives the number of turns that passed.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic
{
	public interface ITurnUpdateable : IUpdateable
	{
		int BucketTurnUpdateIntervalTurns { get; }

		int TurnUpdateIntervalTurns { get; }

		int TurnUpdateOffsetTurns { get; }

		int NextTurnUpdateTurn { get; }

		int LastTurnUpdateTurn { get; }

		int TurnsSinceTurnUpdate { get; }

		float TimeSinceTurnUpdate { get; }

		void ScheduleTurnUpdate(bool _resetLastTurnUpdateTurn);

		void DoTurnUpdate(int _deltaTurns);
	}
}
