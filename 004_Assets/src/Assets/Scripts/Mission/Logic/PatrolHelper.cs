/*
 * Drives patrol members toward their waypoints and manages patrol formation membership.
 * AttachPatrol starts a character on its patrol: it either snaps the character into the waypoint's
 * idle pose or sends it off toward the waypoint. The Patrol overloads are then called repeatedly.
 * They route each attached member in Normal condition either to ApproachWaypoint, which walks it
 * onto its slot and switches it to an idle animation, or to FollowPatrol, which restarts the
 * TargetApproacher with a speed that depends on distance. The caller owns the NavMeshPath, the
 * TargetApproacher and the idling flag, and passes the same instances back on every call so the
 * helper can tell when idling begins. The extension methods on the Patrol entity keep formation
 * membership, hiding-spot occupancy and the Hiding highlight layer in step, and answer whether the
 * patrol can be interacted with.
 */
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib;
using SharedBaseLib.System;
using UnityEngine;
using MathHelper = SolraDor.MathHelper;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

namespace Assets.Scripts.Mission.Logic
{
    public static class PatrolHelper
    {

        private const float MaxRemainingDistanceToRecalculate = 1.5f;
        /// <summary>
        /// Squared thresholds are compared against sqrMagnitude: 2.25 is 1.5 squared, 9 is 3
        /// squared and 0.09 is 0.3 squared.
        /// </summary>
        private const float MaxRemainingDistanceToRecalculateSqr = 2.25f;
        private const float MinVelocityToRecalculate = 3;
        private const float MinVelocityToRecalculateSqr = 9;
        private const float StopApproachinDistance = 0.3f;
        private const float StopApproachinDistanceSqr = 0.09f;
        /// <summary>
        /// Compared against the NavMesh path length in ApproachWaypoint, not against a
        /// straight-line distance.
        /// </summary>
        private const float MaxRemainingDistanceToIdle = 0.4f;
        /// <summary>
        /// A waypoint closer than 0.1 units (0.01 squared) gives no facing direction, so the
        /// look-at rotation is skipped.
        /// </summary>
        private const float MinDistanceToLookToWaypointSqr = 0.01f;
        private const float MinDeltaInterpolateSpeed = 3f;
        private const float MaxDeltaInterpolateSpeed = 6f;
        /// <summary>
        /// Distance in world units over which FollowPatrol blends speeds near the target; beyond
        /// it, the remaining distance is divided by this value.
        /// </summary>
        private const float MinMaxDeltaInterpolateSpeed = 3f;
        /// <summary>
        /// Distance over which ApproachWaypoint blends from idle speed to walk speed; at 1 unit or
        /// more walk speed is used, because Mathf.Lerp clamps its factor.
        /// </summary>
        private const float WalkToIdleMaxDelta = 1f;

        /// <summary>
        /// Length of the provisional move issued on attach, measured from the character along the
        /// patrol-to-waypoint direction.
        /// </summary>
        private const float TargetDeltaMagnitudeOnAttach = 8.0f;



        #region static methods

        /// <summary>
        /// Entry point when a character joins its patrol; dead characters are ignored. An idling
        /// patrol snaps the character to the waypoint rotation and idle pose at once. A moving
        /// patrol forces a fresh path with _handleAttach set, which sends the character a fixed
        /// distance in the patrol's travel direction instead of straight to its slot.
        /// </summary>
        public static void AttachPatrol(NpcCharacter _character, NavMeshPath _path, TargetApproacher _targetApproacher)
        {

            if (CharacterHelper.GetIsDead(_character))
            {
                return;
            }

            Patrol patrolEntity = _character.Patrol;
            Components.Patrol patrolComponent = patrolEntity.PatrolComponent;

            if (patrolComponent.Idles)
            {
                ForceIdleOfWaypoint(_character, patrolComponent);
            }
            else
            {
                FollowPatrol(_character, patrolComponent, _path, _targetApproacher, true, true);
            }

        }



