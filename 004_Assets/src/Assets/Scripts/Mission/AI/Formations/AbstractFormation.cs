/*
 * Keeps a capped group of entities arranged around a parent entity. A subclass fills local slot
 * offsets and members are stored in a list. Each member's list index maps to a slot, and the
 * parent's current rotation and position turn that slot's offset into a world target. Init must
 * run before members are used, because it creates the member list and slot arrays; changing
 * MaxCount rebuilds the arrays and offsets. ReassignPositionIndices greedily rematches members to
 * free slots, a single hiding spot holds one extra entity aimed at the parent position, and a
 * counted demand switches per-frame surrogate updates for members.
 */
using System;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Motion;
using static Assets.Scripts.Mission.Logic.Components.Highlight;
using SolraDor;
using SolraDor.Debug;
using UnityEngine;
using SharedBaseLib.System;
using Assets.Scripts.Mission.Motion.WithoutAgent;
using SharedBaseLib.Core;
using static Assets.Scripts.Mission.Definitions.PatrolData;

namespace Assets.Scripts.Mission.AI.Formations {
    public abstract class AbstractFormation : IFormation {
        /// <summary>
        /// Slot index given to the first listed member in ReassignPositionIndices when the leader
        /// slot is fixed.
        /// </summary>
        private const int LeaderSlot = 1;

        /// <summary>
        /// Slot offsets in the parent's local space, one per slot, written by
        /// CalculateLocalPositions and turned into world positions by GetSlotWorldPosition.
        /// </summary>
        protected UnityEngine.Vector3[] m_positions;
        protected BBList<MemberInfo> m_entities;
        /// <summary>
        /// Maps a member's index in m_entities to its slot; it starts as the identity and only
        /// ReassignPositionIndices rewrites it, so after a removal shifts the list the old mapping
        /// applies to the shifted indices until that runs.
        /// </summary>
        protected int[] m_entityIndexToSlot;

        /// <summary>
        /// Slot count used until MaxCount is set; the member list's initial capacity comes from
        /// whatever value this holds at the first reset.
        /// </summary>
        private int m_maxCount = 4;
        protected EntityId m_parentId = EntityId.InvalidId;
        /// <summary>
        /// Holds the single hiding-spot entity; the same object is re-initialised rather than
        /// replaced when the entity changes.
        /// </summary>
        private MemberInfo m_entityAtHindingSpot = new MemberInfo();
        /// <summary>
        /// Reverse map from slot to member index, with -1 meaning a free slot, rebuilt on each
        /// ReassignPositionIndices call.
        /// </summary>
        private int[] m_slotToEntityIndex;
        private bool m_fixedLeaderSlot;
        /// <summary>
        /// Number of outstanding per-frame update demands; members are kept demanded while it is
        /// above zero.
        /// </summary>
        private int m_demandFrameUpdateCount;

        /// <summary>
        /// Implementations fill m_positions, which already has MaxCount entries when this is
        /// called.
        /// </summary>
        protected abstract void CalculateLocalPositions();

        #region IFormation members
        public int MaxCount {
            get { return m_maxCount; }
            set {
                // Only a real change rebuilds, since rebuilding reallocates the slot arrays,
                // resets the slot mapping and may reroll random offsets.
                if (value != m_maxCount) {
                    m_maxCount = value;
                    ResetAndCalculateLocalPositions();
                }
            }
        }

        public int MemberCount {
            get { return m_entities.Count; }
        }

        public bool Full {
            get { return MemberCount >= MaxCount; }
        }

        public float MaxExtend { get; private set; }

        public float MaxDeviation { get; private set; }

        public BBList<MemberInfo> Entities { get { return m_entities; } }

        public EntityId EntityAtHidingSpot {
            get { return m_entityAtHindingSpot.m_id; }
            // Assigning re-inits the shared MemberInfo, so its target approacher is reset as well.
            protected set { m_entityAtHindingSpot.Init(value); }
        }

        public MemberInfo EntityAtHidingSpotInfo {
            get { return m_entityAtHindingSpot; }
        }

        /// <summary>
        /// Must be called before Add, Contains and the other member queries, because the member
        /// list is created in the reset it triggers.
        /// </summary>
        public void Init(EntityId _parentId, float _maxExtend, float _maxDeviation, bool _fixedLeaderSlot) {
            m_parentId = _parentId;
            MaxExtend = _maxExtend;
            MaxDeviation = _maxDeviation;
            m_fixedLeaderSlot = _fixedLeaderSlot;
            ResetAndCalculateLocalPositions();
        }

