/*
 * Contract for an entity carrying NpcStats on top of the character stats carrier.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface INpcStatsCarrier : ICharacterStatsCarrier, IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		NpcStats NpcStats { get; }
	}
}