        /// <summary>
        /// Applies the waypoint rotation immediately and starts the idle animation with force-play
        /// rather than a turning transition. The idle category is mapped through the character
        /// definition, and the captured-male idle type gets its own task instead of a plain idle.
        /// </summary>
        public static void ForceIdleOfWaypoint(NpcCharacter _character, Components.Patrol _patrolComponent)
        {

            Components.Patrol.Waypoint waypoint = ForceRotationOfWaypoint(_character, _patrolComponent);

            AnimationController animationController = _character.UnityComponentCache.AnimationController;

            IdleType idleType = animationController.CharacterDefinition.GetIdleType(waypoint.IdleCategory);

            if (idleType == IdleType.CapturedNpcMale)
            {
                animationController.TaskManager.CreateAnimationTaskCapturedNpc();
            }
            else
            {
                animationController.TaskManager.CreateAnimationTaskIdleForcePlay(idleType);
            }

        }



        /// <summary>
        /// Snaps the character's yaw for the current waypoint and returns that waypoint for reuse.
        /// Rotation and every other type use the waypoint's stored yaw. TowardsCenter faces the
        /// waypoint position and leaves the rotation unchanged when the character stands within 0.1
        /// units of it.
        /// </summary>
        public static Components.Patrol.Waypoint ForceRotationOfWaypoint(NpcCharacter _character, Components.Patrol _patrolComponent)
        {

            Components.Patrol.Waypoint waypoint = _patrolComponent.CurrentWaypoint;

            switch (waypoint.RotationType)
            {
                case ERotationAtWaypoint.Rotation:
                    SetYRotation(_character, waypoint.Rotation.eulerAngles.y);
                    break;



                case ERotationAtWaypoint.TowardsCenter:
                    float angle;
                    if (CalcLookToCenterRotation(_character, waypoint, out angle))
                    {
                        SetYRotation(_character, angle);
                    }
                    break;


                default:
                    SetYRotation(_character, waypoint.Rotation.eulerAngles.y);
                    break;

            }

            return waypoint;

        }



        /// <summary>
        /// NPC entry for the per-update patrol step; the caller decides whether the path must be
        /// recalculated.
        /// </summary>
        public static void Patrol(NpcCharacter _character, NavMeshPath _path, TargetApproacher _targetApproacher, bool _forcePathRecalculation, ref bool _idling)
        {

            Patrol patrolEntity = _character.Patrol;

            Patrol(_character, patrolEntity.PatrolComponent, _path, _targetApproacher, _forcePathRecalculation, ref _idling);

        }
        /// <summary>
        /// Player entry: recalculation is always forced, so the player never takes the
        /// ApproachWaypoint branch and always goes through FollowPatrol.
        /// </summary>
        public static void Patrol(AssassinCharacter _player, Patrol _patrol, NavMeshPath _path, TargetApproacher _targetApproacher, ref bool _idling)
        {

            Patrol(_player, _patrol.PatrolComponent, _path, _targetApproacher, true, ref _idling);
        }



        // patrol entity

        public static bool Add(this Patrol _patrol, EntityId _id)
        {

            bool entityAtHidingSpotChanged;
            // The out flag reports whether the hiding-spot occupant changed; the new member is
            // highlighted only if the formation still has an occupant afterwards.
            if (_patrol.PatrolComponent.Formation.Add(_id, out entityAtHidingSpotChanged))
            {
                if (entityAtHidingSpotChanged && _patrol.PatrolComponent.EntityAtHidingSpot != EntityId.InvalidId)
                {
                    AddHighlight(_id);
                }

                NpcCharacter npc = _id.Entity as NpcCharacter;
                if (npc != null)
                {
                    // Defaults to 0 when the formation reports no index; otherwise the formation
                    // index goes through ClampAnimatorNpcId with 3 before being stored as the
                    // NPC's animator id stat.
                    int animatorNpcId = 0;
                    int entityIndex;
                    if (_patrol.PatrolComponent.Formation.GetEntityIndex(_id, out entityIndex))
                    {
                        animatorNpcId = AnimationHelper.ClampAnimatorNpcId(entityIndex, 3);
                    }
                    npc.NpcStats.Set_int(StatTypes.EStatType.Npc_AnimatorNpcId, animatorNpcId);
                }
                // True only when the formation accepted the entity; a refused add changes no
                // highlight or stat.
                return true;
            }

            return false;

        }



        public static void Remove(this Patrol _patrol, EntityId _id, bool _lowPrio = false)
        {

            bool entityAtHidingSpotChanged;
            // _lowPrio is passed straight to the formation. The Hiding highlight is removed from
            // the leaving entity only when the occupant changed and some entity still occupies the
            // spot afterwards.
            _patrol.PatrolComponent.Formation.Remove(_id, out entityAtHidingSpotChanged, _lowPrio);
            if (entityAtHidingSpotChanged && _patrol.PatrolComponent.EntityAtHidingSpot != EntityId.InvalidId)
            {
                RemoveHighlight(_id);
            }
        }



