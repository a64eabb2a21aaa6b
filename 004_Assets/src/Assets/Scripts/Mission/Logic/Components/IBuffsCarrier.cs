/*
 * Contract for an entity that carries a Buffs component next to its definition and stats.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IBuffsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		Buffs Buffs { get; }
	}
}