        public bool Add(EntityId _entityId) {
            bool unusedNewlyAdded;
            return Add(_entityId, out unusedNewlyAdded);
        }

        /// <summary>
        /// Returns true when the entity is a member afterwards, whether newly added or already
        /// present; false only when it is absent and the formation is full. Every successful call
        /// stamps the member with the current turn, which shields it from a low-priority Remove in
        /// the same turn.
        /// </summary>
        public bool Add(EntityId _entityId, out bool _newlyAdded) {
            _newlyAdded = false;
            var contained = Contains(_entityId);
            MemberInfo info = null;
            if (!contained && !Full) {
                info = new MemberInfo();
                info.Init(_entityId);
                m_entities.Add(info);
                // A new member joins an active demand so it matches the members switched on
                // earlier by DemandMemberFrameUpdate.
                if (m_demandFrameUpdateCount > 0) {
                    Assets.Scripts.Mission.Motion.WithoutAgent.Helper.DemandNavAgentSurrogateFrameUpdate(_entityId, true);
                }
                contained = true;
                _newlyAdded = true;
            }
            if (contained) {
                if (info == null) {
                    // The entity was already present, so the lookup finds its existing entry.
                    GetMemberInfo(_entityId, out info);
                }

                info.UpdateAddTurn();
            }
            return contained;
        }

        public void Remove(EntityId _entityId) {
            bool unusedNewlyAdded;
            Remove(_entityId, out unusedNewlyAdded, false);
        }

        /// <summary>
        /// Removes the first entry with this id. With _lowPrio set, a member added or re-added
        /// during the current turn is kept and _newlyRemoved stays false, so an Add in the same
        /// turn wins over a low-priority removal.
        /// </summary>
        public void Remove(EntityId _entityId, out bool _newlyRemoved, bool _lowPrio) {
            _newlyRemoved = false;
            var count = m_entities.Count;
            for (int i = 0; i < count; i++) {
                var memberInfo = m_entities[i];
                if (memberInfo.m_id == _entityId) {
                    bool current = memberInfo.AddTurn == LogicMain.CurrentTurn;
                    if (!current || !_lowPrio) {
                        m_entities.RemoveAt(i);
                        _newlyRemoved = true;
                    }
                    break;
                }
            }

            // Only an entity that was really removed has its demand released, matching the demand
            // made for it when it joined or when demands began.
            if (_newlyRemoved && m_demandFrameUpdateCount > 0) {
                Assets.Scripts.Mission.Motion.WithoutAgent.Helper.DemandNavAgentSurrogateFrameUpdate(_entityId, false);
            }
        }

        public bool AddAtHidingSpot(EntityId _id) {
            // The spot holds one entity; a second add fails even for the same id until
            // RemoveFromHidingSpot frees it.
            if (EntityAtHidingSpot != EntityId.InvalidId) {
                return false;
            }
            EntityAtHidingSpot = _id;
            return true;
        }