        public static bool Contains(this Patrol _patrol, EntityId _id)
        {
            return _patrol.PatrolComponent.Formation.Contains(_id);
        }



        public static bool AddAtHidingSpot(this Patrol _patrol, EntityId _id)
        {

            if (_patrol.PatrolComponent.Formation.AddAtHidingSpot(_id))
            {
                // All members are highlighted first and the entity at the hiding spot after them;
                // RemoveFromHidingSpot undoes these two steps in reverse order.
                _patrol.PatrolComponent.Formation.HighlightAllMembers(true);
                AddHighlight(_id);
                return true;
            }

            return false;

        }



        public static bool RemoveFromHidingSpot(this Patrol _patrol, EntityId _id)
        {

            if (_patrol.PatrolComponent.Formation.RemoveFromHidingSpot(_id))
            {
                RemoveHighlight(_id);
                _patrol.PatrolComponent.Formation.HighlightAllMembers(false);
                return true;
            }
            return false;

        }



        /// <summary>
        /// Returns true only when every gate passes. The patrol type's content must be unlocked
        /// (courtesans and the four monk parkour types). An interaction reason must be defined, the
        /// patrol enabled and not yet triggered, not on a sidetrack, and nobody may hide in it. It
        /// must either idle or have at least two waypoints, and have at least one member. Any
        /// victim component must not be under attack, and any captive component must allow
        /// liberation.
        /// </summary>
        public static bool CanInteract(this Patrol _patrol)
        {

            Components.Patrol patrolComponent = _patrol.PatrolComponent;

            bool enabled = _patrol.PatrolStats.Get_bool(StatTypes.EStatType.Patrol_Enabled);
            bool interacted = _patrol.PatrolStats.Get_bool(StatTypes.EStatType.Interaction_Triggered);

            // Only these types need an entitlement; all other types go straight on to the general
            // checks.
            switch (_patrol.PatrolDefinition.Definition.Type)
            {
                case EPatrolType.Courtesan:
                    if (!EntitlementExtensions.AreCourtesansUnlocked())
                    {
                        return false;
                    }
                    break;
                case EPatrolType.MonkPitchingParcour:
                case EPatrolType.MonkKickingParcour:
                case EPatrolType.MonkClimbingParcour:
                case EPatrolType.MonkScalingParcour:
                    if (!EntitlementExtensions.AreMonksUnlocked())
                    {
                        return false;
                    }
                    break;
            }

            if (_patrol.PatrolDefinition.Definition.InteractionReason != EInteractionReason.Invalid &&
                enabled && !interacted && !IsOnSidetrack(_patrol) && patrolComponent.Formation.EntityAtHidingSpot == EntityId.InvalidId)
            {
                if (patrolComponent.Idles || 1 < patrolComponent.WaypointCount)
                {
                    if (0 < patrolComponent.Formation.MemberCount)
                    {

                        if (_patrol.VictimComponent == null || !_patrol.VictimComponent.IsVictimAttacked)
                        {
                            return _patrol.CaptiveComponent == null || _patrol.CaptiveComponent.CanLiberate;
                        }
                    }
                }
            }

            return false;

        }



        public static bool IsSeducing(this Patrol _patrol)
        {

            EStateType scheduled = _patrol.PatrolStateMachines.PatrolSeduce.ScheduledStateType;
            // A pending transition takes precedence over the current state, so a patrol scheduled
            // to start approaching already counts as seducing; Invalid and Undefined both mean
            // nothing is scheduled.
            EStateType state = (scheduled == EStateType.Invalid || scheduled == EStateType.PatrolSeduce_Undefined) ? _patrol.PatrolStateMachines.PatrolSeduce.CurrentStateType : scheduled;

            return state == EStateType.PatrolSeduce_Approaching || state == EStateType.PatrolSeduce_Dancing;

        }



        public static bool IsOnSidetrack(this Patrol _patrol)
        {
            return _patrol.PatrolComponent.IsOnSidetrack;
        }



        public static bool HidingEntityShouldExit(this Patrol _patrol)
        {
            return _patrol.PatrolComponent.HidingEntityShouldExit;
        }
        #endregion





        #region private static methods

        // Patrol implementation

