/*
 * Contract for an entity carrying EnemyNpcStats, built on the character stats carrier rather than
 * the NPC stats carrier.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IEnemyNpcStatsCarrier : ICharacterStatsCarrier, IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		EnemyNpcStats EnemyNpcStats { get; }
	}
}
