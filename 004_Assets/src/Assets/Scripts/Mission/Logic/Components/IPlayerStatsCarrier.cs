/*
 * Contract for an entity carrying PlayerStats, built on both the character stats carrier and the
 * super-buffs stats carrier.
 */
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IPlayerStatsCarrier : ICharacterStatsCarrier, IDefinitionCarrier, IEntityStatsCarrier, IEntity, ISuperBuffsStatsCarrier
	{
		PlayerStats PlayerStats { get; }
	}
}
