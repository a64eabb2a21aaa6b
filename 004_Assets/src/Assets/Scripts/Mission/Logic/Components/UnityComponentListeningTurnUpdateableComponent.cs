/*
 * Turn-updated base that runs OnAttachedAndInitialized only once the entity wrapper is
 * initialized. Attach either calls the hook directly or subscribes to OnInitialized, and the
 * handler detaches itself before calling the hook, so it fires once per attach. Detach
 * unsubscribes too, which covers detaching before initialization.
 */
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public abstract class UnityComponentListeningTurnUpdateableComponent : TurnUpdateableComponent
	{
		protected UnityComponentListeningTurnUpdateableComponent(IEntity _entity) : base(_entity)
		{
		}

		public override void Attach(EntityWrapperComponent _wrapperComponent)
		{
			base.Attach(_wrapperComponent);
			if (GameObjectEntity.UnityComponentCache.EntityWrapper.IsInitialized)
				OnAttachedAndInitialized();
			else
				GameObjectEntity.UnityComponentCache.EntityWrapper.OnInitialized += EntityWrapperOnInitialized;
		}

		private void EntityWrapperOnInitialized(EntityWrapperComponent wraper)
		{
			GameObjectEntity.UnityComponentCache.EntityWrapper.OnInitialized -= EntityWrapperOnInitialized;
			OnAttachedAndInitialized();
		}

		public override void Detach()
		{
			GameObjectEntity.UnityComponentCache.EntityWrapper.OnInitialized -= EntityWrapperOnInitialized;
			base.Detach();
		}

		public virtual void OnAttachedAndInitialized()
		{
		}
	}
}
