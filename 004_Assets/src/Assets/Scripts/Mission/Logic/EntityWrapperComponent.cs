/*
 * Unity component that ties a GameObject to a GameObjectEntity. The Entity setter detaches the old
 * entity and attaches the new one, and the component's enabled state is mirrored into the entity's
 * IsActive flag. Start marks the component initialized and notifies OnInitialized subscribers.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor;
using SolraDor.Debug;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic
{
    public class EntityWrapperComponent : MonoBehaviour
    {
        #region Delegates

        public delegate void IsInitializedHandler(EntityWrapperComponent _wraper);

        #endregion

        #region Member Variables

        private GameObjectEntity m_entity;

        #endregion

        #region Properties

        public bool IsInitialized { get; private set; }

        #endregion

        #region public functions

        private event IsInitializedHandler m_OnInitialized;

        /// <summary>
        /// Subscribers added after Start are never called, so they should check IsInitialized.
        /// </summary>
        public event IsInitializedHandler OnInitialized
        {
            add { m_OnInitialized += value; }
            remove { m_OnInitialized -= value; }
        }

        #endregion

        #region Private Functions

        public void Start()
        {
            IsInitialized = true;

            IsInitializedHandler handler = m_OnInitialized;
            if (handler != null)
                handler(this);
        }

        public void OnEnable()
        {
            if (Entity != null)
                Entity.IsActive = true;
        }

        public void OnDisable()
        {
            if (Entity != null)
                Entity.IsActive = false;
        }

        public GameObjectEntity Entity
        {
            get { return m_entity; }
            set
            {
                Profiling.Start("Entity::set_Entity()");
                // The previous entity is detached first so it does not stay attached to this
                // component.
                if (m_entity != null)
                    m_entity.DetachGameObject();

                m_entity = value;

                if (m_entity != null)
                {
                    // Syncs the new entity with the current enabled state, since OnEnable and
                    // OnDisable only cover later changes.
                    m_entity.IsActive = enabled;
                    m_entity.AttachGameObject(this);
                }
                Profiling.Stop();
            }
        }

        public T GetEntity<T>() where T : Entity
        {
            return m_entity.Cast<T>();
        }
        #endregion
    }
}
