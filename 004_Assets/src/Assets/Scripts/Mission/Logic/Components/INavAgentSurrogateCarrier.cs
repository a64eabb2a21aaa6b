/*
 * Contract for a full game entity, positioned, updateable and tied to a game object, that carries
 * a NavAgentSurrogate component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface INavAgentSurrogateCarrier : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity
	{
		NavAgentSurrogate NavAgentSurrogate { get; }
	}
}
