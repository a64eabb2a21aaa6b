/*
 * Contract for a logic component attached to an entity wrapper: Attach and Detach bind and unbind
 * it, registration and activation hooks notify it, and it exposes its entity views, its GameObject
 * and a Priority value.
 */
namespace Assets.Scripts.Mission.Logic
{
	public interface IComponent
	{
		void Attach(EntityWrapperComponent _wrapperComponent);

		void Detach();

		void OnRegistered();

		void OnUnregistered();

		void OnActivate();

		IEntity Entity { get; }

		IGameEntity GameEntity { get; }

		UnityEngine.GameObject GameObject { get; }

		int Priority { get; }
	}
}
