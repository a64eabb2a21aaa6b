/*
 * Derives a turn interval from the entity's distance bucket: the bucket is cast to int, then
 * multiplied by 20.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	internal static class TurnUpdateableComponentHelper
	{
        public static int ComputeBucketTurnUpdateIntervalTurns(this ITurnUpdateableComponent _turnUpdateable)
        {
			return (int)((IGameEntity)_turnUpdateable.Entity).DistanceBucket * 20;
		}
	}
}
