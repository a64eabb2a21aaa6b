/*
 * Contract for an entity carrying an Escort component that is also a victim carrier.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IEscortCarrier : IDefinitionCarrier, IEntityStatsCarrier, IVictimCarrier, IEntity
	{
		Escort EscortComponent { get; }
	}
}
