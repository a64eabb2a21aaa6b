/*
 * Turn-timing arithmetic for turn-updateable objects: turns since the last update, the same span
 * in seconds at 0.1 s per turn, and the next update turn aligned to the interval and shifted by an
 * offset.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    internal static class TurnUpdateableHelper
    {
        public static int ComputeTurnsSinceTurnUpdate(this ITurnUpdateable _turnUpdateable)
        {
            return LogicMain.CurrentTurn - _turnUpdateable.LastTurnUpdateTurn;
        }

        public static float ComputeTimeSinceTurnUpdate(this ITurnUpdateable _turnUpdateable)
        {
            return _turnUpdateable.TurnsSinceTurnUpdate * 0.1f;
        }

        public static int ComputeNextTurnUpdateTurn(this ITurnUpdateable _turnUpdateable)
        {
            int turnUpdateIntervalTurns = _turnUpdateable.TurnUpdateIntervalTurns;

            // Example: with last turn 23, interval 5 and offset 7, the result is 23 + 5 - 3 + 2 =
            // 27. A non-positive interval returns 0.
            return (turnUpdateIntervalTurns > 0) ? _turnUpdateable.LastTurnUpdateTurn + turnUpdateIntervalTurns - (_turnUpdateable.LastTurnUpdateTurn % turnUpdateIntervalTurns) + (_turnUpdateable.TurnUpdateOffsetTurns % turnUpdateIntervalTurns) : 0;
        }
    }
}
