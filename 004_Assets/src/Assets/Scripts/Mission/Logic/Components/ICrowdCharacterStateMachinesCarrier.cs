/*
 * Contract for an entity whose state machines are the crowd kind, built on the general character
 * state machines carrier.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ICrowdCharacterStateMachinesCarrier : IDefinitionCarrier, ICharacterStateMachinesCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		CrowdCharacterStateMachines CrowdCharacterStateMachines { get; }
	}
}
