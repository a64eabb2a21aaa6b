/*
 * Moves a patrol group along a route of waypoints, one turn update at a time. OnRegistered builds
 * the formation from the MissionNpcFormation on the parent object. OnActivate loads the main
 * route, places the patrol and its spawned members on the current waypoint, and queues evaluation
 * of the start waypoint. Each DoTurnUpdate first handles leaving and despawning, sidetrack
 * timeouts and pending reloads. It then steps the PatrolTargetApproacher until the members arrive
 * or the time budget is used, idling or advancing to the next waypoint on arrival. A sidetrack is
 * a one-waypoint route swapped in for the main route, with the main-route indices saved on entry
 * and restored by StopSidetrack.
 */
using System;
using System.Linq;
using Assets.Scripts.Mission.AI.Formations;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SharedEnvironmentLib;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Motion.WithoutAgent;
using Assets.Scripts.Mission.Utilities;
using AcierProtocol;
using SharedBaseLib.System;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class Patrol : TurnUpdateableComponent, IComponent, IIconPositionCarrier
    {
        #region Constants

        /// <summary>
        /// Squared XZ distance (1 unit) between the member center and the exit waypoint; below it,
        /// a leaving patrol despawns in HandleLeaveAndDespawn.
        /// </summary>
        public const float CloseToWaypointDeviationSqr = 1.0f;

        /// <summary>
        /// Added to the waypoint index to step backwards; multiplying the current direction by this
        /// value flips it.
        /// </summary>
        public const int IterationDirectionDown = -1;

        public const int IterationDirectionUp = 1;

        /// <summary>
        /// Icon priorities for a patrol's head icon; approach icons use 5 like the other approach icons.
        /// </summary>
        public static class EIconMaterialPriority
        {
            public const int EIMP_HighPriority = 5;
        }

        /// <summary>
        /// Squared member deviation that counts as being at a waypoint: 1.0 means within 1 unit,
        /// and the Shocked value 4.0 means within 2 units.
        /// </summary>
        private const float CloseToWayPointDistanceSqrDefault = 1.0f;

        private const float CloseToWayPointDistanceSqrShocked = 4.0f;

        private const int FollowAttachedIntervalTurns = 1;

        private const int FollowNotAttachedIntervalTurns = 9;

        private const int IdleAttachedIntervalTurns = 11;

        private const int IdleNotAttachedIntervalTurns = 19;

        /// <summary>
        /// Upper bound on approacher steps within one DoTurnUpdate.
        /// </summary>
        private const int MaxApproacherUpdateIterations = 6;

        /// <summary>
        /// Squared distance (0.1 units) below which the patrol is not turned toward its waypoint,
        /// avoiding a near-zero look direction.
        /// </summary>
        private const float DeltaSqrTurnThreshold = 0.01f;

        #endregion

        #region Public API (and API-/getter-related properties)

        #region Constructors

        /// <summary>
        /// Starts in the idling state and creates the single sidetrack waypoint. StartSidetrack
        /// overwrites this waypoint in place rather than replacing it.
        /// </summary>
        public Patrol(IEntity _entity)
            : base(_entity)
        {
            Approacher = new PatrolTargetApproacher(PatrolEntity);
            Idles = true;
            var waypoint = new Waypoint();
            m_sidetrack.Add(waypoint);
        }

        #endregion

        #region Properties

        public PatrolTargetApproacher Approacher { get; private set; }

        public sealed override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.Patrol; }
        } // Priority

        public Assets.Scripts.Mission.Logic.Entities.Patrol PatrolEntity
        {
            get { return (Assets.Scripts.Mission.Logic.Entities.Patrol) Entity; }
        } // PatrolEntity

        public IFormation Formation { get; private set; }

        public MissionNpcFormation MissionData { get; private set; }

        /// <summary>
        /// Check if the Patrol is currently doing a sidetrack.
        /// </summary>
        public bool IsOnSidetrack
        {
            // Reference comparison: the patrol is on a sidetrack exactly when the active route is
            // the m_sidetrack list object.
            get { return CurrentRoute == m_sidetrack; }
        }

        /// <summary>
        /// Return whether the hiding entity should exit through sidetrack.
        /// </summary>
        public bool HidingEntityShouldExit
        {
            get { return IsOnSidetrack && m_sidetrackHidingEntityShouldExit; }
        } // HidingEntityShouldExit

        /// <summary>
        /// Return whether the patrol is idling (either on the waypoint or at hiding spot).
        /// </summary>
        public bool Idles { get; private set; }

        /// <summary>
        /// Returns whether the patrol has attached members.
        /// </summary>
        public bool HasAttachedMembers { get; private set; }

        public EFormationIterationType IterationType
        {
            get { return m_formationIterationType; }
        } // IterationType

        public Vector3 Position
        {
            get { return GameEntity.Position; }
            private set { GameEntity.Position = value; }
        }

        public Quaternion Rotation
        {
            get { return GameEntity.Rotation; }
            private set { GameEntity.Rotation = value; }
        }

        public Vector3 IconPosition
        {
            // Follows the center of the current members rather than the patrol entity's own
            // position.
            get { return Formation.CalcCurrentMemberCenter(); }
        } // IconPosition

        public Waypoint CurrentWaypoint
        {
            // Valid only while CurrentWaypointIndex lies inside the active route; ReloadMainRoute
            // keeps the main route at one entry or more.
            get { return CurrentRoute[CurrentWaypointIndex]; }
        } // CurrentWaypoint

        public Waypoint LastWaypoint
        {
            get { return CurrentRoute[m_lastWaypointIndex]; }
        } // LastWaypoint

        public int WaypointCount
        {
            get { return CurrentRoute.Count; }
        } // WaypointCount

        public EntityId EntityAtHidingSpot
        {
            get { return Formation.EntityAtHidingSpot; }
        } // EntityAtHidingSpot

        /// <summary>
        /// Swapping routes resets both indices to 0, forces formation position indices to be
        /// reassigned on the next update, and schedules an update. Once default speeds exist, it
        /// also takes the reference speed from the new route's first waypoint. Callers that need
        /// other indices, such as StopSidetrack and EvaluateCurrentWaypoint, set them after this
        /// assignment.
        /// </summary>
        public BBList<Waypoint> CurrentRoute
        {
            get { return m_currentRoute; }
            private set
            {
                m_currentRoute = value;
                m_forceReassignPositionIndices = true;
                // This setter also copies the previous index into m_lastWaypointIndex, which the
                // next line overrides with 0.
                CurrentWaypointIndex = 0;
                m_lastWaypointIndex = 0;
                ScheduleTurnUpdate(false);

                if (LogicConstants.AreDefaultSpeedsInitialized)
                {
                    UpdateReferenceSpeed();
                }
            }
        }

        /// <summary>
        /// Return the time left until current idle time will finish.
        /// </summary>
        public float RemainingIdleTime
        {
            get { return m_idleTimer.TimeToFinish; }
        } // RemainingIdleTime

        #endregion

        #region Methods

        /// <summary>
        /// The new iteration type and start are recorded only when no evaluation is already
        /// pending. If this is called twice before the next turn update, the first call's settings
        /// win, although both calls request a reload.
        /// </summary>
        public void TriggerReloadMainRoute(EFormationIterationType _newIterationType, ERouteIterationStart _newRouteIterationStart)
        {
            TriggerReloadMainRoute();
            if (!m_triggerEvaluateWaypoint)
            {
                m_triggerEvaluateWaypoint = true;
                m_formationIterationType = _newIterationType;
                m_reloadIterationStart = _newRouteIterationStart;
            }
        } // TriggerReloadMainRoute

        public void TriggerReloadMainRoute()
        {
            m_triggerReloadRoute = true;
            ScheduleTurnUpdate(false);
        } // TriggerReloadMainRoute

        public override void OnRegistered()
        {
            base.OnRegistered();
            IsActive = true;
            // Needs the MissionNpcFormation on the parent object; its data supplies the leader
            // slot, direction, iteration type and waypoints used later.
            MissionData = GameEntity.GameObjectParent.gameObject.GetComponent<MissionNpcFormation>();
            Formation = FormationFactory.CreateFormation(GameEntity.Id, ((IPatrolDefinitionCarrier) Entity).PatrolDefinition.Definition, MissionData.Data.FixedLeaderSlot);
            // Any other direction value leaves the field at its default, IterationDirectionUp.
            switch (MissionData.Data.IterationDirection)
            {
                case EFormationIterationDirection.down:
                    m_currentDirection = IterationDirectionDown;
                    break;
                case EFormationIterationDirection.up:
                    m_currentDirection = IterationDirectionUp;
                    break;
                default:
                    break;
            }
            m_formationIterationType = MissionData.Data.IterationType;
        } // OnRegister

        public override void DoTurnUpdate(int _deltaTurns)
        {
            // The head icon visibility is refreshed on every update, including after despawn.
            PatrolEntity.HeadIcon.IsVisible = PlayerHelper.AssassinInteraction.CanInteractWithNpc(PatrolEntity.Id);
            // Despawn causes the patrol and all attachments to go away permanently, so ignore further updates
            if (m_despawned || HandleLeaveAndDespawn())
            {
                return;
            }

            // A timeout of -1 means none. Otherwise it counts down by the turns elapsed and ends
            // the sidetrack at 1 or below; for example, 10 minus a 9-turn gap gives 1, so the
            // sidetrack stops on that update.
            if (m_sidetrackTimeout > 0)
            {
                m_sidetrackTimeout -= TurnsSinceTurnUpdate;
                if (m_sidetrackTimeout <= 1)
                {
                    StopSidetrack();
                }
            }

            // Captured before ReloadMainRoute clears the flag, so the approacher still learns that
            // a reload happened in this update.
            bool isTriggerReloadRouteTmp = IsTriggerReloadRoute;
            if (IsTriggerReloadRoute)
            {
                ReloadMainRoute();
            }

            // Runs after the reload so it sees the rebuilt route and m_waypointIndexBeforeReload.
            if (m_triggerEvaluateWaypoint)
            {
                EvaluateCurrentWaypoint();
            }

            var numberMembers = Formation.MemberCount;
            // With no members, this returns before base.DoTurnUpdate and leaves Idles and
            // HasAttachedMembers unchanged; ShouldMembersPerformUpdate then reports false.
            m_membersShouldUpdate = numberMembers != 0;
            if (!m_membersShouldUpdate)
            {
                return;
            }

            var oldDirection = m_currentDirection;
            var arrivedAtWaypoint = false;
            var hasAttachedMembers = false;
            // Time budget shared by the approacher steps: elapsed time capped at 0.1 per interval
            // turn, so an 11-turn interval allows at most 1.1. The approacher consumes it through
            // the ref parameter.
            var deltaTime = Mathf.Min(TimeSinceTurnUpdate, TurnUpdateIntervalTurns * 0.1f);
            // The loop repeats only while the approacher reports no target reached, time remains,
            // and the current waypoint is not a warp target.
            for (var i = 0; i < MaxApproacherUpdateIterations; i++)
            {
                bool reachedTarget;
                Approacher.DoTurnUpdate(IsOnSidetrack && m_sidetrackApproachMovingTarget, isTriggerReloadRouteTmp, out reachedTarget, out hasAttachedMembers, ref deltaTime);

                // Arrival needs both the approacher's reached flag and the closest member within
                // the squared threshold for the waypoint's idle category.
                var closeToWaypoint = Approacher.MinMemberDeviationSqr < CloseToWayPointDistance(CurrentWaypoint.IdleCategory);
                arrivedAtWaypoint = reachedTarget && closeToWaypoint;
                if (arrivedAtWaypoint)
                {
                    // HandleBeingAtWaypoint returns true while the patrol stays idle here and
                    // false once it has moved to the next waypoint. From here on,
                    // arrivedAtWaypoint therefore means "idling at the waypoint".
                    arrivedAtWaypoint = HandleBeingAtWaypoint();
                }

                if (arrivedAtWaypoint || reachedTarget || deltaTime <= MathHelper.Epsilon || CurrentWaypoint.WarpTarget)
                {
                    break;
                }
            } // for

            // HasAttachedMembers still holds the previous update's value at this point. Rotation
            // is forced after a route swap, after a direction flip, or when an idling patrol has
            // just started moving.
            var forceRotationUpdate = HasAttachedMembers && (m_forceReassignPositionIndices || oldDirection != m_currentDirection || (!arrivedAtWaypoint && Idles));
            if (forceRotationUpdate)
            {
                var vecToWayPoint = CurrentWaypoint.Position - Position;
                if (vecToWayPoint.sqrMagnitude > DeltaSqrTurnThreshold)
                {
                    Rotation = Quaternion.LookRotation(vecToWayPoint);
                }
            }

            // Position indices are reassigned after a forced rotation or when the member count
            // changed since the last reassignment; this also clears the route-swap request.
            if (forceRotationUpdate || numberMembers != m_lastMemberCount)
            {
                m_lastMemberCount = numberMembers;
                m_forceReassignPositionIndices = false;
                Formation.ReassignPositionIndices();
            }

            // The interval is rechosen only when the idle or attached state changes. With attached
            // members, an update is scheduled with false; when moving alone, it is scheduled with
            // true.
            if (arrivedAtWaypoint != Idles || hasAttachedMembers != HasAttachedMembers)
            {
                CalcNumberTurnsBetweenUpdates(arrivedAtWaypoint, hasAttachedMembers);
                // When someone is around the patrol we have priority over him for animations, so we should update periodically.
                if (hasAttachedMembers)
                {
                    ScheduleTurnUpdate(false);
                }
                else if (!arrivedAtWaypoint)
                {
                    ScheduleTurnUpdate(true);
                }
            }

            // Stored after the comparisons above so the next update compares against this one.
            Idles = arrivedAtWaypoint;
            HasAttachedMembers = hasAttachedMembers;
            base.DoTurnUpdate(_deltaTurns);
        } // DoTurnUpdate

        /// <summary>
        /// Overwrites the shared sidetrack waypoint. The speed changes only when one is given, so a
        /// later call without a speed keeps the previous sidetrack speed. When already on a
        /// sidetrack, the route is not reassigned, so the target moves in place and the saved
        /// main-route indices stay those from the first entry.
        /// </summary>
        public void StartSidetrack(Vector3 _target, bool _sidetrackApproachMovingTarget, bool _hidingEntityShouldExit = true, int _timeout = -1, bool _warpTarget = false, EMovementSpeed _speed = EMovementSpeed.Undefined)
        {
            m_sidetrackApproachMovingTarget = _sidetrackApproachMovingTarget;
            m_sidetrackTimeout = _timeout;
            m_sidetrack[0].Position = _target;
            if (_speed != EMovementSpeed.Undefined)
            {
                m_sidetrack[0].MinSpeed = m_sidetrack[0].MaxSpeed = _speed;
            }
            m_sidetrack[0].WarpTarget = _warpTarget;
            m_sidetrackHidingEntityShouldExit = _hidingEntityShouldExit;

            if (!IsOnSidetrack)
            {
                m_oldCurrentWaypointIndex = CurrentWaypointIndex;
                m_oldLastWaypointIndex = m_lastWaypointIndex;
                CurrentRoute = m_sidetrack;
            }
        } // StartSidetrack

        public void StopSidetrack()
        {
            // Assigning the main route resets both indices to 0, so the saved indices are restored
            // afterwards, in this order.
            CurrentRoute = m_mainRoute;
            CurrentWaypointIndex = m_oldCurrentWaypointIndex;
            m_lastWaypointIndex = m_oldLastWaypointIndex;
            // Back to "no timeout", so DoTurnUpdate stops counting down.
            m_sidetrackTimeout = -1;
        } // StopSidetrack

        public bool GetTargetWorldPosition(EntityId _entityId, out Vector3 _position)
        {
            return Formation.GetTargetWorldPosition(_entityId, out _position);
        } // GetTargetWorldPosition

        /// <summary>
        /// Based on whether we have attached members and whether the Patrol has finished a turn-update that requires a
        /// members-update in its OnLateUpdate
        /// </summary>
        /// <returns></returns>
        public bool ShouldMembersPerformUpdate()
        {
            // True only when members were attached and the last turn update found a non-empty
            // formation.
            if (!HasAttachedMembers)
            {
                return false;
            }

            return m_membersShouldUpdate;
        }

        public override void OnActivate()
        {
            // Begins with the interval for idling without attached members, matching Idles being
            // true from construction.
            CalcNumberTurnsBetweenUpdates(true, false);

            // Component will be registered before NavMesh is getting valid after save game load. Delay until activate.
            ReloadMainRoute();
            // ReloadMainRoute just set the index to 0, so the patrol and members are placed at the
            // route's first entry.
            WarpPatrolAndMembers();
            // The real start waypoint is chosen on the next DoTurnUpdate, using the iteration
            // start still set in m_reloadIterationStart.
            m_triggerEvaluateWaypoint = true;
        }

        #endregion
        #endregion

        #region Protected API
        #region Properties

        public override int TurnUpdateIntervalTurns
        {
            get { return m_TurnUpdateIntervalTurns; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sums horizontal (XZ) distances between consecutive waypoints of the active route. For
        /// example, (0,0,0), (3,0,4), (3,0,10) gives 5 + 6 = 11; a route with one entry gives 0.
        /// </summary>
        public float ComputePathLength()
        {
            var count = CurrentRoute.Count;
            var pathLength = 0f;
            for (var i = 0; i < count - 1; i++)
            {
                var currWaypoint = CurrentRoute[i];
                var nextWaypoint = CurrentRoute[i + 1];
                var localPathLength = currWaypoint.Position.DistanceXZ(nextWaypoint.Position);
                pathLength += localPathLength;
            }
            return pathLength;
        }

        /// <summary>
        /// Adds every full segment before the current waypoint, then the XZ distance from the
        /// previous waypoint to the patrol's position. Waypoints are matched by reference. Example:
        /// A(0,0), B(10,0), current C(10,5), patrol at (10,2) gives 10 + 2 = 12; when the current
        /// waypoint is the first one, the result is 0.
        /// </summary>
        public float ComputeTraveledLength()
        {
            var count = CurrentRoute.Count;
            var traveledLength = 0f;
            for (var i = 0; i < count - 1; i++)
            {
                var currWaypoint = CurrentRoute[i];
                var nextWaypoint = CurrentRoute[i + 1];

                if (currWaypoint == CurrentWaypoint)
                {
                    break;
                }

                if (nextWaypoint == CurrentWaypoint)
                {
                    // current route being performed
                    var traveledDistance = currWaypoint.Position.DistanceXZ(Position);
                    traveledLength += traveledDistance;
                    break;
                }

                var localTraveledDistance = currWaypoint.Position.DistanceXZ(nextWaypoint.Position);
                traveledLength += localTraveledDistance;
            }

            return traveledLength;
        }

        public int CurrentWaypointIndex
        {
            get { return m_currentWaypointIndex; }
            private set
            {
                // The previous index is clamped into range before it becomes the last index. After
                // a bounce that briefly sets the index to 4 on a 4-waypoint route, the last index
                // stays 3.
                m_lastWaypointIndex = Mathf.Clamp(m_currentWaypointIndex, 0, WaypointCount - 1);
                m_currentWaypointIndex = value;
            }
        } // CurrentWaypointIndex
        #endregion
        #endregion

        #region Private API

        #region Constants

        #endregion

        #region Fields

        private int m_TurnUpdateIntervalTurns;
        private bool m_sidetrackApproachMovingTarget = false;
        private bool m_sidetrackHidingEntityShouldExit = false;
        private SharedBaseLib.Core.BBList<Waypoint> m_currentRoute;
        private int m_currentWaypointIndex;
        private int m_lastWaypointIndex;
        private int m_oldCurrentWaypointIndex;
        private int m_oldLastWaypointIndex;
        private bool m_forceReassignPositionIndices;
        private int m_lastMemberCount;
        private EFormationIterationType m_formationIterationType;
        private int m_currentDirection = IterationDirectionUp;
        private bool m_membersShouldUpdate;
        /// <summary>
        /// One timer shared by all waypoints; IterateWaypoint resets it so the next waypoint can
        /// start its own idle.
        /// </summary>
        private SimpleGameTimer m_idleTimer = new SimpleGameTimer();
        private bool m_triggerReloadRoute;
        private ERouteIterationStart m_reloadIterationStart = ERouteIterationStart.fromXMLdefinition;
        private bool m_triggerEvaluateWaypoint;
        private bool m_sidetrackByShouldLeave;
        /// <summary>
        /// The main route is rebuilt in place by ReloadMainRoute, and the sidetrack always holds
        /// the one waypoint created in the constructor.
        /// </summary>
        private BBList<Waypoint> m_mainRoute = new BBList<Waypoint>(1);
        private BBList<Waypoint> m_sidetrack = new BBList<Waypoint>(1);
        private int m_sidetrackTimeout = -1;
        private bool m_despawned;
        /// <summary>
        /// The main-route index saved by ReloadMainRoute for the continue-style iteration starts.
        /// </summary>
        private int m_waypointIndexBeforeReload;


        #endregion

        #region Methods

        private void Despawn()
        {
            // Set first so DoTurnUpdate returns early from now on, then every formation member is
            // despawned.
            m_despawned = true;
            for (var i = 0; i < Formation.MemberCount; i++)
            {
                var entity = Formation.Entities[i].m_id.GetEntity<Entities.Character>();
                CharacterHelper.Despawn(entity);
            }
        }

        #endregion

        #region Get(ters) and Set(ters)

        private bool ShouldLeave
        {
            get
            {
                var actualPatrol = PatrolEntity;
                // Leaving requires the Interaction_Triggered stat, nobody at the hiding spot, no
                // escort, no seduction and a valid interaction reason. For FreeCapturedNpcs, it
                // also requires that the mission defines at most one waypoint.
                return actualPatrol.EntityStats.Get_bool(StatTypes.EStatType.Interaction_Triggered) &&
                       !EntityAtHidingSpot.IsValid &&
                       actualPatrol.EscortComponent == null &&
                       !PatrolHelper.IsSeducing(actualPatrol) &&
                       actualPatrol.PatrolDefinition.Definition.InteractionReason != EInteractionReason.Invalid &&
                       (actualPatrol.PatrolDefinition.Definition.InteractionReason != EInteractionReason.FreeCapturedNpcs ||
                        MissionData.Waypoints == null || !(MissionData.Waypoints.Length > 1));
            }
        } // ShouldLeave

        public bool IsTriggerReloadRoute
        {
            get { return m_triggerReloadRoute; }
        }// IsTriggerReloadRoute

        #endregion

        #region Methods

        private void WarpPatrolAndMembers()
        {
            // The patrol is snapped to the current waypoint before the members are positioned
            // relative to it.
            Position = CurrentWaypoint.Position;
            Rotation = CurrentWaypoint.Rotation;

            // Change when using actual npc data instead of MissionNpcSpawn
            var entities = MissionData.GetComponents<MissionNpcSpawn>();

            var count = entities.Length;
            // Every spawn is added before any position is queried, so the formation computes slots
            // for the full member count.
            Formation.MaxCount = count;
            for (var i = 0; i < count; i++)
            {
                var spawn = entities[i];
                Formation.Add(spawn.GameEntity.Id);
            }
            for (var i = 0; i < count; i++)
            {
                var spawn = entities[i];
                Vector3 pos;
                Formation.GetTargetWorldPosition(spawn.EntityID, out pos);
                spawn.EntityID.GameEntity.Position = pos;

                // Spawns that are not NpcCharacter are only repositioned.
                var character = spawn.GameEntity as NpcCharacter;
                if (character == null)
                {
                    continue;
                }

                PatrolHelper.ForceRotationOfWaypoint(character, this);

                // Captured patrols put each character straight into the captured condition.
                if (MissionData.Data.Type == EPatrolType.Captured)
                {
                    var characterConditionSM = Engine.Helpers.Cast<ICharacterConditionCarrier>(character.CharacterStateMachines).CharacterCondition;
                    characterConditionSM.ExternalChange(Logic.StateMachines.EStateType.CharacterCondition_Captured, null);
                }
            }
        }

        private void ReloadMainRoute()
        {
            m_triggerReloadRoute = false;
            // Rebuilt in place, with capacity set to the number of defined waypoints.
            m_mainRoute.ClearIfNotEmpty();
            var routeLength = MissionData.Waypoints == null ? 0 : MissionData.Waypoints.Length;
            m_mainRoute.Capacity = routeLength;

            Waypoint defaultWaypoint = null;
            if (routeLength >= 1)
            {
                defaultWaypoint = new Waypoint(MissionData.Waypoints[0]);
            }

            for (var i = 0; i < routeLength; i++)
            {
                var waypoint = MissionData.Waypoints[i];
                // Waypoints whose entry MissionManager reports as inactive are left out of the
                // route.
                var entryActive = Singleton<MissionManager>.Instance.IsEntryActive(waypoint);
                if (!entryActive)
                {
                    continue;
                }
                var newWaypoint = new Waypoint(waypoint);
                m_mainRoute.Add(newWaypoint);
            }

            // In case that there are no valid waypoints -> find at least one. Fallback is the position of the spawner
            routeLength = m_mainRoute.Count;
            // If no active waypoint remains, the route falls back to the first defined waypoint
            // even though it is inactive, or otherwise to the spawner's transform. The route is
            // therefore never empty and CurrentWaypoint stays valid.
            if (routeLength == 0)
            {
                var fallbackWP = defaultWaypoint ?? new Waypoint(MissionData.gameObject.transform.position, MissionData.gameObject.transform.rotation);
                m_mainRoute.Add(fallbackWP);
            }

            // Keep the main route position from before the reload for EvaluateCurrentWaypoint.
            m_waypointIndexBeforeReload = IsOnSidetrack ? m_oldCurrentWaypointIndex : CurrentWaypointIndex;
            // This assignment resets the indices to 0; EvaluateCurrentWaypoint then picks the
            // actual start when requested.
            CurrentRoute = m_mainRoute;
        } // ReloadMainRoute

        /// <summary>
        /// Evaluates the way the patrol has to iterate the waypoints after it has been reloaded.
        /// </summary>
        private void EvaluateCurrentWaypoint()
        {
            // Cleared first so the evaluation runs once per request.
            m_triggerEvaluateWaypoint = false;
            var oldWaypoint = m_waypointIndexBeforeReload;
            var numberWaypoints = CurrentRoute.Count;
            switch (m_reloadIterationStart)
            {
                // the tube, after having logged off on the way to point a, and having logged on again on the way between b and c, shouldn't reset to a on the next main route reload
                case ERouteIterationStart.fromXMLdefinition:
                    m_currentDirection = IterationDirectionUp;
                    CurrentWaypointIndex = 0;
                    break;
                case ERouteIterationStart.continueAtCurrentPosition:
                    m_currentDirection = IterationDirectionUp;
                    // Clamped to the rebuilt route: an old index of 5 on a route with 3 entries
                    // becomes 2.
                    CurrentWaypointIndex = Mathf.Clamp(oldWaypoint, 0, numberWaypoints - 1);
                    break;
                case ERouteIterationStart.fromNearestWaypointByPosition:
                    // Searches the whole route and keeps the current direction, unlike the other
                    // three cases, which reset it to up.
                    SetNearestWaypointAsTarget(0);
                    break;
                case ERouteIterationStart.fromNearestWaypointByPositionAndContinue:
                    m_currentDirection = IterationDirectionUp;
                    // Searches only from the pre-reload index onward, so waypoints already passed
                    // are not chosen again.
                    SetNearestWaypointAsTarget(oldWaypoint);
                    break;
            }
        } // EvaluateCurrentWaypoint

        /// <summary>
        /// Uses the full 3D distance over m_mainRoute from the clamped start index. The strict
        /// less-than keeps the earliest of equally near waypoints, and each new best also updates
        /// m_lastWaypointIndex through the setter.
        /// </summary>
        private void SetNearestWaypointAsTarget(int _startIndex)
        {
            var numberWaypoints = m_mainRoute.Count;
            var nearestDistance = float.MaxValue;
            _startIndex = Mathf.Clamp(_startIndex, 0, numberWaypoints - 1);
            for (var i = _startIndex; i < numberWaypoints; i++)
            {
                var relativePos = m_mainRoute[i].Position - Position;
                var distance = relativePos.magnitude;
                if (distance < nearestDistance)
                {
                    CurrentWaypointIndex = i;
                    nearestDistance = distance;
                }
            }
        } // SetNearestWaypointAsTarget

        /// <summary>
        /// Evaluates whether to iterate waypoints or not.
        /// In case there's an automatic animation connected to waypoint (Waypoint.IdleTime&gt;0)
        /// method will wait untill Patrol's idle finishes.
        /// </summary>
        private bool HandleBeingAtWaypoint()
        {
            // The checks run in a fixed order: finished timer, running timer, positive idle time,
            // zero idle time, negative idle time. A true result means the patrol keeps idling
            // here.
            var currentWaypoint = CurrentWaypoint;
            // The idle has run out, so the patrol advances; the result is true only on routes too
            // short to advance.
            if (m_idleTimer.IsFinished)
            {
                return IterateWaypoint();
            }

            if (m_idleTimer.IsStarted)
            {
                return true;
            }

            // A positive IdleTime starts the timer for that many time units, and idling begins.
            if (!m_idleTimer.IsStarted && currentWaypoint.IdleTime > 0f)
            {
                m_idleTimer.Start(currentWaypoint.IdleTime);
                return true;
            }

            // A zero idle time moves on at once, without starting the timer.
            if (MathHelper.Approximately(currentWaypoint.IdleTime, 0f))
            {
                return IterateWaypoint();
            }

            // A negative idle time makes the patrol stay at this waypoint indefinitely.
            if (currentWaypoint.IdleTime < 0f)
            {
                return true;
            }

            return false;
        } // HandleBeingAtWaypoint

        private bool IterateWaypoint()
        {
            var waypointCount = WaypointCount;
            // There is nothing to advance to, so the timer is left untouched and the patrol stays.
            if (waypointCount <= 1)
            {
                // patrols with 0 or 1 waypoints idle permanently
                return true;
            }

            m_idleTimer.Reset();   // So that timer can start again

            // The index steps by the direction first and is then brought back into range by the
            // iteration type.
            CurrentWaypointIndex += m_currentDirection;
            if(IterationType == EFormationIterationType.Circeling) {
                UpdateCirceling();
            }
            else {
                UpdateBackAndForth();
            }

            UpdateReferenceSpeed();
            return false;       // Not idling
        } // IterateWaypoint

        /// <summary>
        /// On reaching an end, the direction flips and the patrol heads to the neighbor of the end
        /// waypoint. With 4 waypoints, moving up from 3 gives 4, so the direction turns down and
        /// the index becomes 2; moving down from 0 gives -1, so the direction turns up and the
        /// index becomes 1.
        /// </summary>
        private void UpdateBackAndForth()
        {
            // back and forth
            if (m_currentDirection > 0 && CurrentWaypointIndex >= WaypointCount)
            {
                m_currentDirection *= IterationDirectionDown;
                CurrentWaypointIndex = WaypointCount - 2;
            }
            else if (m_currentDirection < 0 && CurrentWaypointIndex < 0)
            {
                m_currentDirection *= IterationDirectionDown;
                CurrentWaypointIndex = 1;
            }
        } // UpdateBackAndForth

        private void UpdateCirceling()
        {
            // circeling
            if (CurrentWaypointIndex < 0)
            {
                // The index wraps around the route. With 4 waypoints, -1 becomes 3 and 4 becomes
                // 0.
                CurrentWaypointIndex += WaypointCount;
            }
            else
            {
                CurrentWaypointIndex = CurrentWaypointIndex % WaypointCount;
            }
        } // UpdateCirceling

        /// <summary>
        /// Chooses the turn interval from four cases. Idling with attached members uses 11 turns,
        /// and idling alone draws a random value from Rand(17, 21). Moving with attached members
        /// uses 1 turn, and moving alone draws from Rand(7, 11).
        /// </summary>
        private void CalcNumberTurnsBetweenUpdates(bool _idles, bool _hasAttachedMembers)
        {
            if (_idles)
            {
                m_TurnUpdateIntervalTurns = _hasAttachedMembers ? IdleAttachedIntervalTurns : LogicMain.Random.Rand(17, 21);
            }
            else
            {
                m_TurnUpdateIntervalTurns = _hasAttachedMembers ? FollowAttachedIntervalTurns : LogicMain.Random.Rand(FollowAttachedIntervalTurns + 6, IdleAttachedIntervalTurns);
            }
        } // CalcNumberTurnsBetweenUpdates

        private void UpdateReferenceSpeed()
        {
            // The reference speed comes from the current waypoint's MinSpeed.
            Approacher.ReferenceSpeed = LogicConstants.GetDefaultSpeedValue(CurrentWaypoint.MinSpeed);
        }

        /// <summary>
        /// Check if patrol should leave. Start a sidetrack to navemesh exit then despawn if yes.
        /// </summary>
        /// <returns>Whether the patrol should perform a despawn</returns>
        private bool HandleLeaveAndDespawn()
        {
            // Two stages. The first qualifying update starts a sidetrack to an exit point. Later
            // updates despawn once the member center comes within 1 unit (XZ) of that exit.
            if (ShouldLeave)
            {
                if (m_sidetrackByShouldLeave && IsOnSidetrack)
                {
                    // when approaching exit waypoint on sidetrack -> despawn when close enough
                    if (CurrentWaypoint.Position.DistanceXZSquared(Formation.CalcCurrentMemberCenter()) < CloseToWaypointDeviationSqr)
                    {
                        Despawn();
                        return true;
                    }
                }
                else
                {
                    NavMeshPath path;
                    var exitPoint = SpawnHelper.ComputeSpawnPos(PatrolEntity.Position, Quaternion.LookRotation(PatrolEntity.Position), 30.0f, 0f, NavMeshLayers.WalkableLayerMaskPreset, false, out path);
                    var npcType = MissionData.Data.Type;
                    // Without a navigation path to the exit, the patrol despawns immediately.
                    if (path == null)
                    {
                        // fallback
                        Despawn();
                        return true;
                    }
                    // Captured patrols leave at ShuffleOutdoors; others keep the sidetrack
                    // waypoint's current speeds.
                    var speed = npcType == EPatrolType.Captured ? EMovementSpeed.ShuffleOutdoors : EMovementSpeed.Undefined;
                    // The exit sidetrack has a fixed target, lets no hiding entity exit, has no
                    // timeout, and is marked as a warp target.
                    StartSidetrack(exitPoint, false, false, -1, true, speed);
                    m_sidetrackByShouldLeave = true;
                }
            }
            return false;
        } // HandleLeave

        /// <summary>
        /// The thresholds are squared distances, compared against the approacher's
        /// MinMemberDeviationSqr.
        /// </summary>
        private static float CloseToWayPointDistance(ENpcIdleCategory _idleCategory)
        {
            var idleCategory = _idleCategory;
            if (idleCategory == ENpcIdleCategory.Shocked)
            {
                // Npc shocked or react to starting movement of the Assasin
                return CloseToWayPointDistanceSqrShocked;
            }
            else
            {    // give a generic value otherwise
                return CloseToWayPointDistanceSqrDefault;
            }
        } // CloseToWayPointDistance

        #endregion

        #region Nested Classes
        /// <summary>
        /// A route entry owned by this component, copied from mission waypoint data or built as a
        /// sidetrack or fallback point.
        /// </summary>
        public class Waypoint
        {
            /// <summary>
            /// Defaults used by the sidetrack waypoint and the spawner fallback: no ID (-1), no
            /// idle time, no rotation, and indoor speeds.
            /// </summary>
            public Waypoint()
            {
                ID = -1L;
                IdleCategory = ENpcIdleCategory.NpcTypeDefault;
                IdleTime = 0f;
                RotationType = ERotationAtWaypoint.NoRotation;
                MinSpeed = EMovementSpeed.ShuffleIndoors;
                MaxSpeed = EMovementSpeed.WalkingIndoors;
                WarpTarget = false;
            }

            public Waypoint(MissionWaypoint _waypoint)
            {
                ID = _waypoint.Data.ID;
                Position = _waypoint.gameObject.transform.position;
                Rotation = _waypoint.gameObject.transform.rotation;
                IdleCategory = _waypoint.Data.IdleCategory;
                IdleTime = _waypoint.Data.IdleTime;
                RotationType = _waypoint.Data.RotationType;
                MinSpeed = _waypoint.Data.MinSpeed;
                MaxSpeed = _waypoint.Data.MaxSpeed;
                WarpTarget = _waypoint.Data.WarpTarget;
            }

            public Waypoint(Vector3 _position, Quaternion _rotation)
                : this()
            {
                Position = _position;
                Rotation = _rotation;
            }

            public long ID { get; private set; }

            /// <summary>
            /// The setter is internal so StartSidetrack can move the shared sidetrack waypoint.
            /// </summary>
            public Vector3 Position { get; internal set; }

            public Quaternion Rotation { get; private set; }

            public ENpcIdleCategory IdleCategory { get; private set; }

            public float IdleTime { get; private set; }

            public ERotationAtWaypoint RotationType { get; private set; }

            /// <summary>
            /// Publicly settable so StartSidetrack can force a sidetrack speed.
            /// </summary>
            public EMovementSpeed MinSpeed { get; set; }

            public EMovementSpeed MaxSpeed { get; set; }

            /// <summary>
            /// If true, no movement should be performed to reach this waypoint.
            /// Used for exit waypoints to keep exit roles near doors.
            /// </summary>
            public bool WarpTarget { get; internal set; }
        }
        #endregion
        #endregion
    }
}
