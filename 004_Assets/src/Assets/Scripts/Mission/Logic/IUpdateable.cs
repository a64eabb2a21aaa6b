/*
 * Minimal updateable contract: only a read-only IsActive flag.
 */
namespace Assets.Scripts.Mission.Logic
{
	public interface IUpdateable
	{
		bool IsActive { get; }
	}
}
