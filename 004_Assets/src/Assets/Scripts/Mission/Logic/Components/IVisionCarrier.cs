/*
 * Contract for a full game entity, positioned, updateable and tied to a game object, that carries
 * a Vision component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IVisionCarrier : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity
	{
		Vision Vision { get; }
	}
}
