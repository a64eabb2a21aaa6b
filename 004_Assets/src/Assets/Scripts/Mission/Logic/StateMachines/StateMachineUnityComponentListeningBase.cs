/*
 * Delays a state machine's post-attach hook until the entity's wrapper component reports that it
 * is initialized. Attach calls OnAttachedAndInitialized at once when the wrapper is ready;
 * otherwise it subscribes to the wrapper's OnInitialized event. The event handler removes itself
 * before calling the hook, and Detach removes any leftover subscription.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public abstract class StateMachineUnityComponentListeningBase<T, TThis> : StateMachineBase<T, TThis>
        where T : IGameEntity, IStateMachinesCarrier
        where TThis : StateMachineBase<T, TThis>
    {
        protected StateMachineUnityComponentListeningBase(T _entity)
            : base(_entity)
        {
        }

        protected static void InitStateMachineUnityComponentListeningBase()
        {
            InitStateMachineBase();
        }

        public override void Attach()
        {
            base.Attach();
            if (Entity.UnityComponentCache.EntityWrapper.IsInitialized)
            {
                OnAttachedAndInitialized();
            }
            else
            {
                Entity.UnityComponentCache.EntityWrapper.OnInitialized += EntityWrapperOnInitialized;
            }
        }

        private void EntityWrapperOnInitialized(EntityWrapperComponent _wrapper)
        {
            // Unsubscribing before the hook runs means later raises of the event do not call the
            // hook again for this attach.
            Entity.UnityComponentCache.EntityWrapper.OnInitialized -= EntityWrapperOnInitialized;
            OnAttachedAndInitialized();
        }

        public override void Detach()
        {
            // Removing a handler that was never added does nothing, so this works whether or not
            // Attach had to subscribe.
            Entity.UnityComponentCache.EntityWrapper.OnInitialized -= EntityWrapperOnInitialized;
            base.Detach();
        }

        public virtual void OnAttachedAndInitialized()
        {
        }
    }
}
