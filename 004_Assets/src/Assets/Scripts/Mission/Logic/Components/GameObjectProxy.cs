/*
 * Holds an entity's position, rotation and scale, storing them in fields while no Unity object is
 * attached and forwarding them to the cached Transform while one is. Attach copies the stored
 * values onto the Transform and only then sets m_attached. Detach copies the Transform's values
 * back into the fields, so values set in either state survive the switch.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class GameObjectProxy : Component , ITransformProxy
    {
        /// <summary>
        /// Chooses where every property reads and writes; only Attach sets it true and only Detach
        /// sets it false.
        /// </summary>
        private bool m_attached;

        private Vector3 m_position = Vector3.zero;
        private Vector3 m_localScale = new Vector3(1f, 1f , 1f);
        private Quaternion m_rotation = Quaternion.identity;

        public GameObjectProxy(IEntity _entity)
                : base(_entity)
        {
        }

        public sealed override int Priority
        {
            get { return (int) LogicConstants.ComponentPriorities.GameObjectProxy; }
        }
        public UnityComponentCache UnityComponentCache
        {
            get
            {
                return GameEntity.UnityComponentCache;
            }
        }
        public Vector3 Position
        {
            get { return m_attached ? Transform.position : m_position; }
            set
            {
                if (m_attached)
                    Transform.position = value;
                else
                    m_position = value;
            }
        }

        public Quaternion Rotation
        {
            get { return m_attached ? Transform.rotation : m_rotation; }
            set
            {
                if (m_attached)
                    Transform.rotation = value;
                else
                    m_rotation = value;
            }
        }

        public Vector3 Scale
        {
            get { return m_attached ? Transform.localScale : m_localScale; }
            set
            {
                if (m_attached)
                    Transform.localScale = value;
                else
                    m_localScale = value;
            }
        }

        public Transform Transform
        {
            get { return UnityComponentCache.Transform; }
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);

            UnityComponentCache.Transform.position = m_position;
            UnityComponentCache.Transform.rotation = m_rotation;
            UnityComponentCache.Transform.localScale = m_localScale;

            // Position still reads m_position here because m_attached is set only afterwards; Warp
            // moves the NavMeshAgent to that spot so the agent does not remain at its previous
            // location.
            if (UnityComponentCache.NavMeshAgent != null)
                UnityComponentCache.NavMeshAgent.Warp(Position);

            m_attached = true;
        }

        public override void Detach()
        {
            base.Detach();
            // base.Detach runs first, but the Transform is still read through UnityComponentCache
            // afterwards to capture its final values.
            m_position = UnityComponentCache.Transform.position;
            m_rotation = UnityComponentCache.Transform.rotation;
            m_localScale = UnityComponentCache.Transform.localScale;
            m_attached = false;
        }

      
    }
}
