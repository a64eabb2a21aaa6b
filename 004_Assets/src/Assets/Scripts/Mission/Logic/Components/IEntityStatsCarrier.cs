/*
 * Root contract for anything that exposes EntityStats; IEntity and many carriers build on it.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IEntityStatsCarrier
	{
		EntityStats EntityStats { get; }
	}
}
