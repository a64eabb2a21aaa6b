/*
 * Contract for an entity carrying InteractableObjectStats next to its definition and entity stats.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IInteractableObjectStatsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		InteractableObjectStats InteractableObjectStats { get; }
	}
}
