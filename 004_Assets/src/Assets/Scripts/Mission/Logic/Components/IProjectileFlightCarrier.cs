/*
 * Contract for a full game entity, positioned, updateable and tied to a game object, that carries
 * a ProjectileFlight component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IProjectileFlightCarrier : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity
	{
		ProjectileFlight ProjectileFlight { get; }
	}
}
