/*
 * Executor job tied to a game time rather than a turn.
 */
namespace Assets.Scripts.Mission.Logic
{
	public interface ILogicExecutorFrameJob : ILogicExecutorJob
	{
		float ExecutionGameTime { get; }
	}
}
