/*
 * Contract for an entity carrying CharacterStats, the base of the NPC, player and interaction
 * stats carriers.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ICharacterStatsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		CharacterStats CharacterStats { get; }
	}
}
