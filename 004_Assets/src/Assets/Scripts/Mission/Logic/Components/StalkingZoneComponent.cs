/*
 * Builds a stalking zone out of sphere triggers placed on the direct children of the entity's game
 * object. On Attach each child's SphereCollider becomes a trigger and gets a CollisionHandler,
 * which reports entities entering and leaving back to this component by id. The component counts
 * overlaps per id, and queries combine that count with a flat XZ distance test against the
 * spheres. Detach undoes the setup over the same children and empties the collider list.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class StalkingZoneComponent : Component
    {
        /// <summary>
        /// Spheres in child order; every query walks this list, so queries find nothing while
        /// detached.
        /// </summary>
        private BBList<SphereCollider> m_Colliders = new BBList<SphereCollider>();
        private Vector3 m_center;

        /// <summary>
        /// Multiplier on each sphere's radius in the queries; at 1 the collider radius is used as
        /// is.
        /// </summary>
        private readonly float m_ColliderRadiusScale = 1f;
        //The collider count for every Id
        private BBDictionary<EntityId, uint> m_CurrentCollisions = new BBDictionary<EntityId, uint>();

        public StalkingZoneComponent(IEntity _entity) : base(_entity)
        {
        }

        public override int Priority { get { return (int)LogicConstants.ComponentPriorities.StalkingZoneComponent; } }

        public Vector3 Center { get { return m_center; } }

        private void InitializeColliders()
        {
            GameObject go = GameObjectEntity.GameObject;
            int count = go.transform.childCount;

            m_center = Vector3.zero;
            for (int i = 0; i < count; ++i)
            {
                var child = go.transform.GetChild(i);
                var collider = child.gameObject.GetComponent<SphereCollider>();
                // Trigger mode makes Unity send OnTriggerEnter and OnTriggerExit to the handler
                // added below instead of a physical collision response.
                collider.isTrigger = true;

                m_Colliders.Add(collider);

                var component = child.gameObject.AddComponent<CollisionHandler>();
                component.StalkingZoneComponent = this;
                m_center += child.position;
            }
            // Center is the mean of the children's transform positions, not of the collider
            // centers: children at (0,0,0) and (4,0,2) give (2,0,1).
            m_center = m_center / count;
        }

        private void UninitializeColliders()
        {
            GameObject go = GameObjectEntity.GameObject;
            int count = go.transform.childCount;
            for (int i = 0; i < count; ++i)
            {
                var child = go.transform.GetChild(i);
                var collider = child.gameObject.GetComponent<SphereCollider>();
                // Turns the colliders back to non-trigger and destroys the handlers, so they stop
                // reporting into this component.
                collider.isTrigger = false;

                var component = child.gameObject.GetComponent<CollisionHandler>();
                component.StalkingZoneComponent = null;
                UnityEngine.Object.Destroy(component);
            }

            m_Colliders.ClearIfNotEmpty();
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);

            InitializeColliders();
        }

        public override void Detach()
        {
            base.Detach();

            UninitializeColliders();
        }

        /// <summary>
        /// Overlaps are counted per entity because one entity can be inside several spheres at
        /// once. Entering two overlapping spheres gives 2, and leaving one of them leaves 1, so the
        /// entity stays registered.
        /// </summary>
        public void OnCollisionEnter(EntityId _id)
        {
            uint iCollisions = 0;
            if (m_CurrentCollisions.TryGetValue(_id, out iCollisions))
            {
                m_CurrentCollisions[_id] = ++iCollisions;
            }
            else
            {
                m_CurrentCollisions[_id] = 1;
            }
        }

        /// <summary>
        /// An exit for an unknown id is ignored. The entry is removed when its last overlap ends,
        /// so no zero counts are kept.
        /// </summary>
        public void OnCollisionExit(EntityId _id)
        {
            uint iCollisions = 0;
            if (m_CurrentCollisions.TryGetValue(_id, out iCollisions))
            {
                if (iCollisions > 1)
                {
                    m_CurrentCollisions[_id] = --iCollisions;
                }
                else
                {
                    m_CurrentCollisions.Remove(_id);
                }
            }
        }

        /// <summary>
        /// Needs both a recorded trigger overlap for the entity and its position strictly inside a
        /// sphere on the XZ plane, with both heights set to zero. The collider's center offset is
        /// added straight to its transform position.
        /// </summary>
        public bool IsInStalkingZone(GameEntity _entity)
        {
            bool bIsInStalkingZone = false;
            bool bIdRegistered = m_CurrentCollisions.ContainsKey(_entity.Id);
            if (bIdRegistered)
            {
                uint iCollisions = m_CurrentCollisions[_entity.Id];
                if (iCollisions > 0)
                {
                    Vector3 posSpawner = _entity.Position;  //the spawned clone entity's position
                    posSpawner.y = 0.0f;
                    for (int i = 0; !bIsInStalkingZone && i < m_Colliders.Count; ++i)
                    {
                        SphereCollider collider = m_Colliders[i];
                        Vector3 posCollider = collider.gameObject.transform.position + collider.center;
                        posCollider.y = 0.0f;
                        Vector3 overall = posCollider - posSpawner;
                        float sphereRadius = collider.radius * m_ColliderRadiusScale;
                        bIsInStalkingZone = overall.sqrMagnitude < sphereRadius * sphereRadius;
                    }
                }
            }
            return bIsInStalkingZone;
        }

        /// <summary>
        /// Unlike IsInStalkingZone, this needs no recorded trigger, measures full 3D distance, and
        /// counts a point on the sphere surface as inside.
        /// </summary>
        public bool IsPositionInStalkingZone(Vector3 _position)
        {
            bool isInStalkingZone = false;
            for (int i = 0; !isInStalkingZone && i < m_Colliders.Count; ++i)
            {
                SphereCollider collider = m_Colliders[i];
                Vector3 posCollider = collider.gameObject.transform.position + collider.center;

                float sphereRadius = collider.radius * m_ColliderRadiusScale;
                float sphereRadiusSquare = sphereRadius * sphereRadius;
                float distSquare = (posCollider - _position).sqrMagnitude;

                isInStalkingZone = distSquare <= sphereRadiusSquare;
            }

            return isInStalkingZone;
        }

        /// <summary>
        /// Picks the sphere center nearest the reference on the XZ plane but returns its full 3D
        /// position. With no colliders it falls back to the StalkingZone entity's position.
        /// </summary>
        public Vector3 ChooseClosestColliderPositionInStalkingZone(Vector3 _reference)
        {
            float closestSqrDistance = float.PositiveInfinity;
            Vector3 closestPosition = Entity.Cast<StalkingZone>().Position;

            for (int index = 0; index < m_Colliders.Count; index++)
            {
                Vector3 position = m_Colliders[index].gameObject.transform.position + m_Colliders[index].center;

                Vector3 overall = position - _reference;
                overall.y = 0.0f;
                float sqrDistance = overall.sqrMagnitude;
                if (sqrDistance < closestSqrDistance)
                {
                    closestSqrDistance = sqrDistance;
                    closestPosition = position;
                }
            }

            return closestPosition;
        }
    }
}

/// <summary>
/// Unity-side bridge on each zone child. It forwards trigger enter and exit to the owning component
/// for objects that carry an EntityWrapperComponent with an entity, and ignores other colliders.
/// </summary>
public class CollisionHandler : MonoBehaviour
{
    public Assets.Scripts.Mission.Logic.Components.StalkingZoneComponent StalkingZoneComponent { get; set; }

    private void OnTriggerEnter(Collider _collider)
    {
        var wrapper = _collider.gameObject.GetComponent<Assets.Scripts.Mission.Logic.EntityWrapperComponent>();
        if (wrapper != null && wrapper.Entity != null)
        {
            StalkingZoneComponent.OnCollisionEnter(wrapper.Entity.Id);
        }
    }

    private void OnTriggerExit(Collider _collider)
    {
        var wrapper = _collider.gameObject.GetComponent<Assets.Scripts.Mission.Logic.EntityWrapperComponent>();
        if (wrapper != null && wrapper.Entity != null)
        {
            StalkingZoneComponent.OnCollisionExit(wrapper.Entity.Id);
        }
    }
}
