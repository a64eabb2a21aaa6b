/*
 * Places a lure area along the camera's horizontal view direction and, turn by turn, draws nearby
 * NPCs into a Greedy condition. Apply builds one EffectInstance, whose constructor picks the area
 * centre, lays out the zones and registers a crowd hotspot. Each turn, Update ranks eligible NPCs
 * by path length and gives each one a free zone, a Greedy buff and the Greedy condition, until the
 * throw-target budget is spent. Each lured NPC's payload references the instance, and
 * FindNewTarget and ReachedTarget move that payload between zones.
 */
using Assets.Scripts.Crowd;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class GreedyAreaSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where TPayload : ISkillPayload
        where T : ISkillsCarrier
    {
        public GreedyAreaSkillEffect(IRule _owner, ETargetSource _targetSource)
            : base(EEffectType.GreedyArea, _owner, _targetSource)
        {
        }


        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            var entity = TargetEntityId.GetEntity<IPositionEntity>();
            return new EffectInstance(this, entity, _stats);
        }


        /// <summary>
        /// Flattens the main camera's forward vector onto the ground plane and normalises it; for
        /// example (0, -0.6, 0.8) becomes (0, 0, 0.8) and then (0, 0, 1). When the flattened length
        /// is 0.001 or less, world forward is used instead of dividing by near zero.
        /// </summary>
        public static Vector3 ComputeZoneDirection()
        {
            UnityEngine.Camera mainCamera = UnityEngine.Camera.main;
            Vector3 forward = mainCamera.transform.forward;
            forward.y = 0.0f;

            float forwardScale = forward.magnitude;
            if (forwardScale > 0.001f)
            {
                forward /= forwardScale;
            }
            else
            {
                forward = Vector3.forward;
            }

            return forward;
        }


        /// <summary>
        /// One running greedy area: it holds the centre, the zones and the per-turn candidate list
        /// that SkillAreaHelper works on through IAreaInstance, and it counts lured NPCs against
        /// the ThrowTargets stat.
        /// </summary>
        protected class EffectInstance : EffectInstanceBase, SkillAreaHelper.IAreaInstance, IGreedyAreaEffectInstance
        {
            /// <summary>
            /// Used both as the search distance when snapping points to the navmesh and as the
            /// margin kept between the area centre and whatever stops the throw.
            /// </summary>
            private const float ScanClamping = 2.0f;
            private const float EdgeDecisionDistance = 3.0f;
            
            private const float EnemyDistanceFactor = 0.7f;
            private const float ZoneRadius = 0.8f;
            private const int ZoneCount = 9;
            private const float CrowdRadius = 4.0f;
            private const EntityTypes.EType TargetType = EntityTypes.EType.NpcCharacter;

            private readonly int m_endTurn;
            private readonly float m_attractRadiusSqr;
            private readonly int m_maxGreedyCount;
            /// <summary>
            /// Counts NPCs lured over the whole lifetime, not those currently greedy, and is never
            /// lowered, so the ThrowTargets budget is never refilled.
            /// </summary>
            private int m_greedyCount;
            private int m_lastTurnUpdate = -1;


            public EffectInstance(GreedyAreaSkillEffect<T, TPayload> _effect, IPositionEntity _entity, IBuffedStatsCollectionHandle _stats)
                : base(_effect)
            {
                int greedyDurationTurns = _stats.Get_int(EStatType.Rule_GreedyDuration);
                float greedyRadius = _stats.Get_float(EStatType.Rule_GreedyAttractionRadius);
                float zoneThrowRange = _stats.Get_float(EStatType.Rule_ThrowRange);

                m_maxGreedyCount = _stats.Get_int(EStatType.Rule_ThrowTargets);
                // Sets AreaCenter, so it must run before FindZones and the hotspot below, which
                // both take the centre from this instance.
                ScanForAreaCenter(_entity, zoneThrowRange);
                m_endTurn = LogicMain.CurrentTurn + greedyDurationTurns;
                // Stored squared so Update can compare it directly with squared distances and
                // squared path lengths.
                m_attractRadiusSqr = greedyRadius * greedyRadius;

                AffectedCharacters = new BBList<SkillAreaHelper.AffectedNpc>();
                SkillAreaHelper.FindZones(this, ZoneCount, ZoneRadius);

                Crowd.Crowd crowd = Crowd.Crowd.Instance;
                // The hotspot's end time adds the greedy duration scaled by 0.1 to the game clock,
                // so 30 turns add 3.0; Radius is the attraction radius, while CrowdRadius sets the
                // trigger radius.
                var hotspotData = new CrowdHotspotData
                {
                    Position = AreaCenter,
                    DynamicWeight = 1.5f,
                    EndTime = LogicMain.CurrentTime + greedyDurationTurns * 0.1f,
                    Radius = greedyRadius,
                    Flee = false,
                    TriggerRadius = CrowdRadius,
                    TriggerDuration = 3.0f,
                    TriggerReactionType = Assets.Scripts.Animation.ReactionType.CoinThrowReaction,
                };

                crowd.AddHotspot(hotspotData);
            }


            /// <summary>
            /// Scans at most once per turn, and every path returns CleanupIfDone, so the instance
            /// ends only when the end turn is reached, whether or not any NPC was lured.
            /// </summary>
            public override bool Update(IRulesCarrier _entity)
            {
                int turn = LogicMain.CurrentTurn;
                if (m_lastTurnUpdate == turn)
                {
                    return true;
                }

                m_lastTurnUpdate = turn;

                // check if nothing to do
                if (m_greedyCount >= m_maxGreedyCount)
                {
                    return CleanupIfDone();
                }

                // scan for affected characters
                Engine.Helpers.ClearIfNotEmpty(AffectedCharacters);

                int count = LogicMain.EntityManager.GetEntityCount(TargetType);
                for (int i = 0; i < count; ++i)
                {
                    var npc = LogicMain.EntityManager.GetEntity<NpcCharacter>(TargetType, i);
                    if (npc.Id == EntityId.InvalidId)
                    {
                        continue;
                    }

                    // The straight-line distance is checked first, so the path query below runs
                    // only for NPCs already inside the radius.
                    float distSqr = npc.Position.DistanceSquared(AreaCenter);
                    if (distSqr >= m_attractRadiusSqr)
                    {
                        continue;
                    }

                    if (!MayGetGreedy(npc))
                    {
                        continue;
                    }

                    // DummyPath is shared scratch in SkillAreaHelper and is read right after this
                    // call, so no other path query may come between the two.
                    if (!SkillAreaHelper.CouldPotentiallyReachArea(this, npc))
                    {
                        continue;
                    }

                    // The path must be shorter than the radius: with a radius of 5 (25 squared), a
                    // 6-unit path (36) is dropped.
                    float length = SkillAreaHelper.DummyPath.CalculateLength();
                    if (length * length >= m_attractRadiusSqr)
                    {
                        continue; // No overlap with the skill's area
                    }

                    if (npc is EnemyCharacter)
                    {
                        // A 4-unit path for an enemy is recorded as 2.8.
                        length *= EnemyDistanceFactor; // Encourage enemies to prefer distraction over normal alarm
                    }

                    AffectedCharacters.Add(new SkillAreaHelper.AffectedNpc(npc, length));
                }

                if (AffectedCharacters.Count <= 0)
                {
                    return CleanupIfDone();
                }

                AffectedCharacters.Sort();

                // Remaining budget capped by the candidates found: with 3 allowed, 1 used and 5
                // found, 2 are lured; the Max keeps the count from going negative.
                int actualCount = Mathf.Min(m_maxGreedyCount - m_greedyCount, AffectedCharacters.Count);
                actualCount = Mathf.Max(actualCount, 0);

                for (int i = 0; i < actualCount; ++i)
                {
                    // Stops when no free zone is left; the remaining candidates can be tried again
                    // on a later turn.
                    int freeZoneIdx = SkillAreaHelper.FindRandomZoneIdx(this);
                    if (freeZoneIdx < 0)
                    {
                        break;
                    }

                    // Counted only once a zone is secured, so a failed zone search does not use up
                    // the budget.
                    ++m_greedyCount;

                    SkillAreaHelper.AffectedNpc elem = AffectedCharacters[i];
                    NpcCharacter npc1 = elem.Npc;
                    CharacterCondition characterCondition = npc1.CharacterStateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;
                    GreedyConditionState.Payload payload = characterCondition.GetPayload<GreedyConditionState.Payload>(EStateType.CharacterCondition_Greedy);
                    // The payload stores this instance and the starting zone; CleanupIfDone later
                    // finds lured NPCs by comparing that reference.
                    payload.Set(this, freeZoneIdx);

                    // The buff lasts until the end turn: at turn 12 with an end turn of 20, it
                    // runs 8 turns.
                    var buff = new AdditiveNumberBuff(EBuffType.Greedy, m_endTurn - turn, 1.0f);
                    npc1.Buffs.AddBuff(buff);

                    // An alarmed NPC is forced back to Unaware before the condition change; other
                    // awareness states are left as they are.
                    if (npc1.StateMachines is ICharacterAwarenessCarrier carrier)
                    {
                        EStateType currentState = carrier.CharacterAwareness.CurrentStateType;
                        if (currentState == EStateType.CharacterAwareness_Alarmed)
                        {
                            carrier.CharacterAwareness.ChangeStateForced(EStateType.CharacterAwareness_Unaware);
                        }
                    }

                    characterCondition.ExternalChange(EStateType.CharacterCondition_Greedy);
                }

                return CleanupIfDone();
            }


            public override void Abort(IRulesCarrier _entity)
            {
            }


            /// <summary>
            /// Picks the next zone and a walk target for a greedy NPC, keeping the zone being left
            /// in ZoneIdxPrev so ReachedTarget can free it. Zone 0 is the inner zone and 1 to
            /// Count-1 form a ring. From the inner zone, a random outer zone is chosen. From an
            /// outer zone, a random choice is made among its two ring neighbours and the inner
            /// zone, keeping only those CanReachZone allows.
            /// </summary>
            public void FindNewTarget(GreedyConditionState.Payload _payload)
            {
                _payload.ZoneIdxPrev = _payload.ZoneIdxCurrent;

                int newTargetZoneIdx = _payload.ZoneIdxPrev;
                // Check for inner or outer zone
                if (newTargetZoneIdx == 0)
                {
                    // Inner zone always goes to an outer zone
                    newTargetZoneIdx = SkillAreaHelper.FindRandomZoneIdx(this, 1, Zones.Count - 1, newTargetZoneIdx);

                    // None found, reach the nearest zone. This should not happen!
                    if (newTargetZoneIdx < 0)
                    {
                        newTargetZoneIdx = _payload.ZoneIdxCurrent;
                    }
                }
                else
                {
                    // Prefer outer zones as target zone - Get a list of viable outer zone connections
                    int[] viableConnections = new int[3];
                    int viableConnectionCount = 0;

                    // Ring neighbours wrap past index 0: with 9 zones, zone 1's previous zone is 8
                    // and zone 8's next zone is 1.
                    int prevZone = newTargetZoneIdx > 1 ? newTargetZoneIdx - 1 : (Zones.Count - 1);
                    if (SkillAreaHelper.CanReachZone(this, prevZone, newTargetZoneIdx))
                    {
                        viableConnections[viableConnectionCount] = prevZone;
                        viableConnectionCount++;
                    }

                    int nextZone = newTargetZoneIdx < (Zones.Count - 1) ? (newTargetZoneIdx + 1) : 1;
                    if (SkillAreaHelper.CanReachZone(this, nextZone, newTargetZoneIdx))
                    {
                        viableConnections[viableConnectionCount] = nextZone;
                        viableConnectionCount++;
                    }

                    // Fallback - inner zone is also allowed
                    if (SkillAreaHelper.CanReachZone(this, 0, newTargetZoneIdx))
                    {
                        viableConnections[viableConnectionCount] = 0;
                        viableConnectionCount++;
                    }

                    // Pick one
                    if (viableConnectionCount > 0)
                    {
                        // With no viable connection, the NPC keeps its current zone and only gets
                        // a new point inside it.
                        newTargetZoneIdx = viableConnections[LogicMain.Random.Rand(0, viableConnectionCount - 1)];
                        Zones[newTargetZoneIdx].IsFree = false;
                    }
                }

                _payload.ZoneIdxCurrent = newTargetZoneIdx;

                // A random point within the zone's radius on the ground plane, snapped to the
                // walkable navmesh if one lies within ScanClamping; otherwise the raw point is
                // kept.
                Vector2 dir = UnityEngine.Random.insideUnitCircle * Zones[newTargetZoneIdx].Radius;
                _payload.Target = Zones[newTargetZoneIdx].Position + new Vector3(dir.x, 0.0f, dir.y);
                if (NavMesh.SamplePosition(_payload.Target, out var hit, ScanClamping, SkillAreaHelper.WalkableMask))
                {
                    _payload.Target = hit.position;
                }
            }


            /// <summary>
            /// Releases the zone the NPC has just left; resetting ZoneIdxPrev to -1 makes a second
            /// call for the same move do nothing.
            /// </summary>
            public void ReachedTarget(GreedyConditionState.Payload _payload)
            {
                if (_payload.ZoneIdxPrev < 0)
                {
                    // No zone assigned
                    return;
                }

                // If the NPC stayed in the same zone, that zone is still occupied and is not
                // freed.
                if (_payload.ZoneIdxPrev != _payload.ZoneIdxCurrent)
                {
                    // Mark prev zone as free
                    Zones[_payload.ZoneIdxPrev].IsFree = true;
                }

                _payload.ZoneIdxPrev = -1;
            }




            /// <summary>
            /// An NPC qualifies only with condition stats, when not already greedy, not ignoring
            /// coins, not knowingly in combat, not a spider or drone robot, and only while its
            /// condition state machine allows a change.
            /// </summary>
            private static bool MayGetGreedy(NpcCharacter _npc)
            {
                if (!(_npc.CharacterStats is ICharacterConditionStats))
                {
                    return false;
                }

                if (_npc.CharacterStats.Get_int(EStatType.Character_Condition_IsGreedy) > 0)
                {
                    return false;
                }

                if (_npc.NpcStats.Get_bool(EStatType.Npc_IgnoreCoins))
                {
                    return false;
                }

                // Check: Awareness state - Knowingly in combat
                if (_npc.GetKnowinglyInCombat())
                {
                    return false;
                }

                if (_npc.NpcDefinition.Definition.Category == AcierProtocol.ENpcCategory.Content_Enemy_Robot_Spider ||
                    _npc.NpcDefinition.Definition.Category == AcierProtocol.ENpcCategory.Content_Enemy_Robot_Drone)
                {
                    return false;
                }

                var condition = _npc.CharacterStateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;
                return condition.IsStateChangeAllowed;
            }


            /// <summary>
            /// Returns true while the end turn is still ahead. After that, it resets the Greedy
            /// payload of every NPC whose payload points at this instance, leaves other areas'
            /// payloads alone, and returns false.
            /// </summary>
            private bool CleanupIfDone()
            {
                if (m_endTurn > LogicMain.CurrentTurn)
                {
                    return true;
                }

                int count = LogicMain.EntityManager.GetEntityCount(TargetType);
                for (int i = 0; i < count; ++i)
                {
                    var npc = LogicMain.EntityManager.GetEntity<NpcCharacter>(TargetType, i);
                    if (!(npc.StateMachines is ICharacterConditionCarrier carrier))
                    {
                        continue;
                    }

                    var payload = carrier.CharacterCondition.GetPayload<GreedyConditionState.Payload>(EStateType.CharacterCondition_Greedy);
                    if (payload.AreaInstance == this)
                    {
                        payload.Reset();
                    }
                }
                
                return false;
            }


            /// <summary>
            /// Finds where the throw lands along the camera direction, trying the navmesh first and
            /// falling back to static colliders.
            /// </summary>
            private void ScanForAreaCenter(IPositionEntity _entity, float _throwRange)
            {
                Vector3 throwDir = ComputeZoneDirection();

                Vector3 raycastPos = _entity.Position;
                // The start point is snapped onto the navmesh when one lies within ScanClamping,
                // so the navmesh raycast below starts on the mesh.
                if (NavMesh.SamplePosition(raycastPos, out SkillAreaHelper.DummyHit, ScanClamping, NavMeshLayers.WalkableLayerMaskPreset))
                {
                    raycastPos = SkillAreaHelper.DummyHit.position;
                }

                // First raycast on navmesh, because the nav mesh is a bit above the actual surface, but NOT ON the chair / table
                if (NavigationHelper.SafeRaycast(raycastPos, raycastPos + throwDir * (_throwRange + ScanClamping), ref SkillAreaHelper.DummyHit, NavMeshLayers.WalkableLayerMaskPreset))
                {
                    // With a throw range of 10, a navmesh edge at 7 gives a distance of 5. An edge
                    // at 2.5 is too close, so the physics raycast below is used, as it also is
                    // when the navmesh raycast hits nothing.
                    float throwDist = Vector3.Distance(raycastPos, SkillAreaHelper.DummyHit.position);
                    if (throwDist > EdgeDecisionDistance)
                    {
                        throwDist = Mathf.Min(throwDist - ScanClamping, _throwRange);
                        throwDist = Mathf.Max(ScanClamping, throwDist);

                        AreaCenter = _entity.Position + Vector3.up + throwDir * throwDist;
                        return;
                    }
                }

                // Raised one unit off the ground. With a range of 10, a wall at 4 gives a distance
                // of 2, and any closer hit still gives the 2-unit minimum.
                raycastPos = _entity.Position + Vector3.up;
                if (Physics.Raycast(raycastPos, throwDir, out SkillAreaHelper.DummyRayHit, _throwRange + ScanClamping, (int)Layers.StaticCollidersLayersMaskPreset))
                {
                    float throwDist = Vector3.Distance(raycastPos, SkillAreaHelper.DummyRayHit.point);
                    throwDist = Mathf.Min(throwDist - ScanClamping, _throwRange);
                    throwDist = Mathf.Max(ScanClamping, throwDist);
                    AreaCenter = raycastPos + throwDir * throwDist;
                }
                else
                {
                    AreaCenter = raycastPos + throwDir * _throwRange;
                }
            }
            


            public BBList<SkillAreaHelper.AffectedNpc> AffectedCharacters { get; set; }

            /// <summary>
            /// Index 0 is the inner zone and the rest form the ring that FindNewTarget walks;
            /// IsFree marks whether a zone is taken.
            /// </summary>
            public BBList<SkillAreaHelper.Zone> Zones { get; set; }

            public bool[,] ZoneConnections { get; set; }

            public Vector3 AreaCenter { get; set; }
        }
    }
}
