/*
 * Base for hotspots the player hides inside. It tracks the current hideout in two pieces: the
 * entity id, and an IsHideoutActive flag. Setting Current updates both, and OnHideoutExited clears
 * both. Kills and exits can clear the flag alone. Kills and exits run only while the flag is set
 * and the subclass reports idling, and the subclass hooks do the actual work. The default Interact
 * approaches the closest reachable locator, and only when no hideout is current.
 */
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Database;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
    public abstract class HideoutManager<T> : HotspotManager<T> where T : InteractableObject
    {
        /// <summary>
        /// InvalidId means the player is not inside any hideout managed by this instance.
        /// </summary>
        protected EntityId m_currentHideout = EntityId.InvalidId;
        protected HideoutManager(string _rootNodeName) : base(_rootNodeName)
        {
            m_currentHideout = EntityId.InvalidId;
        }

        protected override bool Interact(AssassinCharacter _assassin, T _entity, NavMeshAgent _agent)
        {
            bool interactionResult = false;
            NavMeshPath navMeshPath;
            Locator locator;
            // The agent null check comes before the agent's transform is read, and the
            // current-hideout check blocks entering a second hideout.
            if (m_currentHideout == EntityId.InvalidId && _assassin.AssassinInteraction.CanInteractWithInteractableObject(_entity.Id) && _agent != null &&
                _entity.InteractionLocators.ChooseClosestLocator(_agent.transform.position, _assassin.GetAutoPassableNavMeshLayerMask(), out locator, out navMeshPath))
            {
                interactionResult = _assassin.AssassinCharacterStateMachines.AssassinApproachingTarget.SetTarget(_entity.Id, EInteractionReason.InteractWithObject, locator, true);
            }
            return interactionResult;
        }

        protected abstract bool OnExitHideout(AssassinCharacter _assassin, Vector3 _destination);
        protected abstract bool OnKill(EntityId _id);
        protected abstract bool IsIdlingInHideout();

        public T Current
        {
            get
            {
                // The entity is looked up from the stored id on every read instead of being kept
                // as a reference.
                return m_currentHideout.TryGetEntity<T>();
            }
            set
            {
                // Assigning null stores InvalidId and clears the flag; any entity stores its id
                // and sets the flag.
                m_currentHideout = (value == null) ? EntityId.InvalidId : value.Id;
                // The flag can be cleared later by a kill or an exit while the id stays set. In
                // that case Interact stays blocked until Current is set to null.
                IsHideoutActive = m_currentHideout != EntityId.InvalidId;
            }
        }

        /// <summary>
        /// The signature fits a state machine callback; both arguments are ignored, so a cancelled
        /// exit clears the hideout too.
        /// </summary>
        public void OnHideoutExited(IStateMachine stateMachine, bool canceled)
        {
            Current = null;
        }

        GameObject CreatePrefab(GameObject _parent, ItemDef _itemDef)
        {
            Object gameObjectPrefab = (Object)_itemDef.ItemPrefab.AccessObject<Object>();
            GameObject gameObject = Object.Instantiate(gameObjectPrefab) as GameObject;
            gameObject.name = _itemDef.Name;
            // Parenting and then zeroing the local position and rotation places the new prefab
            // exactly at the hotspot's pose.
            gameObject.transform.parent = _parent.transform;
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localRotation = Quaternion.identity;

            return gameObject;
        }

        protected GameObject CreatePrefabIfNotExists(GameObject _parent, GameID _gameID)
        {
            ItemDef itemDef = Main.Instance.GameDB.GetItem<ItemDef>(_gameID);
            // Only direct children are searched, so a matching object nested deeper is not reused.
            GameObject gameObject = _parent.FindDirectChildByName(itemDef.Name);
            if (gameObject != null)
                return gameObject;

            return CreatePrefab(_parent, itemDef);
        }

        public bool OnKillFromHideout(EntityId _id)
        {
            bool killed = false;
            // All three must hold: the flag is set, the subclass reports idling, and the player
            // helper says the player is hiding in an object.
            if (IsHideoutActive && IsIdlingInHideout() && PlayerHelper.IsHidingInObject)
            {
                killed = OnKill(_id);
                // With LeaveHideoutAfterKill set, a successful kill clears the flag, so a later
                // LeaveInteraction skips OnExitHideout. A failed kill leaves the flag set. Without
                // the setting, the flag stays set either way.
                if (LeaveHideoutAfterKill)
                    IsHideoutActive = !killed;
            }
            return killed;
        }

        protected bool IsHideoutActive { get; set; }
        /// <summary>
        /// It defaults to false; only subclasses can set it.
        /// </summary>
        public bool LeaveHideoutAfterKill { get; protected set; }

        public override bool LeaveInteraction(AssassinCharacter _assassin, Vector3 _destination)
        {
            bool result = base.LeaveInteraction(_assassin, _destination);
            // The base gate must pass first, then the player must still be active and idling in
            // the hideout. Otherwise the base result is returned unchanged.
            if (result && IsHideoutActive && IsIdlingInHideout())
            {
                result = OnExitHideout(_assassin, _destination);
                // The flag is cleared only when the exit succeeds, so a failed exit can be tried
                // again.
                IsHideoutActive = !result;
            }
            return result;
        }
    }
}
