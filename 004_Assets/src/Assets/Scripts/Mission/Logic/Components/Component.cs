/*
 * Base for entity components. It holds the owning entity and exposes typed views of it:
 * game-object entity, game entity and Unity GameObject. It also provides empty virtual hooks for
 * attach, detach, registration, unregistration and activation, plus an abstract priority. Derived
 * components override only the hooks they need.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    using UnityEngine;

    public abstract class Component : IComponent
    {
        private readonly IEntity m_Entity;

        protected Component(IEntity _entity)
        {
            this.m_Entity = _entity;
        }

        public virtual void Attach(EntityWrapperComponent _wrapperComponent)
        {
        }

        public virtual void Detach()
        {
        }

        public virtual void OnRegistered()
        {
        }

        public virtual void OnUnregistered()
        {
        }

        public abstract int Priority { get; }

        public IEntity Entity
        {
            get
            {
                return this.m_Entity;
            }
        }

        public IGameObjectEntity GameObjectEntity
        {
            get
            {
                // Null when the entity does not implement IGameObjectEntity.
                return this.m_Entity as IGameObjectEntity;
            }
        }
        
        public IGameEntity GameEntity
        {
            get
            {
                return this.m_Entity as IGameEntity;
            }
        }

        public GameObject GameObject
        {
            get
            {
                // Null when the entity is not a game-object entity, rather than throwing.
                return (this.GameObjectEntity == null) ? null : this.GameObjectEntity.GameObject;
            }
        }

        public virtual void OnActivate()
        {
        }
    }
}
