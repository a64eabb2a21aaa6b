/*
 * Full game entity contract that combines position, game object, highlight, spatial and update
 * support with a name, a distance bucket that has its own expiry time, and flags for pooling,
 * unregistering on detach and whether a logic update may be skipped.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic
{
	public interface IGameEntity : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity
	{
		string Name { get; }

		float DistanceBucket { get; set; }

		float DistanceBucketExpireTime { get; set; }

		bool CanBePooled { get; set; }

		bool AutoUnregisterOnDetach { get; set; }

		bool SkipLogicUpdateAllowed { get; }
	}
}
