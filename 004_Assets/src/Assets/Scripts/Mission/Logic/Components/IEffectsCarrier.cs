/*
 * Contract for a positioned game-object entity that carries an Effects component; it does not
 * require IUpdateableEntity or IGameEntity.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IEffectsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IUnityComponentCacheCarrier, IEntity, IPositionProvider, IPositionEntity, IGameObjectEntity
	{
		Effects Effects { get; }
	}
}