        public bool RemoveFromHidingSpot(EntityId _id) {
            if (EntityAtHidingSpot == _id) {
                EntityAtHidingSpot = EntityId.InvalidId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// On every false return _position still holds the parent position. Members are looked up
        /// by list index and mapped to a slot, and the result is snapped to the nav mesh only when
        /// the entity is attached.
        /// </summary>
        public bool GetTargetWorldPosition(EntityId _entityId, out Vector3 _position) {
            _position = m_parentId.GameEntity.Position;
            if (!_entityId.IsValid) {
                return false;
            }
            var hiding = _entityId == this.EntityAtHidingSpot;
            if (hiding) {
                this.GetHidingSpotTargetWorldPosition(out _position);
                return true;
            }
            var entityIndex = -1;
            if (!GetEntityIndex(_entityId, out entityIndex)) {
                return false;
            }
            GetTargetWorldPosition(entityIndex, _entityId.GameEntity.IsAttached, out _position);
            return true;
        }

        public void GetHidingSpotTargetWorldPosition(out Vector3 _position) {
            _position = m_parentId.GameEntity.Position;
        }

        /// <summary>
        /// Averages member positions and falls back to the parent position for an empty formation;
        /// members at (0,0,0) and (2,0,4) give (1,0,2).
        /// </summary>
        public Vector3 CalcCurrentMemberCenter() {
            var count = m_entities.Count;
            if (count == 0) {
                return m_parentId.GameEntity.Position;
            }
            var position = Vector3.zero;
            for (int i = 0; i < count; i++) {
                var id = m_entities[i].m_id;
                if (id != EntityId.InvalidId) {
                    position += id.GameEntity.Position;
                }
            }
            position = position / count;
            return position;
        }

        public bool Contains(EntityId _entityId) {
            var count = m_entities.Count;
            for (int i = 0; i < count; i++) {
                var memberInfo = m_entities[i];
                if (memberInfo.m_id == _entityId) {
                    return true;
                }
            }
            return false;
        }

        public bool GetEntityIndex(EntityId _entityId, out int _entityIndex) {
            var count = m_entities.Count;
            for (int i = 0; i < count; i++) {
                var memberInfo = m_entities[i];
                if (memberInfo.m_id == _entityId) {
                    _entityIndex = i;
                    return true;
                }
            }
            _entityIndex = -1;
            return false;
        }


        /// <summary>
        /// Reference-counted: members are notified only when the count crosses between zero and
        /// positive. For example 0→1 demands every member, 1→2 and 2→1 do nothing, and 1→0 releases
        /// every member.
        /// </summary>
        public void DemandMemberFrameUpdate(bool _demand) {
            var oldHasDemands = this.m_demandFrameUpdateCount > 0;
            this.m_demandFrameUpdateCount = _demand ? this.m_demandFrameUpdateCount + 1 : this.m_demandFrameUpdateCount - 1;
            var newHasDemands = this.m_demandFrameUpdateCount > 0;
            if (oldHasDemands != newHasDemands) {
                var count = m_entities.Count;
                for (int i = 0; i < count; i++) {
                    var entityId = m_entities[i].m_id;
                    Assets.Scripts.Mission.Motion.WithoutAgent.Helper.DemandNavAgentSurrogateFrameUpdate(entityId, _demand);
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps the existing member list but reallocates all slot arrays at the current MaxCount,
        /// so any earlier slot assignment is lost and members map to slots by identity until
        /// ReassignPositionIndices runs.
        /// </summary>
        protected void ResetAndCalculateLocalPositions() {
            if (m_entities == null) {
                m_entities = new BBList<MemberInfo>(this.MaxCount);
            }
            m_positions = new Vector3[MaxCount];
            m_slotToEntityIndex = new int[MaxCount];
            m_entityIndexToSlot = new int[MaxCount];
            for (int i = 0; i < MaxCount; i++) {
                m_entityIndexToSlot[i] = i;
            }
            CalculateLocalPositions();
        }

        /// <summary>
        /// With one member the target is the parent itself rather than a slot; otherwise the
        /// member's assigned slot is used. If sampling finds no nav mesh point, the unsampled
        /// position is kept.
        /// </summary>
        public void GetTargetWorldPosition(int _entityIndex, bool _sample, out Vector3 _position) {
            if (MemberCount == 1) {
                // the member is at the parent position, e.g. already close to target.
                _position = m_parentId.GameEntity.Position;
            }
            else {
                var thisSlot = m_entityIndexToSlot[_entityIndex];
                GetSlotWorldPosition(thisSlot, out _position);
            }
            NavMeshHit hit;
            if (_sample && NavigationHelper.CascadingSamplePosition(_position, out hit, NavMeshLayers.WalkableLayerMaskPreset)) {
                _position = hit.position;
            }
        }

        public void HighlightAllMembers(bool _on) {
            var count = m_entities.Count;
            for (int i = 0; i < count; i++) {
                var id = m_entities[i].m_id;
                if (id != EntityId.InvalidId) {
                    if (_on) {
                        id.GameEntity.Highlight.SetMode(EHighlightLayer.Hiding, ESelectionMode.Hiding);
                    }
                    else {
                        id.GameEntity.Highlight.RemoveMode(EHighlightLayer.Hiding);
                    }
                }
            }
        }

        /// <summary>
        /// Greedy matching in list order: each member takes the nearest still-free slot by
        /// straight-line distance from its current position, except that a fixed-leader formation
        /// puts the first member in LeaderSlot. Earlier members get first pick, so the total
        /// distance is not necessarily the smallest possible.
        /// </summary>
        public void ReassignPositionIndices() {
            var count = this.MemberCount;
            if (count < 2) {
                // one is fixed only
                return;
            }
            // Mark every slot free before matching.
            for (int i = 0; i < this.MaxCount; i++) {
                m_slotToEntityIndex[i] = -1;
            }

            for (int i = 0; i < this.MemberCount; i++) {
                var id = m_entities[i].m_id;

                var entityPosition = id.GameEntity.Position;
                var minDist2Position = float.MaxValue;
                var slotIndex = -1;
                // The leader's slot is claimed before any other member searches, so later members
                // skip it.
                if (i == 0 && this.m_fixedLeaderSlot) {
                    slotIndex = LeaderSlot;
                } else {
                    for (int j = 0; j < this.MaxCount; j++) {
                        if (m_slotToEntityIndex[j] < 0) {
                            Vector3 slotPosition;
                            GetSlotWorldPosition(j, out slotPosition);
                            var delta = slotPosition - entityPosition;
                            var distance = delta.magnitude;
                            if (distance < minDist2Position) {
                                minDist2Position = distance;
                                slotIndex = j;
                            }
                        }
                    }
                }
                m_slotToEntityIndex[slotIndex] = i;
            }
            // Inverts the slot table into the member-to-slot table; free slots are skipped, and
            // entries past the member count keep their previous values.
            for (int j = 0; j < this.MaxCount; j++) {
                var index = m_slotToEntityIndex[j];
                if (index >= 0) {
                    m_entityIndexToSlot[index] = j;
                }
            }
        }

        /// <summary>
        /// Never yields null: on a miss it returns false with a new MemberInfo holding an invalid
        /// id, which is not part of the formation.
        /// </summary>
        public bool GetMemberInfo(EntityId _id, out MemberInfo _memberInfo) {
            var count = m_entities.Count;
            for (int i = 0; i < count; i++) {
                _memberInfo = m_entities[i];
                if (_memberInfo.m_id == _id) {
                    return true;
                }
            }
            _memberInfo = new MemberInfo();
            _memberInfo.Init(EntityId.InvalidId);
            return false;
        }

        #region helpers
        /// <summary>
        /// Rotates the local offset by the parent's rotation and adds the parent's position, so
        /// slots follow the parent as it moves and turns.
        /// </summary>
        private void GetSlotWorldPosition(int _slot, out Vector3 _position) {
            var worldDelta = this.m_parentId.GameEntity.Rotation * m_positions[_slot];
            _position = this.m_parentId.GameEntity.Position + worldDelta;
        }
        #endregion
    }

    /// <summary>
    /// Places slots on a circle around the parent, each with optional random jitter.
    /// </summary>
    public class FormationCircle : AbstractFormation {
        private const float DeviationThreshold = 0.01f;
        private const float FactorHalfExtend = 0.5f;

        protected override void CalculateLocalPositions() {
            // Deviation at or below the threshold counts as none, so slots stay exactly on the
            // circle.
            var useDeviation = this.MaxDeviation > DeviationThreshold;
            var degreesPerStep = 360f / (float) MaxCount;
            // Centres the angle range on forward: with MaxCount 4 the step is 90 and the start is
            // -135.
            var startAngle = -degreesPerStep * (float) (MaxCount - 1)/2f;
            var z = 1f;
            var stepNumber = 0f;
            var numberCount = 0;
            for (int i = 0; i < MaxCount; i++) {
                var quaternion = Quaternion.AngleAxis(startAngle + z*stepNumber*degreesPerStep, Vector3.up);
                var extend = FormationCircle.FactorHalfExtend*MaxExtend; // take it from full diameter to have a radius here
                m_positions[i] = quaternion*(Vector3.forward*extend);
                if (useDeviation) {
                    // Random offset inside a disc of radius MaxDeviation in the local horizontal
                    // plane, rerolled on each recalculation.
                    var tmp = UnityEngine.Random.insideUnitCircle*MaxDeviation;
                    // position is local
                    m_positions[i].x += tmp.x;
                    m_positions[i].z += tmp.y;
                }
                // After an even slot the step number grows, after an odd one the direction flips;
                // with MaxCount 4 this gives -135, -45, -225 and -315 degrees, four distinct
                // directions.
                if (numberCount == 1) {
                    // switch direction and don't increment number
                    z *= -1f;
                    numberCount = 0;
                } else {
                    stepNumber += 1f;
                    numberCount++;
                }
            }
        }
    }
}