        private static void SetYRotation(NpcCharacter _character, float _targetY)
        {

            // Skips the write when the yaw already matches; when it does write, pitch and roll are
            // discarded and only the target yaw is kept.
            if (!MathHelper.Approximately(_character.Rotation.eulerAngles.y, _targetY))
            {
                _character.Rotation = Quaternion.Euler(0, _targetY, 0);
            }

        }



        /// <summary>
        /// Yaw from the character toward the waypoint position, computed via AngleZX. Returns false
        /// with angle 0 when the two are within 0.1 units: for example, 0.05 units away gives
        /// sqrMagnitude 0.0025, which is below 0.01.
        /// </summary>
        private static bool CalcLookToCenterRotation(Character _character, Components.Patrol.Waypoint _currentTarget, out float _angle)
        {

            Vector3 deltaTarget = _currentTarget.Position - _character.Position;

            _angle = 0f;
            bool distanceToWaypointInBounds = MinDistanceToLookToWaypointSqr < deltaTarget.sqrMagnitude;

            if (distanceToWaypointInBounds)
            {
                _angle = deltaTarget.AngleZX();
            }

            return distanceToWaypointInBounds;

        }


        /// <summary>
        /// Per-update step shared by NPCs and the player. Movement runs only while the character is
        /// attached, the patrol is not an untriggered Stable patrol, and the character's condition
        /// is Normal (or it has no condition state machine). Otherwise the approacher is reset, and
        /// the character is marked idling when the patrol has at most one waypoint.
        /// </summary>
        private static void Patrol(Character _character, Components.Patrol _patrolComponent, NavMeshPath _path, TargetApproacher _targetApproacher, bool _forcePathRecalculation, ref bool _idling)
        {

            bool isAttached = _character.IsAttached;

            // A Stable patrol stays put until its interaction has been triggered; after that it is
            // handled like any other patrol.
            bool isStablePatrol = !_patrolComponent.PatrolEntity.PatrolStats.Get_bool(StatTypes.EStatType.Interaction_Triggered) && _patrolComponent.MissionData.Data.Type == EPatrolType.Stable;

            // condition keeps characters from running back on patrol after getting out of condition
            bool allowPatrol = true;

            if (isAttached && !isStablePatrol)
            {
                ICharacterConditionCarrier conditionCarrier = _character.StateMachines as ICharacterConditionCarrier;

                if (conditionCarrier != null && conditionCarrier.CharacterCondition.CurrentStateType != EStateType.CharacterCondition_Normal)
                {
                    allowPatrol = false;
                }
            }

            if (isAttached && !isStablePatrol && allowPatrol)
            {
                // When members should not update this step, or the character is in parkour,
                // nothing is touched, not even the approacher or _idling.
                if (_patrolComponent.ShouldMembersPerformUpdate() && !CharacterHelper.GetIsInParcour(_character))
                {
                    // Idling patrols step members onto their slot; moving patrols, or any forced
                    // recalculation, follow the patrol. _idling is cleared there, so a later
                    // switch back to an idling patrol runs the idle transition again.
                    if (_patrolComponent.Idles && !_forcePathRecalculation)
                    {
                        ApproachWaypoint(_character, _patrolComponent, _path, _targetApproacher, ref _idling);
                    }
                    else
                    {
                        _idling = false;
                        FollowPatrol(_character, _patrolComponent, _path, _targetApproacher, _forcePathRecalculation, false);
                    }
                }
            }
            else
            {
                _targetApproacher.Reset();
                _idling = _patrolComponent.WaypointCount <= 1;
            }

        }



