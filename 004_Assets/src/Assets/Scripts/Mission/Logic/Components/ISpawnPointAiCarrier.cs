/*
 * Contract for a full game entity, positioned, updateable and tied to a game object, that carries
 * a SpawnPointAi component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ISpawnPointAiCarrier : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity
	{
		SpawnPointAi SpawnPointAi { get; }
	}
}
