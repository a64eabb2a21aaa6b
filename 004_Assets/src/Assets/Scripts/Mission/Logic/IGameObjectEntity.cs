/*
 * Contract for an entity tied to a Unity GameObject through an EntityWrapperComponent:
 * AttachGameObject binds the wrapper, DetachGameObject releases it and returns a bool, and
 * IsAttached reflects the current state.
 */
using Assets.Scripts.Mission.Logic.Components;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic
{
	public interface IGameObjectEntity : IDefinitionCarrier, IEntityStatsCarrier, IUnityComponentCacheCarrier, IEntity, IPositionProvider, IPositionEntity
	{
		GameObject GameObject { get; }

		/// <summary>
		/// The parent Transform can be read and replaced.
		/// </summary>
		Transform GameObjectParent { get; set; }

		EntityWrapperComponent Wrapper { get; }

		bool IsAttached { get; }

		void AttachGameObject(EntityWrapperComponent _wrapperComponent);

		bool DetachGameObject();
	}
}