        /// <summary>
        /// Retargets the approacher at the character's formation slot when a restart is needed,
        /// then advances it. A restart happens when forced, on attach, when the approacher is not
        /// running, within 1.5 units of its last target, or above 3 units per second of agent
        /// velocity. Nothing is retargeted when the animation controller is missing or the
        /// NavMeshAgent is disabled, but a running approacher is still updated.
        /// </summary>
        private static void FollowPatrol(Character _character, Components.Patrol _patrol, NavMeshPath _path, TargetApproacher _targetApproacher, bool _forcePathRecalculation, bool _handleAttach)
        {

            NavMeshAgent navMeshAgent = _character.UnityComponentCache.NavMeshAgent;
            AnimationController animationController = _character.UnityComponentCache.AnimationController;

            if (animationController != null && navMeshAgent.enabled)
            {

                if (   _forcePathRecalculation
                    || _handleAttach
                    || _targetApproacher.Status != TargetApproacher.EStatus.Running            
                    || ((_targetApproacher.TargetPosition - _character.Position).sqrMagnitude < MaxRemainingDistanceToRecalculateSqr || MinVelocityToRecalculateSqr < navMeshAgent.velocity.sqrMagnitude))
                {
                    
                    Vector3 waypointWorld;
                    // The target is this member's slot in the formation, not the raw waypoint
                    // position.
                    _patrol.GetTargetWorldPosition(_character.Id, out waypointWorld);

                    Components.Patrol.Waypoint waypoint = _patrol.CurrentWaypoint;
                    EMovementSpeed minSpeed = waypoint.MinSpeed;
                    // The waypoint's minimum speed converted into an animation speed value; every
                    // branch below uses it.
                    float minDeltaSpeed = animationController.CalculateSpeed(minSpeed);


                    if (_handleAttach)
                    {

                        // On attach the direction runs from the patrol's own position toward the
                        // waypoint; a zero delta stays zero after Normalize, which leaves the
                        // target on the character itself.
                        Vector3 deltaPosToTarget = waypoint.Position - _patrol.Position;
                        deltaPosToTarget.Normalize();

                        Vector3 attachWorldTarget = _character.Position + deltaPosToTarget * TargetDeltaMagnitudeOnAttach;

                        // If a path is found, the provisional move is force-played as an animation
                        // task and the approacher is reset rather than restarted; with no path,
                        // nothing is started.
                        if (navMeshAgent.enabled && navMeshAgent.CalculatePath(attachWorldTarget, _path))
                        {
                            animationController.TaskManager.CreateAnimationTaskMoveToForcePlay(_path, minDeltaSpeed);
                            _targetApproacher.Reset();
                        }
                    }

                    else if (waypoint.WarpTarget)
                    {
                        // Warp targets skip the speed blend and restart at the waypoint's minimum
                        // speed.
                        RestartTargetApproacher(_character, _targetApproacher, waypointWorld, minDeltaSpeed);
                    }

                    else
                    {

                        Vector3 deltaWorldTarget = waypointWorld - _character.Position;
                        float magnitudeDeltaWorld = deltaWorldTarget.magnitude;
                        // Distance left beyond the 3-unit blend zone; a negative value means the
                        // character is already inside it.
                        float restMagnitude = magnitudeDeltaWorld - MinMaxDeltaInterpolateSpeed;
                        float deltaSpeed;

                        if (restMagnitude < 0)
                        {
                            // Inside the zone the base is walk speed. If walk is slower than the
                            // waypoint minimum, it is blended toward the minimum by distance/3:
                            // 1.5 units away gives factor 0.5, halfway between the two, and at the
                            // slot itself the result is plain walk speed.
                            deltaSpeed = animationController.CalculateSpeed(EMovementSpeed.Walk);

                            if (deltaSpeed < minDeltaSpeed)
                            {
                                deltaSpeed = Mathf.Lerp(deltaSpeed, minDeltaSpeed, magnitudeDeltaWorld / MinMaxDeltaInterpolateSpeed);
                            }
                        }
                        else
                        {
                            float maxDeltaSpeed = animationController.CalculateSpeed(waypoint.MaxSpeed);
                            // Outside the zone the largest of three values is taken: the minimum
                            // speed, the waypoint's maximum speed and restMagnitude/3. For
                            // example, 12 units away gives rest 9 and a third candidate of 3.
                            deltaSpeed = Mathf.Max(minDeltaSpeed, maxDeltaSpeed, restMagnitude / MinMaxDeltaInterpolateSpeed);
                        }

                        RestartTargetApproacher(_character, _targetApproacher, waypointWorld, deltaSpeed);
                    }
                }
            }

            // Runs after any restart, so a freshly restarted approacher advances in the same call,
            // with the forced flag passed through.
            if (_targetApproacher.Status == TargetApproacher.EStatus.Running)
            {
                _targetApproacher.Update(_forcePathRecalculation);
            }

        }



