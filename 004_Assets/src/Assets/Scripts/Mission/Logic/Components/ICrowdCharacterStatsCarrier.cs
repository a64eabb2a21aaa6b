/*
 * Contract for an entity carrying CrowdCharacterStats; unlike the NPC carriers, it does not extend
 * the character stats carrier.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ICrowdCharacterStatsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		CrowdCharacterStats CrowdCharacterStats { get; }
	}
}
