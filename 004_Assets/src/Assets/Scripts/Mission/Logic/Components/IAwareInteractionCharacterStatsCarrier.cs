/*
 * Contract for an entity carrying aware-interaction character stats, built on the character and
 * interaction stats carriers.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IAwareInteractionCharacterStatsCarrier : ICharacterStatsCarrier, IDefinitionCarrier, IEntityStatsCarrier, IInteractionCharacterStatsCarrier, IEntity
	{
		AwareInteractionCharacterStats AwareInteractionCharacterStats { get; }
	}
}
