/*
 * Stats-only contract that exposes StaticObjectStats on top of IEntityStatsCarrier.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IStaticObjectStatsCarrier : IEntityStatsCarrier
	{
		StaticObjectStats StaticObjectStats { get; }
	}
}
