/*
 * Base for components that must wait until the entity's Unity wrapper is initialized. Attach calls
 * OnAttachedAndInitialized at once if the wrapper is ready. Otherwise it subscribes to
 * OnInitialized, unsubscribes when that fires, and then calls the hook. Detach removes the
 * subscription in case initialization never arrived.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    public abstract class UnityComponentListeningComponent : Component
    {
        protected UnityComponentListeningComponent(IEntity _entity)
            : base(_entity)
        {
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);

            if (this.GameObjectEntity.UnityComponentCache.EntityWrapper.IsInitialized)
            {
                this.OnAttachedAndInitialized();
            }
            else
            {
                this.GameObjectEntity.UnityComponentCache.EntityWrapper.OnInitialized += this.EntityWrapperOnInitialized;
            }
        }

        private void EntityWrapperOnInitialized(EntityWrapperComponent wraper)
        {
            // Unsubscribing first makes the hook run only once per attach.
            this.GameObjectEntity.UnityComponentCache.EntityWrapper.OnInitialized -= this.EntityWrapperOnInitialized;
            this.OnAttachedAndInitialized();
        }

        public override void Detach()
        {
            this.GameObjectEntity.UnityComponentCache.EntityWrapper.OnInitialized -= this.EntityWrapperOnInitialized;
            base.Detach();
        }

        public virtual void OnAttachedAndInitialized()
        {
        }
    }
}
