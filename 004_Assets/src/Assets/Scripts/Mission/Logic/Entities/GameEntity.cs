/*
 * Abstract base for entities backed by a Unity GameObject. It adds a proxy, a highlight and a
 * spatial component. Position and rotation are routed through GameObjectProxy and flag the spatial
 * component dirty when they change. A counter decides whether the entity may be pooled.
 * Registration builds a name of the form type_id that is given to the GameObject on attach, and
 * detaching can unregister the entity from the entity manager.
 */
using Assets.Scripts.Mission.Logic.Components;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class GameEntity : GameObjectEntity, IGameEntity, IHighlightCarrier, IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, ISpacialEntityCarrier
    {
        public override Vector3 Position
        {
            get { return GameObjectProxy.Position; }
            set
            {
                // Writing an equal value to a clean entity is skipped, so the spatial component is
                // marked dirty only by a real change. Once it is dirty, every write goes through.
                if (SpacialEntity.IsDirty || GameObjectProxy.Position != value)
                {
                    SpacialEntity.IsDirty = true;
                    GameObjectProxy.Position = value;
                }
            }
        }

        public override Quaternion Rotation
        {
            get { return GameObjectProxy.Rotation; }
            set
            {
                if (SpacialEntity.IsDirty || GameObjectProxy.Rotation != value)
                {
                    SpacialEntity.IsDirty = true;
                    GameObjectProxy.Rotation = value;
                }
            }
        }

        public SpacialEntity SpacialEntity
        {
            get { return m_spacialEntity; }
        }

        public GameObjectProxy GameObjectProxy
        {
            get { return m_gameObjectProxy; }
        }

        public Highlight Highlight { get; private set; }
        public float DistanceBucket { get; set; }
        public float DistanceBucketExpireTime { get; set; }
        private string m_name;
        /// <summary>
        /// Counts outstanding requests to keep this entity out of the pool; it never drops below
        /// zero.
        /// </summary>
        private int m_CannotBePooledCounter;
        private readonly SpacialEntity m_spacialEntity;
        private readonly GameObjectProxy m_gameObjectProxy;

        public string Name { get { return m_name; } }
        public bool AutoUnregisterOnDetach { get; set; }

        protected GameEntity()
        {
            m_gameObjectProxy = AddComponent<GameObjectProxy>();
            Highlight = AddComponent<Highlight>();
            m_spacialEntity = AddComponent<SpacialEntity>();
        }

        public virtual bool SkipLogicUpdateAllowed { get { return true; } }
        public virtual bool HighlightedSelection { get { return true; } }
        public virtual bool HighlightUsesRimColor { get { return false; } }

        /// <summary>
        /// Assigning false adds a blocking request and true removes one. For example, false, false,
        /// true leaves the count at 1, so the entity is still not poolable. One more true brings it
        /// to 0 and makes it poolable, and extra trues keep it at 0.
        /// </summary>
        public virtual bool CanBePooled
        {
            get { return m_CannotBePooledCounter <= 0; }
            set
            {
                if (value)
                {
                    --m_CannotBePooledCounter;
                }
                else
                {
                    ++m_CannotBePooledCounter;
                }
                
                if (m_CannotBePooledCounter < 0)
                {
                    m_CannotBePooledCounter = 0;
                }
            }
        }

        public sealed override void OnRegistered()
        {
            base.OnRegistered();

            // For example, an entity of type Haystack gets "Haystack_" followed by Id.ToString().
            // Re-registering also clears any earlier pooling blocks.
            m_name = string.Format("{0}_{1}", Type.ToString(), Id.ToString());
            m_CannotBePooledCounter = 0;
        }

        public override void AttachGameObject(EntityWrapperComponent _wrapperComponent)
        {
            base.AttachGameObject(_wrapperComponent);
            // The name comes from OnRegistered, so it is only meaningful if registration ran
            // before attaching.
            GameObject.name = m_name;
        }

        public sealed override bool DetachGameObject()
        {
            if (!base.DetachGameObject())
            {
                return false;
            }

            // Setting the flag again means any DetachGameObject call made during unregistration
            // returns false at the base check instead of repeating the detach.
            m_isDetaching = true;

            if (AutoUnregisterOnDetach)
            {
                LogicMain.EntityManager.UnregisterEntity(this);
            }

            m_isDetaching = false;

            return true;
        }
    }
}
