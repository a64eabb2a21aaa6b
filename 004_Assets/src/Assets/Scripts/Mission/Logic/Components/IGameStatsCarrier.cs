/*
 * Contract for an entity that carries GameStats next to its definition and entity stats.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IGameStatsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		GameStats GameStats { get; }
	}
}
