/*
 * Contract for an entity carrying InteractionCharacterStats on top of the character stats carrier.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IInteractionCharacterStatsCarrier : ICharacterStatsCarrier, IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		InteractionCharacterStats InteractionCharacterStats { get; }
	}
}
