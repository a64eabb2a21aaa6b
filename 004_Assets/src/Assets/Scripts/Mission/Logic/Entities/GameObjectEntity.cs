/*
 * Binds a logic entity to a Unity GameObject through an EntityWrapperComponent. Attaching stores
 * the wrapper, optionally reparents the object, and forwards Attach to every logic component in
 * list order. Detaching calls Detach in reverse order and clears both references, using
 * m_isDetaching so that a nested call returns false. Position, scale and rotation go through the
 * transform held by the cached Unity components.
 */
using Assets.Scripts.Mission.Logic.Components;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class GameObjectEntity : Entity, IGameObjectEntity, IUnityComponentCacheCarrier
    {
        /// <summary>
        /// Protected so that subclasses can hold the same guard while they do extra work after the
        /// base detach.
        /// </summary>
        protected bool m_isDetaching;

        public bool IsAttached
        {
            // Counts as attached only when a GameObject is held and the wrapper reports itself
            // initialized.
            get { return m_gameObject != null && UnityComponentCache.EntityWrapper.IsInitialized; }
        }

        public GameObject GameObject
        {
            get { return m_gameObject; }
        }

        public EntityWrapperComponent Wrapper
        {
            get { return m_wrapper; }
        }

        public virtual Vector3 Position
        {
            get { return UnityComponentCache.Transform.position; }
            set { UnityComponentCache.Transform.position = value; }
        }

        public virtual Vector3 Scale
        {
            get { return UnityComponentCache.Transform.localScale; }
            set { UnityComponentCache.Transform.localScale = value; }
        }

        public virtual Quaternion Rotation
        {
            get { return UnityComponentCache.Transform.rotation; }
            set { UnityComponentCache.Transform.rotation = value; }
        }

        /// <summary>
        /// The parent is applied only inside AttachGameObject, so changing it later does not move
        /// an object that is already attached.
        /// </summary>
        public Transform GameObjectParent
        {
            get { return m_gameObjectParent; }
            set { m_gameObjectParent = value; }
        }

        public UnityComponentCache UnityComponentCache
        {
            get { return m_unityComponentCache; }
        }

        private GameObject m_gameObject = null;
        private EntityWrapperComponent m_wrapper = null;
        private Transform m_gameObjectParent = null;
        private readonly UnityComponentCache m_unityComponentCache;

        protected GameObjectEntity()
        {
            m_unityComponentCache = AddComponent<UnityComponentCache>();
        }

        public sealed override void OnUnregistered()
        {
            // The wrapper's back-reference to this entity is cleared before the components
            // unregister.
            if (IsAttached)
            {
                m_wrapper.Entity = null;
            }

            base.OnUnregistered();
        }

        public virtual void AttachGameObject(EntityWrapperComponent _wrapperComponent)
        {
            m_wrapper = _wrapperComponent;
            // The wrapper's own GameObject becomes the entity's object; a null wrapper would throw
            // here.
            m_gameObject = _wrapperComponent.gameObject;
            if (m_gameObjectParent != null)
            {
                m_gameObject.transform.parent = m_gameObjectParent;
            }

            for (int i = 0; i < LogicComponents.Count; ++i)
            {
                LogicComponents[i].Attach(_wrapperComponent);
            }
        }

        public virtual bool DetachGameObject()
        {
            // A call made while a detach is already running returns false and does nothing.
            if (m_isDetaching)
            {
                return false;
            }

            m_isDetaching = true;

            // Components detach in reverse of their attach order.
            for (int i = LogicComponents.Count - 1; i >= 0; --i)
            {
                LogicComponents[i].Detach();
            }

            m_wrapper = null;
            m_gameObject = null;

            m_isDetaching = false;

            return true;
        }
    }
}
