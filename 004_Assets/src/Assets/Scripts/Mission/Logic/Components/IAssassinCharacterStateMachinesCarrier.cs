/*
 * Contract for an assassin-type character that exposes its assassin state machines. The long list
 * of base interfaces lets callers reach its position, game object, highlight, stats and player
 * profile through one reference.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IAssassinCharacterStateMachinesCarrier : IDefinitionCarrier, ICharacterStateMachinesCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IStateMachinesCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity, IPlayerMainCarrierEntity, IPlayerProfileCarrierEntity
	{
		AssassinCharacterStateMachines AssassinCharacterStateMachines { get; }
	}
}
