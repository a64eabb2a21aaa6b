/*
 * Base contract for a job that the logic executor runs through Execute.
 */
namespace Assets.Scripts.Mission.Logic
{
	public interface ILogicExecutorJob
	{
		void Execute();
	}
}
