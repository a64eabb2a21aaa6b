/*
 * Executor job tied to a game turn; the turn counterpart of the frame job.
 */
namespace Assets.Scripts.Mission.Logic
{
	public interface ILogicExecutorTurnJob : ILogicExecutorJob
	{
		int ExecutionGameTurn { get; }
	}
}
