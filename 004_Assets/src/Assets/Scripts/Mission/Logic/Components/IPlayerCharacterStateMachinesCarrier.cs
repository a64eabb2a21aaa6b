/*
 * Contract for the player character. It is an assassin state machines carrier, so it gets the
 * whole game entity and player profile surface, and it adds PlayerCharacterStateMachines; its base
 * list matches the hireling carrier's.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IPlayerCharacterStateMachinesCarrier : IDefinitionCarrier, ICharacterStateMachinesCarrier, IAssassinCharacterStateMachinesCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IStateMachinesCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity, IPlayerMainCarrierEntity, IPlayerProfileCarrierEntity
	{
		PlayerCharacterStateMachines PlayerCharacterStateMachines { get; }
	}
}
