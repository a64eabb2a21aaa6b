/*
 * Declares a formation of entities around a parent entity, currently only the circle kind. Members
 * are added and removed by EntityId, looked up by their index in the formation, and given target
 * world positions. One extra slot holds an entity at a hiding spot, kept apart from the member
 * list.
 */
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Logic;

using UnityEngine;

namespace Assets.Scripts.Mission.AI.Formations
{
    public enum EFormationType
    {
        Invalid = 0,
        Circle
    }
    public interface IFormation
    {
        /// <summary>
        /// MaxCount can be set, while MemberCount is read-only and reports how many members are
        /// held now.
        /// </summary>
        int MaxCount                        { get; set; }
        int MemberCount                     { get; }

        BBList<MemberInfo>                  Entities       { get; } // WARNING: Isn't a ReadOnly collection.

        EntityId                            EntityAtHidingSpot { get; }
        MemberInfo                          EntityAtHidingSpotInfo { get; }

        /// <summary>
        /// Init receives the parent entity, limits for extent and deviation, and whether the leader
        /// keeps a fixed slot.
        /// </summary>
        void                                Init(EntityId _parentId, float _maxExtend, float _maxDeviation, bool _fixedLeaderSlot);
        bool                                Add(EntityId _entityId);
        /// <summary>
        /// The out flag separates an entity that was newly added from one that was already a
        /// member, which the bool result alone doesn't show.
        /// </summary>
        bool                                Add(EntityId _entityId, out bool _newlyAdded);
        void                                Remove(EntityId _entityId); // low priority is default, means member can be chosen as new leader
        void                                Remove(EntityId _entityId, out bool _newlyRemoved, bool _lowPrio); // sets kind of priority

        /// <summary>
        /// Follows the try pattern: the bool tells whether the entity was found and the out value
        /// gives its index.
        /// </summary>
        bool                                GetEntityIndex(EntityId _entityId, out int _entityIndex);

        bool                                AddAtHidingSpot(EntityId _id);
        bool                                RemoveFromHidingSpot(EntityId _id);

        bool                                GetTargetWorldPosition(EntityId _entityId, out Vector3 _position);
        bool                                Contains(EntityId _entityId);
        /// <summary>
        /// This overload takes an index and returns void, so unlike the EntityId overload above it
        /// gives no result telling whether a position was found; the flag chooses whether the
        /// position is sampled.
        /// </summary>
        void                                GetTargetWorldPosition(int _entityIndex, bool _sample, out Vector3 _position);
        Vector3                             CalcCurrentMemberCenter();
        void                                HighlightAllMembers(bool _on);

        /// <summary>
        /// Recomputes which position index each member holds.
        /// </summary>
        void                                ReassignPositionIndices();

        /// <summary>
        /// Turns on or off the request for members to be updated every frame.
        /// </summary>
        void                                DemandMemberFrameUpdate(bool _demand);

        bool                                GetMemberInfo(EntityId _id, out MemberInfo _memberInfo);
    }
}