        /// <summary>
        /// Moves an idling patrol's member onto its slot and switches it to the waypoint idle on
        /// arrival. While _idling is already true the method does nothing, so the idle animation
        /// starts only on the call where _idling turns from false to true.
        /// </summary>
        private static void ApproachWaypoint(Character _character, Components.Patrol _patrol, NavMeshPath _path, TargetApproacher _targetApproacher, ref bool _idling)
        {

            bool idlingInitially = _idling;

            NavMeshAgent navMeshAgent = _character.UnityComponentCache.NavMeshAgent;
            AnimationController animationController = _character.UnityComponentCache.AnimationController;

            if (!idlingInitially)
            {

                Vector3 position = _character.Position;

                Vector3 waypointWorld;
                _patrol.GetTargetWorldPosition(_character.Id, out waypointWorld);

                // The path is searched with the full parkour mask; if none is found, _idling stays
                // false and the character is left as it was for this call.
                if (NavMesh.CalculatePath(position, waypointWorld, NavMeshLayers.FullParcourMaskPreset, _path))
                {

                    // One corner or fewer means start and slot coincide; otherwise a path shorter
                    // than 0.4 units also counts as arrived.
                    _idling = _path.corners.Length <= 1;

                    if (!_idling)
                    {
                        float remainingDistance = _path.CalculateLength();
                        _idling = remainingDistance < MaxRemainingDistanceToIdle;
                    }

                    if (!_idling)
                    {
                        Vector3 deltaTarget = waypointWorld - position;
                        float deltaTargetMagnitude = deltaTarget.magnitude;

                        float speed;
                        // Speed blends from idle to walk by straight-line distance over 1 unit:
                        // 0.25 units gives a quarter of the way, and from 1 unit on it is plain
                        // walk speed. The approacher is restarted on every call and updated with
                        // recalculation forced.
                        speed = Mathf.Lerp(animationController.CalculateSpeed(EMovementSpeed.Idle), animationController.CalculateSpeed(EMovementSpeed.Walk), deltaTargetMagnitude/WalkToIdleMaxDelta);
                        
                        RestartTargetApproacher(_character, _targetApproacher, waypointWorld, speed);
                        _targetApproacher.Update(true);
                    }
                }
            }

            if (_idling && !idlingInitially)
            {
                // Stops and clears any NavMesh movement before the idle animation starts; a
                // disabled agent is left alone.
                if (navMeshAgent.enabled)
                {
                    navMeshAgent.Stop();
                    navMeshAgent.ResetPath();
                }

                Components.Patrol.Waypoint waypoint = _patrol.CurrentWaypoint;
                IdleType idleType = animationController.CharacterDefinition.GetIdleType(waypoint.IdleCategory);

                // Unlike ForceRotationOfWaypoint, the character turns through an animation task
                // here; TowardsCenter falls back to a plain idle when the character is within 0.1
                // units of the waypoint.
                switch (waypoint.RotationType)
                {
                    case ERotationAtWaypoint.Rotation:
                        animationController.TaskManager.CreateAnimationTaskNpcTurningAndIdle(idleType, waypoint.Rotation.eulerAngles.y);
                        break;

                    case ERotationAtWaypoint.TowardsCenter:
                        float angle;
                        if (CalcLookToCenterRotation(_character, waypoint, out angle))
                        {
                            animationController.TaskManager.CreateAnimationTaskNpcTurningAndIdle(idleType, angle);
                        }
                        else
                        {
                            animationController.TaskManager.CreateAnimationTaskIdle(idleType, false, true);
                        }
                        break;

                    default:
                        animationController.TaskManager.CreateAnimationTaskIdle(idleType, false, true);
                        break;
                }
            }

        }



        /// <summary>
        /// Restarts from scratch on every call: reset, then the new target and speed with the
        /// 0.3-unit stop distance (0.09 squared), then start.
        /// </summary>
        private static void RestartTargetApproacher(Character _character, TargetApproacher _targetApproacher, Vector3 _target, float _speed)
        {
            _targetApproacher.Reset();
            _targetApproacher.SetData(_character.Id, _target, _speed, StopApproachinDistanceSqr);
            _targetApproacher.Approach();
        }



        private static void AddHighlight(EntityId _id)
        {

            // Uses the Hiding layer and the Hiding selection mode; RemoveHighlight clears that
            // same layer.
            _id.GameEntity.Highlight.SetMode(Highlight.EHighlightLayer.Hiding, Highlight.ESelectionMode.Hiding);

        }



        private static void RemoveHighlight(EntityId _id)
        {
            _id.GameEntity.Highlight.RemoveMode(Highlight.EHighlightLayer.Hiding);
        }
        #endregion

    }
}
