/*
 * Contract for an entity carrying Rules, with state machine access and player main carrier access.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IRulesCarrier : IDefinitionCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity, IPlayerMainCarrierEntity
	{
		Rules Rules { get; }
	}
}
