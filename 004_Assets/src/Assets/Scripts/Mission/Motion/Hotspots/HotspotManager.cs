/*
 * Generic base that binds scene objects to entities of type T and routes interactions to subclass
 * code. Initialize finds the root node by name and hands each direct child to CreateObject. A
 * tapped GameObject, or an icon's InteractAction callback, is resolved to its T entity and passed
 * to the protected Interact. LeaveInteraction gives subclasses a shared gate based on turns and
 * movement.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
    public abstract class HotspotManager<T> : IHotspotManager where T : class, IEntity
    {
        protected readonly string m_rootNodeName;

        protected HotspotManager(string _rootNodeName)
        {
            m_rootNodeName = _rootNodeName;
        }

        public string RootNodeName
        {
            get
            {
                return m_rootNodeName;
            }
        }

        /// <summary>
        /// The search walks up the hierarchy. A wrapper with no entity yet, or no wrapper at all,
        /// defers to the parent; a wrapper that holds an entity ends the search. For example, a tap
        /// on a child mesh with no wrapper climbs to its parent's wrapper.
        /// </summary>
        public virtual T GetEntity(GameObject _gameObject)
        {
            EntityWrapperComponent componentOfChild = _gameObject.GetComponent<EntityWrapperComponent>();
            if (componentOfChild != null)
            {
                if (componentOfChild.Entity == null)
                {
                    Transform parent = _gameObject.transform.parent;
                    if (parent != null)
                    {
                        return GetEntity(parent.gameObject);
                    }
                }
                // An entity of another type casts to null here and the search stops without
                // climbing further; a wrapper with a null entity and no parent also yields null.
                return componentOfChild.Entity as T;
            }

            Transform _parent = _gameObject.transform.parent;
            if (_parent != null)
            {
                return GetEntity(_parent.gameObject);
            }

            return null;
        }

        public bool Interact(AssassinCharacter _assassin, GameObject _gameObject, NavMeshAgent _agent)
        {
            var entity = GetEntity(_gameObject);
            if (entity != null)
            {
                return Interact(_assassin, entity, _agent);
            }
            return false;
        }

        public virtual bool LeaveInteraction(AssassinCharacter _assassin, Vector3 _destination)
        {
            // Refuses when the player's state changed on the current turn or a later one, so an
            // enter and a leave cannot both happen in one turn.
            if (_assassin.PlayerMainCarrier.PlayerMain.LastStateChangeTurn >= LogicMain.CurrentTurn)
                return false;

            return _assassin.GetIsMovementAllowed();
        }

        public virtual void Initialize()
        {
            // Only active objects are found by name; with no root node, nothing is created.
            GameObject missionHotspotsNode = GameObject.Find(m_rootNodeName);
            if (missionHotspotsNode != null)
            {
                // Only direct children are visited; deeper descendants are left to each child's
                // own CreateObject.
                for (int i = 0; i < missionHotspotsNode.transform.childCount; i++)
                {
                    Transform child = missionHotspotsNode.transform.GetChild(i);
                    if (child != null)
                    {
                        GameObject gameObject = child.gameObject;
                        if (gameObject != null)
                        {
                            CreateObject(gameObject);
                        }
                    }
                }
            }
        }

        protected abstract void CreateObject(GameObject _go);
        protected abstract bool Interact(AssassinCharacter _assassin, T _entity, NavMeshAgent _agent);

        protected bool InteractAction(NavMeshAgent navMeshAgent, IconAttachment iconAttachment)
        {
            // The head icon carries the entity that the subclass attached in CreateObject;
            // entities of another type give null and the tap is ignored.
            T createdT = (iconAttachment as EntityIcon).HeadIcon.Entity as T;
            if (createdT != null)
            {
                // The player entity is used as the assassin because the icon callback receives
                // none.
                return Interact(PlayerHelper.Entity as AssassinCharacter, createdT, navMeshAgent);
            }

            return false;
        }
    }
}
