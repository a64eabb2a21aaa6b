/*
 * Contract for a hireling character. It is an assassin state machines carrier, so it gets the
 * whole game entity and player profile surface, and it adds its own HirelingCharacterStateMachines
 * set on top.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IHirelingCharacterStateMachinesCarrier : IDefinitionCarrier, ICharacterStateMachinesCarrier, IAssassinCharacterStateMachinesCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IStateMachinesCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity, IPlayerMainCarrierEntity, IPlayerProfileCarrierEntity
	{
		HirelingCharacterStateMachines HirelingCharacterStateMachines { get; }
	}
}
