/*
 * Decides which movement or interaction a character can perform from its current spot, using
 * NavMesh raycasts to find walkable edges and physics raycasts to probe walls, drops and landing
 * surfaces. CheckAcrobatics drives the main path: it finds a NavMesh edge ahead, then tries
 * hotspots, off-mesh links, jump searches and finally a rebound off a corner, and returns the
 * first interaction that succeeds together with a target position, direction and object. The jump
 * searches cast pitched rays outward from the edge and validate landings with
 * NavMesh.SamplePosition and walking-path comparisons, so a landing that a short enough walk
 * reaches is rejected. The checks read the mutable tuning fields in the nested Acrobatics class,
 * and the horizontal-to-wall search leaves its chosen edge in JumpHorizontalToWallLastEdge for
 * later readers. Separate entry points cover civilian-cover patrols, single jump validation, roof
 * edges, leaps into haystacks and hideout locators.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission.Logic;
using SolraDor.Utils.Extensions;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Logic.StateMachines;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Debug;
using SolraDor.Utils;

using UnityEngine;

namespace Assets.Scripts.Mission.Motion
{
    /// <summary>
    /// Class responsible on checking if assassin can use any motion in front of him. 
    /// </summary>
    public static class ParcourHelper
    {
        /// <summary>
        /// Tunable distances, angles and switches read directly by the checks below; they are
        /// non-readonly static fields, so a change takes effect on the next call of any check that
        /// uses them.
        /// </summary>
        public static class Acrobatics
        {
            #region JUMPS

            /// <summary>
            /// Gates the CheckJumpHorizontalToWall call inside CheckAcrobatics; while false that
            /// search is skipped and JumpHorizontalToWallLastEdge keeps whatever it held before.
            /// </summary>
            public static bool EnableJumpHorizontalToWall = false;

            #endregion

            /// <summary>
            /// Length of the forward and two diagonal NavMesh probes in CheckAcrobatics; if the
            /// forward probe meets no NavMesh boundary within this distance, no acrobatic
            /// interaction is considered.
            /// </summary>
            public static float EdgeDistance = 1.0f;                // (m) Distance from current position to check for possible motions 
            /// <summary>
            /// Shared tolerance: CheckAcrobatics compares it with the angle between the input
            /// forward and the edge normal and with the rebound wall angle, and CheckLinksCompare
            /// with the link's facing.
            /// </summary>
            public static float EdgeAngle = 40;                     // (degrees) Maximum angle between target edge and desired direction
            /// <summary>
            /// CheckLinksCompare rejects a link whose start lies this far or farther above or below
            /// the search point, using a strict less-than on the absolute vertical offset.
            /// </summary>
            public static float MaxLinkHeightDifference = 0.75f;    // (m) Height difference so the link is still valid
            /// <summary>
            /// When true, CheckLinks drops every DROP_DOWN link before comparing candidates,
            /// regardless of how many other links are found.
            /// </summary>
            public static bool IgnoreJumpDownLinks = true;          // Ignore jump down links if any other valid solution is available

            /// <summary>
            /// Read by CanUseLocatorDirectly as the lowest accepted signed distance to the locator
            /// plane; being negative, it lets the assassin stand up to half a meter on the plane's
            /// back side.
            /// </summary>
            public static float HideoutDirectTriggerDistanceInside = -0.5f; // (m) How far inside of the step plane the assassin may be
            /// <summary>
            /// Upper bound of the same signed plane distance in CanUseLocatorDirectly.
            /// </summary>
            public static float HideoutDirectTriggerDistanceOutside = 2.0f; // (m) How far outside of the step plane the assassin may be
            /// <summary>
            /// Added to the locator's MaxOffset to give the allowed distance from the step measured
            /// along the plane.
            /// </summary>
            public static float HideoutDirectTriggerExtraOffset = 0.2f;     // (m) Extra offset from step when checking distance
            /// <summary>
            /// Checked before any plane math, so a locator on another floor is refused even when
            /// its plane distance fits.
            /// </summary>
            public static float HideoutDirectTriggerMaxDeltaY = 1.0f;       // (m) Maximum height difference between assassin and locator step

            /// <summary>
            /// CheckAcrobatics moves the link search point this far back from the NavMesh edge hit,
            /// against the forward direction, then shortens it with a NavMesh raycast if a boundary
            /// lies in between.
            /// </summary>
            public static float LinkOffsetFromEdge = 1.0f;      // (m) 
            /// <summary>
            /// Used both as the off-mesh link query radius and, squared (2 m gives 4), as the
            /// starting best distance in CheckLinks, so a link start must lie strictly inside this
            /// radius of the search point.
            /// </summary>
            public static float LinkSearchRadius = 2f;          // (m) Search radius for links in whole path, not just in edge
            /// <summary>
            /// Radius of the OverlapSphere around the character in CheckHotspots.
            /// </summary>
            public static float HotspotSearchRadius = 1f;          // (m) Search radius for hotspots in whole path, not just in edge
            /// <summary>
            /// The wall and floor probes in CheckAcrobatics start this far behind the character and
            /// are lengthened by the same amount, so they still reach MinClearDistance ahead of it;
            /// their hit distances include this offset.
            /// </summary>
            public static float ClearRaycastOffset = 0.2f;      // (m) Offset raycast to deal with sloped ground
            /// <summary>
            /// Reach of the wall and floor probes measured from the character.
            /// </summary>
            public static float MinClearDistance = 2.0f;        // (m) Min distance to be checked from edge along normal direction
            /// <summary>
            /// A rebound needs both the wall and floor probes to hit closer than this; as hit
            /// distances include ClearRaycastOffset, the surfaces must be within 1.0 m ahead of the
            /// character with the default values.
            /// </summary>
            public static float MaxWallDistance = 1.2f;         // (m) Max distance to be considered wall
            /// <summary>
            /// Ray origins for jumps, hotspot line of sight and the lower forward probe are raised
            /// by this height so low floor bumps do not block them.
            /// </summary>
            public static float ObstacleHeight = 0.4f;         // (m) Height where most of the obstacles start
            /// <summary>
            /// Height of the upper forward probe in CheckAcrobatics; when that probe and the lower
            /// one both hit close ahead, a rebound is considered instead of a jump.
            /// </summary>
            public static float WallHeight = 3.0f;              // (m) 

            #region JUMPS

            /// <summary>
            /// SamplePosition radius for landing points and, in CanJumpToPoint, the largest allowed
            /// gap between the sampled NavMesh point and the requested target.
            /// </summary>
            public static float JumpNavMeshLookUpRadius = 0.25f; // (m) Maximum distance from jump impact point to NavMesh

            /// <summary>
            /// Jumps are searched only when the NavMesh edge ahead is closer than this; farther
            /// edges still allow hotspots, links and rebounds.
            /// </summary>
            public static float JumpEdgeDistance = 0.5f; // (m) Maximum distance from assasin to NavMesh edge to trigger jumps

            /// <summary>
            /// Horizontal limit for jump landings; CheckPreferredJump also clamps the preferred
            /// length to it.
            /// </summary>
            public static float JumpMaxLength = 9.0f; // (m) Maximum length of a jump
            /// <summary>
            /// CheckAcrobatics runs CheckJumps with this limit first, so a landing without fall
            /// damage wins over a deeper one found by the second pass.
            /// </summary>
            public static float JumpMaxFallHeightNoDamage = 12.4f;   // (m) Maximum falling height with no fall damage
            /// <summary>
            /// Limit of the second, deeper CheckJumps pass and the vertical limit for
            /// CanJumpToPoint and CheckPreferredJump.
            /// </summary>
            public static float JumpMaxFallHeightDamaged = 20.0f;    // (m) Maximum falling height with fall damage

            /// <summary>
            /// Step between consecutive samples along the jump direction; smaller values cost more
            /// raycasts per check, and with the defaults CheckJumps samples from 0.25 m up to 5.75
            /// m, about 23 rays.
            /// </summary>
            public static float JumpSampleOffset = 0.25f;    // (m) Jump samples distance

            /// <summary>
            /// Downward pitch of the sample ray nearest the edge; the pitch is interpolated towards
            /// JumpForwardFallAngle as the sample moves out to JumpForwardStraightLength.
            /// </summary>
            public static float JumpDownFallAngle = 70;    // (degree) Angle of fall on down jumps
            /// <summary>
            /// Pitch of samples at or beyond JumpForwardStraightLength, since Mathf.Lerp clamps,
            /// and the angle in the maximum jump length formula of CanJumpToPoint and
            /// CheckPreferredJump.
            /// </summary>
            public static float JumpForwardFallAngle = 45; // (degree) Angle of fall on forward jumps

            /// <summary>
            /// Farthest forward sample distance in CheckJumps and the base term of the maximum jump
            /// length, to which a height-dependent term is added.
            /// </summary>
            public static float JumpForwardStraightLength = 6;    // (m) Length of forward in the air 

            /// <summary>
            /// A down jump is refused when a complete walking path exists that is shorter than
            /// direct distance times the multiplier plus this; with the defaults a landing 5 m away
            /// is refused if the walk is under 6 m.
            /// </summary>
            public static float JumpDownMinExtraWalkingDistance = 1.0f;       // (m) Minimum extra walking distance relative to direct distance for down jumps
            /// <summary>
            /// Multiplier in that comparison; 1.0 leaves the threshold as direct distance plus
            /// JumpDownMinExtraWalkingDistance.
            /// </summary>
            public static float JumpDownMinExtraWalkingMultiplier = 1.0f;     // (%/100) Minimum extra walking distance relative to direct distance for down jumps

            /// <summary>
            /// A forward jump counts only when walking there fails, is partial, or is at least
            /// direct distance times the multiplier plus this; for 5 m with the defaults that is 5
            /// × 1.3 + 4 = 10.5 m.
            /// </summary>
            public static float JumpForwardMinExtraWalkingDistance = 4.0f;   // (m) Minimum extra walking distance relative to direct distance for forward jumps
            public static float JumpForwardMinExtraWalkingMultiplier = 1.3f; // (%/100) Minimum extra walking distance relative to direct distance for forward jumps
            /// <summary>
            /// In CheckJumps a later landing must be more than this above the lowest valid landing
            /// seen so far before it can become a forward jump target.
            /// </summary>
            public static float JumpForwardMinHeightDelta = 2.5f;      // (m) Minimum height for forward jumps to trigger extra walking check

            /// <summary>
            /// Upper bound of the sampled distance outward from the edge in
            /// CheckJumpHorizontalToWall, shortened by any obstacle ahead.
            /// </summary>
            public static float JumpHorizontalToWallStraightLength = 8f;           // (m) Max distance parallel to the wall
            /// <summary>
            /// Sampling starts this far plus one JumpSampleOffset from the edge, so very short
            /// jumps are not tried.
            /// </summary>
            public static float JumpHorizontalToWallMinStraightLength = 3f;        // (m) Min distance parallel to the wall
            /// <summary>
            /// Passed as the maximum drop; it sets both the length of each pitched sample ray and
            /// the rejection of deeper landings.
            /// </summary>
            public static float JumpHorizontalToWallMaxHeight = 6f;                // (m) 
            /// <summary>
            /// Passed as the maximum horizontal distance between the raised edge point and a
            /// landing.
            /// </summary>
            public static float JumpHorizontalToWallMaxLength = 12f;               // (m) 
            /// <summary>
            /// Converted to a cosine (30° gives about 0.866) and compared with dot products of the
            /// edge normal and the two approach directions.
            /// </summary>
            public static float JumpHorizontalToWallMaxAngle = 30f;                // (degrees)

            /// <summary>
            /// Radius of EdgeDetector.GetEdges around the chosen landing point.
            /// </summary>
            public static float JumpHorizontalToWallEdgeLookupRadius = 1.5f;       // (m) 
            /// <summary>
            /// Largest vertical offset allowed between the landing and the candidate edge point.
            /// </summary>
            public static float JumpHorizontalToWallMaxHeightDifference = 1.5f;    // (m) 
            /// <summary>
            /// Height above the NavMesh edge of the outward sampling origin, and height above the
            /// landing of the point used to rank candidate edges.
            /// </summary>
            public static float JumpHorizontalToWallObstacleHeight = 1.5f;         // (m)
            /// <summary>
            /// Below the outside raycast origin there must be no static collider within this depth
            /// plus the Y offset, so the edge really borders a gap.
            /// </summary>
            public static float JumpHorizontalToWallMinGapDepth = 3f;              // (m)
            /// <summary>
            /// Pushes the gap and clearance rays out from the edge along its first normal.
            /// </summary>
            public static float JumpHorizontalToWallRaycastOffsetZ = 0.5f;         // (m) Outside wall, relative to edge
            /// <summary>
            /// Raises those rays above the landing height.
            /// </summary>
            public static float JumpHorizontalToWallRaycastOffsetY = 0.1f;         // (m) Up, relative to target
            /// <summary>
            /// Sideways shift along the edge for the extra pair of clearance rays on each side.
            /// </summary>
            public static float JumpHorizontalToWallRaycastOffsetX = 0.25f;        // (m) Grid

            #endregion

        }

        /// <summary>
        /// Limits for choosing a patrol to hide in, used by CheckCivilianCovers and
        /// CheckCivilianCover.
        /// </summary>
        public static class CivilianCover
        {
            /// <summary>
            /// OverlapSphere radius around the agent's destination, or around the current position
            /// when the agent has no path.
            /// </summary>
            public const float SearchRadius = 1.1f;
            /// <summary>
            /// Compared with DistanceXZSquared results, so heights are ignored and no square root
            /// is needed; both the tapped point and the current position must be inside it.
            /// </summary>
            public const float MaxCurrentToPatrolDistSqr = 2.25f; // 1.5f * 1.5f;
        }

        /// <summary>
        /// Result kinds of the checks; Invalid is the first member, so
        /// default(EEnvironmentInteraction) and None both equal Invalid.
        /// </summary>
        public enum EEnvironmentInteraction
        {
            Invalid,
            /// <summary>
            /// CheckHotspots found an interactable ahead; the target object is its collider's
            /// GameObject.
            /// </summary>
            Hotspot,
            /// <summary>
            /// A patrol within reach was chosen; the target entity is the patrol.
            /// </summary>
            CivilianCover,
            /// <summary>
            /// An off-mesh link was chosen; the link entity and its type are returned.
            /// </summary>
            Link,
            /// <summary>
            /// A landing higher than the first valid one that walking cannot reach cheaply.
            /// </summary>
            JumpForward,
            /// <summary>
            /// The first valid landing of CheckJumps, or a preferred-length landing.
            /// </summary>
            JumpDown,
            /// <summary>
            /// Both forward probes hit close ahead and the wall faces the character within
            /// EdgeAngle.
            /// </summary>
            Rebound,
            /// <summary>
            /// A landing next to a suitable edge; the edge is stored in
            /// JumpHorizontalToWallLastEdge.
            /// </summary>
            JumpHorizontalToWall,
            /// <summary>
            /// Alias with the same value as Invalid, so comparisons against either give the same
            /// result.
            /// </summary>
            None = Invalid
        }


        #region EdgeRecognition

        /// <summary>
        /// Set of booleans to enable/disable visuals and logs
        /// </summary>
        public static bool Debugging = false;

        /// <summary>
        /// Dead zone of ComputeRelativeDirection: a horizontal dot product within ±0.15, roughly
        /// 81° to 99° apart, is treated as neither up nor down.
        /// </summary>
        public static float RelativeDirectionThreshold = 0.15f;

        /// <summary>
        /// Static collider mask cached once; the jump checks OR it with the mission barrier mask so
        /// barriers also block jumps.
        /// </summary>
        public static readonly int s_physicalLayerMask = (int)(Layers.StaticCollidersLayersMaskPreset);


        /// <summary>
        /// Written only when CheckJumpHorizontalToWall succeeds and not cleared on failure, so it
        /// holds the edge of the latest successful search; read it right after a
        /// JumpHorizontalToWall result.
        /// </summary>
        public static EdgeObject JumpHorizontalToWallLastEdge = null;
        

        /// <summary>
        /// Checks the distance one can walk in a given direction until hitting a wall, using NavMesh.Raycast
        /// </summary>
        /// <param name="_position"></param>
        /// <param name="_forward"></param>
        /// <param name="maxDistance"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static float ClearDistanceForward(Vector3 _position, Vector3 _forward, float maxDistance = 2, int mask = -1)
        {
            NavMeshHit navMeshHit = default(NavMeshHit);
            // A true result from SafeRaycast means the NavMesh ray met a boundary before the end
            // point; its hit distance is clamped so the result stays within maxDistance.
            if (NavigationHelper.SafeRaycast(_position, _position + _forward * maxDistance, ref navMeshHit, mask))
            {
                return Mathf.Min(navMeshHit.distance, maxDistance);
            }
            // No boundary along the ray, so the whole requested distance counts as clear.
            return maxDistance;
        }

        /// <summary>
        /// Looks for a mission barrier along _forward, starting one unit behind and half a meter
        /// above _position; the length of _forward sets how far ahead the check reaches.
        /// </summary>
        public static bool IsLeavingMissionArea(Vector3 _position, Vector3 _forward)
        {
            RaycastHit hit;
            return CheckForAnimusWalls(_position, _forward, 1f, 0.5f, out hit);
        }

        /// <summary>
        /// Casts against the mission barrier layer only and reports a hit only when the barrier is
        /// struck from its front side.
        /// </summary>
        public static bool CheckForAnimusWalls(Vector3 _position, Vector3 _forward, float _backOffset, float _upOffset,
            out RaycastHit _hit)
        {
            var direction = _forward.normalized;
            var distance = _forward.magnitude + _backOffset;
            // The origin steps back one unit along the direction while the length adds
            // _backOffset; with IsLeavingMissionArea's value of 1 the ray ends exactly above
            // _position + _forward.
            var origin = _position + Vector3.up * _upOffset - direction;
            if (!Physics.Raycast(origin, direction, out _hit, distance, (int)Layers.MissionBarrierLayerMask))
            {
                return false;
            }

            // Barriers are one-sided: a hit whose surface normal does not point along the barrier
            // transform's forward (dot product not positive) is ignored and the method returns
            // false.
            return Vector3.Dot(_hit.normal, _hit.collider.transform.forward) > 0;
        }

        /// <summary>
        /// Classifies the target direction as pointing along (Up) or against (Down) the reference direction on the horizontal plane
        /// </summary>
        /// <param name="_targetDirection"></param>
        /// <param name="_referenceDirection"></param>
        /// <returns></returns>
        public static eDirection ComputeRelativeDirection(Vector3 _targetDirection, Vector3 _referenceDirection)
        {
            // Flattening both vectors compares headings only; a vertical or zero vector normalizes
            // to zero, the dot product is then 0 and the result is Invalid.
            _referenceDirection.y = 0;
            _referenceDirection.Normalize();

            _targetDirection.y = 0;
            _targetDirection.Normalize();

            // Example: target (1,0,1) against reference (0,0,1) gives a dot of about 0.707, above
            // the threshold, so Up; (1,0,0.1) gives about 0.0995, inside the dead zone, so
            // Invalid.
            var dotProd = Vector3.Dot(_targetDirection, _referenceDirection);
            if (dotProd > RelativeDirectionThreshold)
                return eDirection.Up;
            if (dotProd < -RelativeDirectionThreshold)
                return eDirection.Down;

            return eDirection.Invalid;
        }


        /// <summary>
        /// Checks if there is a roof within the parcour helper raycast distance from the given position in a specific direction.
        /// </summary>
        /// <param name="_character"></param>
        /// <returns></returns>
        public static bool IsAtRoofEdge(Character _character)
        {
            // Uses the character's facing as the probe direction with default distance, depth and
            // balcony height, and discards the roof normal and height outputs.
            var roofNormal =Vector3.zero;
            float roofHeight = 0f;
            return IsAtRoofEdge(_character, _character.Rotation * Vector3.forward, out roofNormal, out roofHeight);
        }

        /// <summary>
        /// Finds a NavMesh boundary ahead, checks that the air above and beyond it is open at
        /// balcony height, then measures the drop to the ground below the probe end; returns true
        /// only when ground is hit, lies within 1 m of NavMesh, and is more than _minDepth below
        /// the edge.
        /// </summary>
        public static bool IsAtRoofEdge(Character _character, Vector3 _direction, out Vector3 _roofNormal,
            out float _roofHeight, float _distance = 2f, float _minDepth = 1f, float _maxBalconyHeight = 1f)
        {
            // The NavMesh ray runs from 0.3 m behind the character to _distance + 0.3 m ahead, so
            // its boundary search also covers the character's own spot.
            float safetyOriginOffset = 0.3f;

            var origin = _character.Position - _direction*safetyOriginOffset;
            var target = _character.Position + _direction*(_distance + safetyOriginOffset);


            NavMeshHit navMeshHit = default(NavMeshHit);
            // No boundary hit means walkable NavMesh continues ahead, so there is no edge and the
            // outputs are zeroed below.
            if (NavigationHelper.SafeRaycast(origin, target, ref navMeshHit,
                    NavMeshLayers.WalkableLayerMaskPreset))
            {
                var edgePosition = navMeshHit.position;

                // Depth of the final downward probe; also returned as the height when that probe
                // hits nothing, though the result is then false.
                var roofDefaultDepth = 100f;

                // From here on the origin is at balcony height, so the first physics ray tests the
                // space from behind the character to the point above the edge.
                origin += Vector3.up*_maxBalconyHeight;

                var roofSafetyMid = edgePosition + Vector3.up*_maxBalconyHeight;

                // The downward probe starts above the end of the NavMesh probe at edge height plus
                // _maxBalconyHeight and reaches about roofDefaultDepth below the character's
                // level.
                var sampleOrigin = target + Vector3.down*roofDefaultDepth;
                var endSample = sampleOrigin;
                endSample.y = roofSafetyMid.y;

                // The normal is set as soon as an edge is found, so it survives even when the
                // later depth tests return false.
                _roofNormal = navMeshHit.normal;

                if (!Physics.Raycast(origin, (roofSafetyMid - origin).normalized, (origin - roofSafetyMid).magnitude,
                    (int) (Layers.StaticCollidersLayersMaskPreset)))
                {
                    // Second leg: from above the edge out to above the probe end; any static
                    // collider there means a wall or railing rather than a drop.
                    if (!Physics.Raycast(roofSafetyMid, (endSample - roofSafetyMid).normalized,
                        (endSample - roofSafetyMid).magnitude,
                        (int) (Layers.StaticCollidersLayersMaskPreset)))
                    {
                        RaycastHit endSampleHit;
                        var hasHit = Physics.Raycast(endSample, (sampleOrigin - endSample).normalized,
                            out endSampleHit,
                            (sampleOrigin - endSample).magnitude, (int) (Layers.StaticCollidersLayersMaskPreset));
                        // The NavMesh query uses area mask -1, every area, so any NavMesh surface
                        // within 1 m of the ground hit counts.
                        var roofPosSampled = hasHit && NavMesh.SamplePosition(endSampleHit.point, out navMeshHit, 1f, -1);

                        // The hit distance is measured from balcony height above the edge, so
                        // subtracting _maxBalconyHeight leaves the drop below the edge: ground 5 m
                        // below with a 1 m balcony gives a 6 m hit and a height of 5, which passes
                        // the default 1 m minimum.
                        _roofHeight = hasHit ? endSampleHit.distance - _maxBalconyHeight : roofDefaultDepth;

                        return hasHit && roofPosSampled && _roofHeight > _minDepth;
                    }
                }
            }

            // Reached when no edge is found or either clearance ray is blocked.
            _roofNormal = Vector3.zero;
            _roofHeight = 0;

            return false;
        }

        /// <summary>
        /// Accepts a leap when a NavMesh boundary lies between the character and the haystack
        /// centre, the haystack is more than 2 m below that boundary, it is close enough
        /// horizontally for the drop, and two static-collider rays from the edge to above the
        /// haystack are clear.
        /// </summary>
        public static bool CanLeapOfFaith(Character _character, Haystack _haystack, out Vector3 _edgePosition)
        {
            Vector3 haystackLocation = _haystack.InteractionLocators.Center.transform.position;
            
            NavMeshHit navMeshHit = default(NavMeshHit);
            // If the straight NavMesh ray reaches the haystack without crossing a boundary there
            // is no edge to leap from and the method fails.
            if (NavigationHelper.SafeRaycast(_character.Position, haystackLocation, ref navMeshHit,
                NavMeshLayers.WalkableLayerMaskPreset))
            {
                var edgePosition = navMeshHit.position;

                // dir runs from the edge to the haystack, so downDistance is positive when the
                // haystack is lower.
                var dir = haystackLocation - edgePosition;
                float downDistance = -dir.y;
                float forwardDistance = dir.LengthXZ();

                // Allowed horizontal reach grows with the drop: 10 m up to a 5 m drop, 20 m from a
                // 50 m drop, 15 m at 27.5 m, linear in between because Clamp01 holds the ends.
                float maxDistance = Mathf.Lerp(10f, 20f, Mathf.Clamp01((downDistance - 5f) / (50f - 5f)));

                if (downDistance > 2f && forwardDistance < maxDistance)
                {

                    // The clearance path goes horizontally at obstacle height from the edge to 60%
                    // of the way, then straight to 2 m above the haystack.
                    var origin = edgePosition + Vector3.up * Acrobatics.ObstacleHeight;
                    var target = haystackLocation + Vector3.up * 2f;
                    var middle = Vector3.Lerp(origin, target, 0.6f);
                    middle.y = origin.y;

                    if (!Physics.Raycast(origin, (middle - origin).normalized, (middle - origin).magnitude,
                        (int)(Layers.StaticCollidersLayersMaskPreset)))
                    {
                        if (!Physics.Raycast(middle, (target - middle).normalized,
                            (target - middle).magnitude,
                            (int)(Layers.StaticCollidersLayersMaskPreset)))
                        {
                            _edgePosition = edgePosition;
                            return true;
                        }
                    }
                }

            }

            // On failure the output falls back to the character's own position.
            _edgePosition = _character.Position;
            return false;
        }

        /// <summary>
        /// Checks if a jump is allowed between current position and a given target
        /// 
        /// Executes two raycasts:
        /// - one from the current object position in direction of the target, stopping at the target's horizontal distance
        /// - one from the endpoint of the first raycast going down to target position
        /// </summary>
        /// <param name="_currentPosition"></param>
        /// <param name="_targetPosition"></param>
        /// <returns></returns>
        public static bool IsJumpPathClear(Vector3 _currentPosition, Vector3 _targetPosition)
        {
            // Both legs include mission barriers. Example: from (0,0,0) to (3,-4,0) the first leg
            // runs from (0,0.4,0) to (3,0.4,0) and the second down to (3,-3.8,0).
            Vector3 min = _currentPosition + Acrobatics.ObstacleHeight * Vector3.up;

            Vector3 deltaT = _targetPosition - _currentPosition;
            deltaT.y = 0;
            float jumpLength = deltaT.magnitude;
            Vector3 directionT = deltaT.normalized;

            Vector3 intermediary = min + directionT * jumpLength;
            // When the target is higher than the start, the second leg runs upward instead.
            Vector3 end = _targetPosition + Vector3.up * 0.2f;

            if (Physics.Raycast(min, (intermediary - min).normalized, (intermediary - min).magnitude,
                s_physicalLayerMask | (int) Layers.MissionBarrierLayerMask))
            {
                return false;
            }

            if (Physics.Raycast(intermediary, (end - intermediary).normalized, (end - intermediary).magnitude,
                s_physicalLayerMask | (int) Layers.MissionBarrierLayerMask))
            {
                return false;
            }

            return true;
        }
        
        
        /// <summary>
        /// Checks if assassin can jump to a point. Input parameters are:
        /// 
        /// - Current position, used as jump start point
        /// - Target position, expected to be in the navMesh and near the jump target impact point
        /// 
        /// There are many validations to be passed:
        /// - Assassin must be able to reach an Edge point
        /// - The jump must be below the configured fall height limit
        /// - Jumps must not be longer than absolute limit
        /// - jumps must not be longer than allowed in the given fall height
        /// - target point must be directly projectable to edge position following jump trajectory
        /// - the target position must be above a navMess layer
        /// </summary>
        /// <param name="_currentPosition"></param>
        /// <param name="_targetPosition"></param>
        /// <returns>true if the jump can be executed</returns>
        public static bool CanJumpToPoint(Vector3 _currentPosition, Vector3 _targetPosition, bool _checkPath = true)
        {
            // min is the start lifted to obstacle height; later rays start there so ground bumps
            // do not block them.
            Vector3 min = _currentPosition + Acrobatics.ObstacleHeight*Vector3.up;

            Vector3 deltaT = _targetPosition - _currentPosition;
            // fallHeight is positive when the target is lower; upward targets are refused just
            // below.
            float fallHeight = -deltaT.y;
            deltaT.y = 0;
            float jumpLength = deltaT.magnitude;

            {
                if (fallHeight < 0 || fallHeight > Acrobatics.JumpMaxFallHeightDamaged || jumpLength > Acrobatics.JumpMaxLength)
                    return false;
                // Maximum horizontal length grows with the drop: with the defaults Mathf.Atan of
                // 45° in radians is about 0.666, so a 4 m drop gives about 6 + 6.0 = 12.0 m, and
                // the 9 m JumpMaxLength check above is then the tighter limit.
                var maxJumpLength = Acrobatics.JumpForwardStraightLength + fallHeight/Mathf.Atan(Acrobatics.JumpForwardFallAngle*Mathf.Deg2Rad);
                
                if (jumpLength > maxJumpLength)
                    return false;
            }
            
            NavMeshHit navMeshHit = default(NavMeshHit);
            // The NavMesh ray must hit a boundary between start and target; a target reachable
            // along open NavMesh is not a jump.
            if (!NavigationHelper.SafeRaycast(_currentPosition, _targetPosition, ref navMeshHit, NavMeshLayers.WalkableLayerMaskPreset))
            {
                return false;
            }

            Vector3 directionT = deltaT.normalized;

            // directR sits above the target's horizontal spot at the start's obstacle height; the
            // downward ray reaches the fall height plus 0.9 m to find the landing surface with
            // some margin.
            Vector3 directR = min + directionT*jumpLength;
            RaycastHit hit;
            if (!Physics.Raycast(directR, Vector3.down, out hit, fallHeight + Acrobatics.ObstacleHeight + 0.5f,
                s_physicalLayerMask | (int)Layers.MissionBarrierLayerMask))
            {
                return false;
            }

            if (
                !NavMesh.SamplePosition(hit.point, out navMeshHit, Acrobatics.JumpNavMeshLookUpRadius,
                    NavMeshLayers.WalkableLayerMaskPreset))
            {
                return false;
            }

            {
                var lookupPoint = navMeshHit.position;

                float lookupRadious = (lookupPoint - _targetPosition).magnitude;

                // The surface hit must resolve to NavMesh within JumpNavMeshLookUpRadius of the
                // requested target, so the landing stays close to the point the caller asked for.
                if(lookupRadious > Acrobatics.JumpNavMeshLookUpRadius)
                    return false;
            }
            // make sure the end is investigated
            Vector3 extra = navMeshHit.position + Vector3.up*0.2f;

            Vector3 di = Vector3.down;
            float hi = min.y - navMeshHit.position.y;
            // With di = down, di.y is -1, so inters = landing + up × hi: the point directly above
            // the landing at the raised start height. Example: min.y 0.4 and landing y -3 give hi
            // 3.4, so inters is 3.4 m above the landing.
            Vector3 inters = navMeshHit.position + di*hi/di.y;

            // Two clearance legs, horizontal from min to inters and then down to 0.2 m above the
            // landing; a hit on either refuses the jump.
            if (Physics.Raycast(min, (inters - min).normalized, out hit, (inters - min).magnitude,
                s_physicalLayerMask | (int) Layers.MissionBarrierLayerMask))
            {
                return false;
            }
            if (Physics.Raycast(inters, (extra - inters).normalized, out hit, (extra - inters).magnitude,
                s_physicalLayerMask | (int) Layers.MissionBarrierLayerMask))
            {
                return false;
            }

            // With _checkPath, a complete walking path shorter than direct distance ×
            // JumpDownMinExtraWalkingMultiplier + JumpDownMinExtraWalkingDistance refuses the
            // jump; failing or partial paths allow it.
            if (_checkPath)
            {
                var path = new NavMeshPath();

                if (NavMesh.CalculatePath(_currentPosition, navMeshHit.position,
                        NavMeshLayers.WalkableLayerMaskPreset, path))
                {
                    if (path.status == NavMeshPathStatus.PathComplete)
                    {
                        if (path.CalculateLength() <
                            (navMeshHit.position - _currentPosition).magnitude*Acrobatics.JumpDownMinExtraWalkingMultiplier + Acrobatics.JumpDownMinExtraWalkingDistance)
                        {
                            return false;
                        }
                    }
                }
            }


            return true;
        }

        //--------------------------------------------

        public static EEnvironmentInteraction CheckCivilianCovers(PlayerCharacter _playerChar, 
            NavMeshAgent _navMeshAgent, Vector3 _currentPosition, 
            ref Vector3 _targetPosition, ref Entity _targetEntity)
        {
            // Covers are considered only while approaching a tapped position or within one turn of
            // arriving somewhere; approaching an entity refuses at once.
            if(_playerChar.GetIsApproachingTarget())
            {
                return EEnvironmentInteraction.Invalid;
            }
            if(_playerChar.GetIsApproachingPosition())
            {
                // doesn't work on tapping to position, otherwise it's fine for steps as well
                if(!_playerChar.GetIsApproachingTappedPosition())
                {
                    return EEnvironmentInteraction.Invalid;
                }
            }
            else if(LogicMain.CurrentTurn - _playerChar.PlayerEventHandler.PositionArrivalTurn > 1)
            {
                // auto-correct points may cause an approach, but don't allow the use of covers
                return EEnvironmentInteraction.Invalid;
            }


            // The sphere centres on where the agent is heading if it has a path, so covers near
            // the destination are found before arrival.
            var pos = _navMeshAgent.hasPath ? _navMeshAgent.destination : _currentPosition;

            var hits = Physics.OverlapSphere(pos, CivilianCover.SearchRadius, 
                (int)(Layers.InteractorsLayerMask));

            for (int i = 0; i < hits.Length; i++)
            {
                var hit = hits[i];

                if (hit.tag != "Interactable")
                {
                    continue;
                }

                // The first collider, in the order OverlapSphere returns them, whose patrol passes
                // wins; CheckCivilianCover has then written _targetPosition and _targetEntity.
                if(CheckCivilianCover(_playerChar, _currentPosition, hit,
                    ref _targetPosition, ref _targetEntity))
                {
                    return EEnvironmentInteraction.CivilianCover;
                }
            }

            return EEnvironmentInteraction.Invalid;
        }

        /// <summary>
        /// Walks from the hit collider to its parent's EntityWrapperComponent, requires an
        /// NpcCharacter with an approachable patrol, and accepts the patrol only when both the
        /// tapped point, if any, and the current position lie within 1.5 m horizontally of the
        /// formation centre.
        /// </summary>
        private static bool CheckCivilianCover(PlayerCharacter _playerChar, Vector3 _currentPosition, 
            Collider _target, ref Vector3 _targetPosition, ref Entity _targetEntity)
        {
            var hotspot = _target.transform.parent;

            if (hotspot == null)
            {
                return false;
            }

            var component = hotspot.GetComponent<EntityWrapperComponent>();

            if (component == null)
            {
                return false;
            }

            if (component.Entity == null)       //Entities can become null when the logic scene is closed.
            {
                return false;
            }

            var npc = component.Entity as NpcCharacter;
            if(npc == null)
            {
                return false;
            }

            var patrol = npc.Patrol;

            // Ship captain patrols are excluded; every other type continues.
            switch (patrol.PatrolDefinition.Definition.Type)
            {
                case EPatrolType.SHIP_CAPTAIN:
                    return false;
            }

            if (!PlayerHelper.AssassinInteraction.CanApproachPatrol(patrol.Id, patrol.PatrolDefinition.Definition.InteractionReason))
            {
                return false;
            }

            // do not use the patrol we were hidden within, until a certain time passed
            if(LogicMain.CurrentTime - _playerChar.GetHidingInPatrolEndTime() < 1f)
            {
                return false;
            }

            var patrolCmp = patrol.PatrolComponent;

            var patrolPos = patrolCmp.Formation.CalcCurrentMemberCenter();

            // When the player tapped a position, that point must be within 1.5 m horizontally of
            // the patrol centre; otherwise the difference is 0 and this test passes.
            var diffPatrolPos = 
                _playerChar.GetIsApproachingTappedPosition() ? 
                _playerChar.GetApproachPosition().DistanceXZSquared(patrolPos) :
                0.0f;

            if (diffPatrolPos >= CivilianCover.MaxCurrentToPatrolDistSqr)
            {
                return false;
            }

            // Example: a current position 1.2 m from the centre gives 1.44 < 2.25 and the patrol
            // is taken; 2 m gives 4 and it is refused.
            float distSqr = _currentPosition.DistanceXZSquared(patrolPos);
            
            if(distSqr < CivilianCover.MaxCurrentToPatrolDistSqr)
            {
                // The target entity is the patrol, not the NPC whose collider was hit.
                _targetEntity = patrol;
                _targetPosition = patrolPos;
                return true;
            }

            return false;
        }

        //--------------------------------------------

        public static EEnvironmentInteraction CheckAcrobatics(NavMeshAgent _navMeshAgent, Vector3 _position, Vector3 _direction, out eLinkType _linkType, out OffMeshLinkEntity _link, out Vector3 _targetPosition, out Vector3 _targetDirection, out GameObject _targetObject, float _preferredLength = -1)
        {
            // Outputs start neutral, so an early Invalid leaves the link type at default and
            // target position and direction at the inputs; later failed jump searches can still
            // overwrite _targetPosition.
            _linkType = default(eLinkType); // default neutral value until comparisons are made
            _link = null; // marked as null (empty)
            _targetPosition = _position; // position at that moment
            _targetDirection = _direction; // direction
            _targetObject = null;
        
            Vector3 forward = _direction;
            forward.y = 0;
            forward.Normalize();
            // A direction with no horizontal part normalizes to zero and is refused; any other
            // direction normalizes to length 1 and passes.
            if (forward.sqrMagnitude <= 0.5f)
            {
                return EEnvironmentInteraction.Invalid;
                 
            }

            Vector3 position = _position;
            // Three probe targets EdgeDistance ahead: straight, and turned 45° right and left
            // about the vertical axis.
            Vector3 edgeTarget = position + forward*Acrobatics.EdgeDistance;
            Vector3 rightTarget = position + Quaternion.Euler(0,45, 0)*forward*Acrobatics.EdgeDistance;
            Vector3 leftTarget = position + Quaternion.Euler(0, -45, 0) * forward * Acrobatics.EdgeDistance;
            
            // check to see that we are close to an edge
            NavMeshHit navHit = default(NavMeshHit);
            // SafeRaycast reports true when a NavMesh boundary is met before the target; without
            // one there is open ground ahead and no interaction.
            if (!NavigationHelper.SafeRaycast(position, edgeTarget, ref navHit, _navMeshAgent.areaMask))
            {
                if (Debugging)
                {
                    DebugUtil.DrawRay(position, edgeTarget - position, Color.red);
                }
                return EEnvironmentInteraction.Invalid;
            }

            // edge_direction may be different from _direction! (user might press direction on a wrong angle)
            Vector3 edgeDirection = -navHit.normal;
            edgeDirection.y = 0;
            edgeDirection.Normalize();
            // From here the returned direction faces the edge, until the face-to-face test below
            // may restore the input direction.
            _targetDirection = edgeDirection;

            if (Debugging)
            {
                DebugUtil.DrawRay(position, edgeTarget - position, Color.green);
            }

            if (Debugging)
            {
                DebugUtil.DrawRay(position, edgeTarget - position, Color.blue);
            }

            // Hotspots take priority over the other interactions here; CheckHotspots resets
            // _targetPosition to the position when it finds nothing.
            if (CheckHotspots(_navMeshAgent, position, forward, out _targetPosition, out _targetObject))
            {
                return EEnvironmentInteraction.Hotspot;
            }

            // The link search point sits LinkOffsetFromEdge behind the edge hit, which can be
            // behind the character when it stands near the edge; the NavMesh ray keeps it on
            // reachable NavMesh.
            Vector3 linkTarget = navHit.position - forward * Acrobatics.LinkOffsetFromEdge;
            NavMeshHit navMeshLinkHit = default(NavMeshHit);
            if (NavigationHelper.SafeRaycast(position, linkTarget, ref navMeshLinkHit, _navMeshAgent.areaMask))
            {
                linkTarget = navMeshLinkHit.position;
            }

            // check if there is an link on the path to the target
            _linkType = CheckLinks(linkTarget, forward, ref _link, ref _targetPosition);

            // A non-default link type means CheckLinks accepted a link and already wrote its end
            // position into _targetPosition.
            if (_linkType != default(eLinkType))
            {
                return EEnvironmentInteraction.Link;
            }

            // check if edge is face to face (needs two NavMesh.Raycasts)
            NavMeshHit navHitRight = default(NavMeshHit);
            var rightSuccess = NavigationHelper.SafeRaycast(position, rightTarget, ref navHitRight,
                _navMeshAgent.areaMask);
            NavMeshHit navHitLeft = default(NavMeshHit);
            var leftSuccess = NavigationHelper.SafeRaycast(position, leftTarget, ref navHitLeft,
                _navMeshAgent.areaMask);

            // if yes, use current direction regardless of user input
            if (rightSuccess && leftSuccess)
            {
                // Both diagonal probes also hit a boundary, so the edge spans the character's
                // front; the unflattened input direction is returned instead of the edge normal.
                _targetDirection = _direction;
            }
            else
            {
                // Otherwise the edge must face the input direction within EdgeAngle; with 40° a
                // press more than 40° off the edge normal is refused.
                bool correctAngle = Vector3.Angle(forward, edgeDirection) <= Acrobatics.EdgeAngle;
                if (!correctAngle)
                {
                    return EEnvironmentInteraction.Invalid;
                }
            }
            RaycastHit wallHit;
            // isFacingWall is true when this upper probe hits nothing, meaning the space
            // MinClearDistance ahead at WallHeight is open; the probe starts ClearRaycastOffset
            // behind the character.
            bool isFacingWall =
                !Physics.Raycast(
                    position + Vector3.up*Acrobatics.WallHeight - forward*Acrobatics.ClearRaycastOffset, forward,
                    out wallHit, Acrobatics.MinClearDistance + Acrobatics.ClearRaycastOffset,
                    s_physicalLayerMask);

            if (Debugging)
            {
                if (isFacingWall)
                {
                    DebugUtil.DrawRay(
                        position + Vector3.up*Acrobatics.WallHeight - forward*Acrobatics.ClearRaycastOffset,
                        -edgeDirection*Acrobatics.MinClearDistance, Color.red);
                }
                else
                {
                    DebugUtil.DrawRay(
                        position + Vector3.up*Acrobatics.WallHeight - forward*Acrobatics.ClearRaycastOffset,
                        -edgeDirection*Acrobatics.MinClearDistance, Color.green);
                }
            }

            RaycastHit floorHit;
            // Same probe at ObstacleHeight; isFacingFloor is true when nothing low blocks the way
            // ahead.
            bool isFacingFloor =
                !Physics.Raycast(
                    position + Vector3.up*Acrobatics.ObstacleHeight - forward*Acrobatics.ClearRaycastOffset,
                    forward, out floorHit, Acrobatics.MinClearDistance + Acrobatics.ClearRaycastOffset,
                    s_physicalLayerMask);

            if (Debugging)
            {
                if (isFacingFloor)
                {
                    DebugUtil.DrawRay(
                        position + Vector3.up*Acrobatics.ObstacleHeight - forward*Acrobatics.ClearRaycastOffset,
                        forward*Acrobatics.MinClearDistance, Color.red);
                }
                else
                {
                    DebugUtil.DrawRay(
                        position + Vector3.up*Acrobatics.ObstacleHeight - forward*Acrobatics.ClearRaycastOffset,
                        forward*Acrobatics.MinClearDistance, Color.green);
                }
            }

            // check if there's something in the back of the assassin so that it becomes safe to jump away

            if (isFacingWall && isFacingFloor && navHit.distance < Acrobatics.JumpEdgeDistance)
            {
                // Jumps are tried only when both probes are open and the edge is within
                // JumpEdgeDistance; the order is preferred length, horizontal-to-wall when
                // enabled, then CheckJumps with the no-damage and then the damage fall limit, and
                // the first non-Invalid result is returned.
                var evaluationResult = EEnvironmentInteraction.Invalid;

                

                // A positive _preferredLength asks for a single landing at that distance before
                // any sampling.
                if(_preferredLength > 0)
                {
                    evaluationResult = CheckPreferredJump(position, navHit.position, forward, ref _targetPosition, Acrobatics.JumpMaxFallHeightDamaged, Acrobatics.JumpMaxLength, _preferredLength);
                    if (evaluationResult != EEnvironmentInteraction.Invalid)
                    {
                        return evaluationResult;
                    }
                }

                if (Acrobatics.EnableJumpHorizontalToWall)
                {
                    Profiling.Start("Check for jump to wall");
                    evaluationResult = CheckJumpHorizontalToWall(position, navHit.position, forward, out _targetPosition,
                                                                 Acrobatics.JumpHorizontalToWallMaxHeight, Acrobatics.JumpHorizontalToWallMaxLength);
                    Profiling.Stop();
                    if (evaluationResult != EEnvironmentInteraction.Invalid)
                    {
                        return evaluationResult;
                    }
                }

                Profiling.Start("Check for jumps (no fall damage)");
                // On failure CheckJumps writes its lowest sampled point into _targetPosition, so a
                // later Invalid return carries that point.
                evaluationResult = CheckJumps(position, navHit.position, forward, out _targetPosition,
                    Acrobatics.JumpMaxFallHeightNoDamage, Acrobatics.JumpMaxLength);
                Profiling.Stop();

                if (evaluationResult != EEnvironmentInteraction.Invalid)
                {
                    return evaluationResult;
                }
                
                Profiling.Start("Check for jumps (including fall damage)");
                evaluationResult = CheckJumps(position, navHit.position, forward, out _targetPosition,
                    Acrobatics.JumpMaxFallHeightDamaged, Acrobatics.JumpMaxLength);
                Profiling.Stop();
                
                if (evaluationResult != EEnvironmentInteraction.Invalid)
                {
                    return evaluationResult;
                }
            }
            // Low profile ends the search here, so rebounds need another profile state.
            var profileState = PlayerHelper.PlayerProfile.CurrentStateType;
            if (profileState == EStateType.PlayerProfile_Low)
            {
                return EEnvironmentInteraction.Invalid;
            }
            // check if it's running face to wall or corner
            if (!isFacingWall && wallHit.distance < Acrobatics.MaxWallDistance
                && !isFacingFloor && floorHit.distance < Acrobatics.MaxWallDistance)
            {
                // valid corner
                Vector3 invertedHitNormal = floorHit.normal;
                // Reached only when both probes hit within MaxWallDistance; the floor probe's
                // normal gives the wall orientation.
                invertedHitNormal.y = 0;
                invertedHitNormal.Normalize();

                // The flattened normal is flipped if it points along forward, so it faces back
                // toward the character and -invertedHitNormal points into the wall.
                if (Vector3.Dot(invertedHitNormal, forward) > 0)
                {
                    invertedHitNormal *= -1;
                }

                // Target position and direction are written before the angle test, so an Invalid
                // result below still returns the wall hit.
                _targetDirection = -invertedHitNormal;
                _targetPosition = floorHit.point;

                // Rebound when the wall faces the input direction within EdgeAngle; a wall hit
                // squarely gives 0°.
                if (Vector3.Angle(forward, -invertedHitNormal) <= Acrobatics.EdgeAngle)
                {
                    return EEnvironmentInteraction.Rebound;
                }
            }

            return EEnvironmentInteraction.Invalid;
        }

        /// <summary>
        /// Samples pitched rays outward from the edge to find the highest landing that walking
        /// cannot reach cheaply, then looks near it for an edge that faces back along the jump, has
        /// a real gap outside it and clear lines to the landing; the edge nearest a point 1.5 m
        /// above the landing wins.
        /// </summary>
        private static EEnvironmentInteraction CheckJumpHorizontalToWall(Vector3 _currentPosition,
                                                                         Vector3 _edgePosition,
                                                                         Vector3 _normalizedDirection,
                                                                         out Vector3 _targetPosition,
                                                                         float _maxHeight,
                                                                         float _maxLength)
        {
            float sample = Acrobatics.JumpSampleOffset;
            // Sampling starts JumpHorizontalToWallObstacleHeight above the NavMesh edge.
            Vector3 edgePosition = _edgePosition + Acrobatics.JumpHorizontalToWallObstacleHeight * Vector3.up;

            float zMin = sample + Acrobatics.JumpHorizontalToWallMinStraightLength;
            float zMax = Acrobatics.JumpHorizontalToWallStraightLength;

            _targetPosition = _currentPosition;

            RaycastHit hit;
            // An obstacle straight ahead shortens the sampled range to its distance.
            if (Physics.Raycast(edgePosition, _normalizedDirection, out hit, zMax,
                s_physicalLayerMask | (int)Layers.MissionBarrierLayerMask))
            {
                zMax = hit.distance;
            }

            NavMeshPath path = new NavMeshPath();

            // compute target position
            Vector3 edgePositionOnNavMesh = _currentPosition;
            bool isJumpMRingFound = false;
            
            // Contains height of the highest jump target found so far
            float elementaryFallbackMinimumHeight = float.MinValue;
            // Lowest height reached so far by any sample ray end or hit; it starts at the
            // character's height, so only points below it update advancedFallback.
            float minReachedWallHeight = _currentPosition.y;
            // Contains position with smallest height reached by any sample
            Vector3 advancedFallback = _currentPosition;

            while (zMin < zMax)
            {
                // Pitch eases from JumpDownFallAngle at the edge to JumpForwardFallAngle at
                // JumpForwardStraightLength; with this method's 3.25 m start and the defaults it
                // begins near 56.5°.
                float alpha = Mathf.Lerp(Acrobatics.JumpDownFallAngle, Acrobatics.JumpForwardFallAngle, zMin / Acrobatics.JumpForwardStraightLength);
                Quaternion rotation = Quaternion.LookRotation(_normalizedDirection) * Quaternion.Euler(alpha, 0, 0);
                Vector3 forward = rotation * Vector3.forward;

                // A positive X rotation after LookRotation tips the ray downward, so forward.y is
                // -sin(alpha) and this length reaches exactly _maxHeight below the origin; 6 m at
                // 45° needs about 8.49 m.
                float distance = _maxHeight / -forward.y;

                Vector3 impactOrigin = edgePosition + _normalizedDirection * zMin;

                if (Debugging)
                {
                    DebugUtil.DrawRay(impactOrigin, forward * distance, Color.blue, 2f);
                }

                RaycastHit impactHit;
                // A miss still records the ray's end point as a fallback candidate and moves on.
                if (!Physics.Raycast(impactOrigin, forward, out impactHit, distance, s_physicalLayerMask | (int)Layers.MissionBarrierLayerMask))
                {
                    Vector3 maxPos = impactOrigin + forward * distance;
                    if (maxPos.y < minReachedWallHeight)
                    {
                        minReachedWallHeight = maxPos.y;
                        advancedFallback = maxPos;
                    }
                    zMin += sample;
                    continue;
                }

                NavMeshHit navHit;

                if (impactHit.point.y < minReachedWallHeight)
                {
                    minReachedWallHeight = impactHit.point.y;
                    advancedFallback = impactHit.point;
                }


                // Surface hits must resolve to walkable NavMesh within JumpNavMeshLookUpRadius.
                if (!NavMesh.SamplePosition(impactHit.point, out navHit,
                    Acrobatics.JumpNavMeshLookUpRadius,
                    NavMeshLayers.WalkableLayerMaskPreset))
                {
                    zMin += sample;
                    continue;
                }

                // make sure the end is investigated
                Vector3 impactSample = navHit.position;

                float deltaJumpHeight = edgePosition.y - impactSample.y;

                Vector3 deltaImpact = impactSample - edgePosition;
                deltaImpact.y = 0;
                float jumpLength = deltaImpact.magnitude;
                // Landings deeper than _maxHeight below the raised edge or farther than _maxLength
                // horizontally are skipped.
                if (deltaJumpHeight > _maxHeight || jumpLength > _maxLength)
                {
                    zMin += sample;
                    continue;
                }

                // Only a landing higher than the best one so far is tested; it becomes the new
                // target when the walk from the previous target, first the character's position,
                // fails, is partial, or is at least distance × 1.3 + 4 m with the defaults.
                if (impactSample.y > elementaryFallbackMinimumHeight)
                {
                    float extraDist = (impactSample - edgePositionOnNavMesh).magnitude * Acrobatics.JumpForwardMinExtraWalkingMultiplier + Acrobatics.JumpForwardMinExtraWalkingDistance;
                    // if it is not possible to walk to the new location or the walk is too long
                    if (!NavMesh.CalculatePath(edgePositionOnNavMesh, impactSample, NavMeshLayers.WalkableLayerMaskPreset, path)
                        || path.status != NavMeshPathStatus.PathComplete
                        || path.CalculateLength() >= extraDist)
                    {
                        elementaryFallbackMinimumHeight = impactSample.y;
                        edgePositionOnNavMesh = impactSample;
                        isJumpMRingFound = true;
                    }
                }
                zMin += sample;
            }

            // Without any qualifying landing the method falls back to advancedFallback.
            if (isJumpMRingFound)
            {
                _targetPosition = edgePositionOnNavMesh;

                List<EdgeObject> edges = EdgeDetector.GetEdges(_targetPosition, Acrobatics.JumpHorizontalToWallEdgeLookupRadius);

                EdgeObject bestEdge = null;
                Vector3 bestEndpointOffset = Vector3.zero;
                float bestDistance = float.MaxValue;

                Vector3 lengthMask = new Vector3(1, 0, 1);
                // Cosine of the allowed angle; dot products below it mean more than
                // JumpHorizontalToWallMaxAngle off.
                float dotAngle = Mathf.Cos(Acrobatics.JumpHorizontalToWallMaxAngle * Mathf.Deg2Rad);

                foreach (var edge in edges)
                {
                    // The edge's first normal, reversed, must point along the jump within
                    // JumpHorizontalToWallMaxAngle.
                    if (Vector3.Dot(-edge.Normals[0], _normalizedDirection) < dotAngle)
                    {
                        continue;
                    }


                    Vector3 jumpTarget = edge.ClosestPoint(_targetPosition);

                    Vector3 distProj = (jumpTarget - _targetPosition).Mask(lengthMask);

                    // zBoost divides the horizontal distance to the edge by the cosine between it
                    // and the reverse jump direction, placing secondCheckPoint back along the jump
                    // line; an edge 1 m away at 30° gives about 1.155 m.
                    float zBoost = distProj.magnitude / Vector3.Dot(distProj.normalized, -_normalizedDirection);

                    Vector3 secondCheckPoint = _targetPosition - _normalizedDirection * zBoost;
                    
                    // The edge point closest to that back-projected point is the candidate used by
                    // the remaining tests.
                    Vector3 edgeTarget = edge.ClosestPoint(secondCheckPoint);

                    if (Mathf.Abs(edgeTarget.y - _targetPosition.y) > Acrobatics.JumpHorizontalToWallMaxHeightDifference)
                    {
                        continue; // ignore edges in other heights
                    }

                    {
                        float angle = Vector3.Dot((_targetPosition - edgeTarget).Mask(lengthMask).normalized, _normalizedDirection);
                        if (angle < dotAngle)
                        {
                            continue; // angle between target_position and edgePoint is too big
                        }
                    }

                    {
                        float angle = Vector3.Dot((edgeTarget - _currentPosition).Mask(lengthMask).normalized, _normalizedDirection);
                        if (angle < dotAngle)
                        {
                            continue; // angle between target_position and edgePoint is too big
                        }
                    }

                    // The ray origin sits JumpHorizontalToWallRaycastOffsetZ out from the edge
                    // along its first normal, just above landing height.
                    Vector3 raycastOrigin = edgeTarget + edge.Normals[0] * Acrobatics.JumpHorizontalToWallRaycastOffsetZ;
                    raycastOrigin.y = _targetPosition.y + Acrobatics.JumpHorizontalToWallRaycastOffsetY;

                    // check there is ground at target position
                    if (Physics.Raycast(raycastOrigin, Vector3.down, out hit, Acrobatics.JumpHorizontalToWallMinGapDepth + Acrobatics.JumpHorizontalToWallRaycastOffsetY, (int)Layers.StaticCollidersLayersMaskPreset))
                    {
                        if (hit.distance < Acrobatics.JumpHorizontalToWallMinGapDepth + Acrobatics.JumpHorizontalToWallRaycastOffsetY)
                        {
                            continue; // there be floor near enough where character is supposed to land
                        }
                    }

                    Vector3 raycastTarget = _targetPosition + Vector3.up * Acrobatics.JumpHorizontalToWallRaycastOffsetY;

                    Vector3 raycastDiff = raycastTarget - raycastOrigin;
                    Vector3 raycastDiffNormalized = raycastDiff.normalized;
                    float raycastDiffMag = raycastDiff.magnitude;

                    // A ray starting inside a collider does not report it, so each clearance line
                    // is cast from both ends.
                    if (Physics.Raycast(raycastOrigin, raycastDiffNormalized, raycastDiffMag, (int)Layers.StaticCollidersLayersMaskPreset))
                    {
                        continue; // edge too low to even attempt jump
                    }
                    if (Physics.Raycast(raycastTarget, -raycastDiffNormalized, raycastDiffMag, (int)Layers.StaticCollidersLayersMaskPreset))
                    {
                        continue; // jump path blocked by something
                    }

                    // The same pair is repeated JumpHorizontalToWallRaycastOffsetX to each side
                    // along the edge, six rays in all, so thin bars between the centre rays are
                    // caught.
                    Vector3 extraRaycastOffset = (edge.End - edge.Start).normalized * Acrobatics.JumpHorizontalToWallRaycastOffsetX; // Grid

                    // same as above but for grids
                    if (Physics.Raycast(raycastOrigin + extraRaycastOffset, raycastDiffNormalized, raycastDiffMag, (int)Layers.StaticCollidersLayersMaskPreset))
                    {
                        continue;
                    }
                    if (Physics.Raycast(raycastTarget + extraRaycastOffset, -raycastDiffNormalized, raycastDiffMag, (int)Layers.StaticCollidersLayersMaskPreset))
                    {
                        continue;
                    }
                    if (Physics.Raycast(raycastOrigin - extraRaycastOffset, raycastDiffNormalized, raycastDiffMag, (int)Layers.StaticCollidersLayersMaskPreset))
                    {
                        continue;
                    }
                    if (Physics.Raycast(raycastTarget - extraRaycastOffset, -raycastDiffNormalized, raycastDiffMag, (int)Layers.StaticCollidersLayersMaskPreset))
                    {
                        continue;
                    }

                    // Candidates are ranked by distance from their edge point to 1.5 m above the
                    // landing; the nearest wins.
                    Vector3 wallPosition = _targetPosition + Vector3.up * Acrobatics.JumpHorizontalToWallObstacleHeight;

                    float currentDistance = (edgeTarget - wallPosition).magnitude;

                    if (bestEdge == null || currentDistance < bestDistance)
                    {
                        bestEdge = edge;
                        bestEndpointOffset = secondCheckPoint;
                        bestDistance = currentDistance;
                    }
                }

                if (bestEdge != null)
                {
                    // The chosen edge is published through the static field, while _targetPosition
                    // stays at the landing.
                    JumpHorizontalToWallLastEdge = bestEdge;

                    return EEnvironmentInteraction.JumpHorizontalToWall;
                }
            }

            // Reached both when no landing qualified and when no edge passed the tests.
            _targetPosition = advancedFallback;
            return EEnvironmentInteraction.Invalid; // fail
        }



        /// <summary>
        /// Tests one landing at the preferred distance beyond the NavMesh edge instead of sampling,
        /// returning JumpDown with that landing when the drop, the length limit and both clearance
        /// legs pass.
        /// </summary>
        private static EEnvironmentInteraction CheckPreferredJump(Vector3 _currentPosition, Vector3 _navMeshEdgePosition, 
            Vector3 _normalizedDirection, ref Vector3 _targetPosition, float _maxHeight, float _maxLength, float _preferedLength)
        {
            Vector3 min = _navMeshEdgePosition + Acrobatics.ObstacleHeight*Vector3.up;

            // The preferred length is clamped to [0, _maxLength]; a 12 m request with
            // JumpMaxLength 9 tests 9 m.
            float distT = Mathf.Clamp(_preferedLength, 0, _maxLength);
            
            Vector3 directR = min + _normalizedDirection*distT;
            RaycastHit hit;
            // The downward search reaches _maxHeight plus ObstacleHeight below the raised edge
            // point.
            if (!Physics.Raycast(directR, Vector3.down, out hit, _maxHeight + Acrobatics.ObstacleHeight,
                s_physicalLayerMask | (int)Layers.MissionBarrierLayerMask))
            {
                return EEnvironmentInteraction.Invalid;
            }

            NavMeshHit navMeshHit;
            // A tighter 0.2 m NavMesh lookup than the sampled searches use.
            if (
                !NavMesh.SamplePosition(hit.point, out navMeshHit, 0.2f,
                    NavMeshLayers.WalkableLayerMaskPreset))
            {
                return EEnvironmentInteraction.Invalid;
            }
            var tar = navMeshHit.position;

            // make sure the end is investigated
            Vector3 extra = navMeshHit.position + Vector3.up*0.2f;

            Vector3 di = Vector3.down;
            float hi = min.y - tar.y;
            // Same construction as CanJumpToPoint: inters is directly above the landing at the
            // raised edge height, and hi is the drop.
            Vector3 inters = tar + di*hi/di.y;
            
            Vector3 delta = tar - min;
            delta.y = 0;
            float distance = delta.magnitude;
            // Drop-dependent length limit measured from the raised edge point; a 3 m drop with the
            // defaults allows about 6 + 3 / 0.666 ≈ 10.5 m.
            float maxLength = Acrobatics.JumpForwardStraightLength + hi/Mathf.Atan(Acrobatics.JumpForwardFallAngle*Mathf.Deg2Rad);

            if (distance > maxLength)
            {
                return EEnvironmentInteraction.Invalid;
            }
            
            if (Physics.Raycast(min, (inters - min).normalized, out hit, (inters - min).magnitude,
                s_physicalLayerMask | (int)Layers.MissionBarrierLayerMask))
            {
                
                return EEnvironmentInteraction.Invalid;
            }
            if (Physics.Raycast(inters, (extra - inters).normalized, out hit, (extra - inters).magnitude,
                s_physicalLayerMask | (int)Layers.MissionBarrierLayerMask))
            {
                
                return EEnvironmentInteraction.Invalid;
            }

            // Only success writes the target; failures leave the ref _targetPosition as the caller
            // passed it.
            _targetPosition = tar;
            return EEnvironmentInteraction.JumpDown;
        }


        /// <summary>
        /// Walks sample points outward from the raised NavMesh edge and casts a pitched ray down
        /// from each, keeping the first valid landing as a JumpDown candidate and, after it, the
        /// highest landing that rises clearly above the lowest one and is hard to walk to as a
        /// JumpForward target; JumpForward beats JumpDown, and with neither the lowest point
        /// reached is returned with Invalid.
        /// </summary>
        private static EEnvironmentInteraction CheckJumps(Vector3 _currentPosition, Vector3 _navMeshEdgePosition, 
            Vector3 _normalizedDirection, out Vector3 _targetPosition, float _maxHeight, float _maxLength)
        {
            float sample = Acrobatics.JumpSampleOffset;
            Vector3 min = _navMeshEdgePosition + Acrobatics.ObstacleHeight*Vector3.up;

            float distMin = sample;
            float distMax = Acrobatics.JumpForwardStraightLength;

            _targetPosition = _currentPosition;

            RaycastHit hit;
            // An obstacle ahead at ObstacleHeight ends sampling at its distance.
            if (Physics.Raycast(min, _normalizedDirection, out hit, distMax, s_physicalLayerMask | (int)Layers.MissionBarrierLayerMask))
            {
                distMax = hit.distance;
            }
            if (Debugging)
            {
                DebugUtil.DrawRay(min, _normalizedDirection * distMax, Color.blue,2f);
            }

            Vector3 tar = Vector3.zero;
            bool sampleValid = false;
            NavMeshPath path = new NavMeshPath();

            // navMeshPosition is the anchor for walking comparisons: it follows each valid sample
            // until a forward jump is found, then holds the best forward landing.
            Vector3 navMeshPosition = Vector3.zero;
            bool isJumpMRingFound = false;

            // Lowest valid landing height so far, starting at the character's height.
            float targetMinHeight = _currentPosition.y;
            // Contains height of the highest forward jump target found so far
            float elementaryFallbackMinimumHeight = float.MinValue;

            // Contains position with smallest height reached by any sample
            float advancedFallbackMinimumHeight = _currentPosition.y;
            Vector3 advancedFallback = _currentPosition;

            while (distMin < distMax)
            {
                // Pitch goes from near JumpDownFallAngle for the first sample towards
                // JumpForwardFallAngle; 0.25 m gives about 69°.
                float alpha = Mathf.Lerp(Acrobatics.JumpDownFallAngle, Acrobatics.JumpForwardFallAngle, distMin / Acrobatics.JumpForwardStraightLength);
                Quaternion rotation = Quaternion.LookRotation(_normalizedDirection) * Quaternion.Euler(alpha, 0, 0);
                Vector3 forward = rotation * Vector3.forward;

                // forward.y is -sin(alpha), so this length reaches exactly _maxHeight below the
                // origin.
                float distance = _maxHeight / -forward.y;

                Vector3 impactOrigin = min + _normalizedDirection * distMin;

                // Misses and hits both feed advancedFallback, the lowest point reached, which is
                // returned only when nothing valid is found.
                if (!Physics.Raycast(impactOrigin, forward, out hit, distance, s_physicalLayerMask | (int)Layers.MissionBarrierLayerMask))
                {
                    Vector3 maxDistanceImpact = impactOrigin + forward * distance;
                    if (maxDistanceImpact.y < advancedFallbackMinimumHeight)
                    {
                        advancedFallbackMinimumHeight = maxDistanceImpact.y;
                        advancedFallback = maxDistanceImpact;
                    }

                    distMin += sample;
                    continue;
                }

                if (hit.point.y < advancedFallbackMinimumHeight)
                {
                    advancedFallbackMinimumHeight = hit.point.y;
                    advancedFallback = hit.point;
                }

                NavMeshHit navHit;
                if (!NavMesh.SamplePosition(hit.point, out navHit, Acrobatics.JumpNavMeshLookUpRadius, NavMeshLayers.WalkableLayerMaskPreset))
                {
                    distMin += sample;
                    continue;
                }

                float jumpHeight = min.y - navHit.position.y;
                Vector3 deltaImpact = navHit.position - min;
                deltaImpact.y = 0;
                float jumpLength = deltaImpact.magnitude;
                // Too deep or too far for this pass; the no-damage pass rejects drops above 12.4 m
                // here.
                if (jumpHeight > _maxHeight || jumpLength > _maxLength)
                {
                    distMin += sample;
                    continue;
                }

                // compute target position
                if (!sampleValid)
                {
                    // For the first valid landing only: a complete walk shorter than direct
                    // distance + 1 m with the defaults stops the whole search, which then returns
                    // Invalid with the fallback.
                    float extraDist = (navHit.position - _currentPosition).magnitude * Acrobatics.JumpDownMinExtraWalkingMultiplier + Acrobatics.JumpDownMinExtraWalkingDistance;
                    if (NavMesh.CalculatePath(_currentPosition, navHit.position, NavMeshLayers.WalkableLayerMaskPreset, path))
                    {
                        if (path.status == NavMeshPathStatus.PathComplete)
                        {
                            if (path.CalculateLength() < extraDist)
                            {
                                break;
                            }
                        }
                    }
                    // The first valid landing becomes the JumpDown target and the walking anchor.
                    tar = navHit.position;
                    navMeshPosition = navHit.position;
                    sampleValid = true;

                    if (PlayerHelper.PlayerProfile.CurrentStateType == EStateType.PlayerProfile_Low)
                    {
                        break; // stop asap for assassins in low profile
                    }
                }
                if (sampleValid)
                {
                    // The lowest valid landing sets the bar a forward jump must clear by
                    // JumpForwardMinHeightDelta; a first landing at y -5 sets the bar at -2.5, so
                    // a later landing at -2 qualifies on height.
                    targetMinHeight = Mathf.Min(targetMinHeight, navHit.position.y);
                    float extraDist = (navHit.position - navMeshPosition).magnitude * Acrobatics.JumpForwardMinExtraWalkingMultiplier + Acrobatics.JumpForwardMinExtraWalkingDistance;
                    if (navHit.position.y > targetMinHeight + Acrobatics.JumpForwardMinHeightDelta 
                        && navHit.position.y > elementaryFallbackMinimumHeight                        
                        )
                    {
                        // The higher landing is taken only when walking from the anchor fails, is
                        // partial, or is at least distance × 1.3 + 4 m.
                        if (!NavMesh.CalculatePath(navMeshPosition, navHit.position, NavMeshLayers.WalkableLayerMaskPreset, path) || path.status != NavMeshPathStatus.PathComplete || path.CalculateLength() >= extraDist)
                        {
                            elementaryFallbackMinimumHeight = navHit.position.y;
                            navMeshPosition = navHit.position;

                            isJumpMRingFound = true;
                        }
                    }
                    // Until a forward jump is found the anchor moves to each valid sample, so the
                    // walk test measures from the previous landing.
                    if(!isJumpMRingFound)
                    {
                        navMeshPosition = navHit.position;
                    }
                }

                distMin += sample;
            }

            // Result priority: forward jump, then down jump, then Invalid with the fallback.
            if (isJumpMRingFound)
            {
                _targetPosition = navMeshPosition;
                return EEnvironmentInteraction.JumpForward;
            }

            if (sampleValid)
            {
                _targetPosition = tar;
                return EEnvironmentInteraction.JumpDown;
            }

            _targetPosition = advancedFallback;
            return EEnvironmentInteraction.Invalid; // fail
        }

        #endregion

        #region Hotspots
        /// <summary>
        /// Returns the nearest active interactable hotspot within HotspotSearchRadius that lies no
        /// more than 90° from the direction and is not hidden behind unrelated static geometry.
        /// </summary>
        private static bool CheckHotspots(NavMeshAgent _navMeshAgent, Vector3 _currentPosition, Vector3 _direction, out Vector3 _targetPosition, out GameObject _targetObject)
        {
            Collider[] hits = Physics.OverlapSphere(_currentPosition, Acrobatics.HotspotSearchRadius, (int)Layers.InteractorsLayerMask);
            if (hits.Length > 0)
            {
                var colliders = new BBList<Collider>(hits);
                // Sorting by squared distance of bounds centres makes the nearest passing
                // candidate win.
                colliders.Sort((o, p) =>
                {
                    var dist = (o.bounds.center - _currentPosition).sqrMagnitude;
                    return dist.CompareTo((p.bounds.center - _currentPosition).sqrMagnitude);
                });

                foreach (var otherCollider in colliders)
                {
                    if (otherCollider.tag != "Interactable")
                    {
                        continue;
                    }

                    // Only the horizontal offset is used, both for the angle test and for the
                    // line-of-sight ray.
                    var diff = otherCollider.bounds.center - _currentPosition;
                    diff.y = 0;

                    // compare the direction of the hotspots to the direction of navigation
                    if (Vector3.Angle(_direction, diff) > 90)
                    {
                        continue;
                    }

                    // The hotspot data lives on the collider's parent; a missing or inactive
                    // HotspotMeta skips the collider.
                    var staticMetaComponent = (otherCollider.transform.parent).gameObject.GetComponent<HotspotMeta>();

                    if (staticMetaComponent == null ||
                        !((StaticObjectMeta) staticMetaComponent).Active)
                    {
                        continue;
                    }

                    //perform an additional safety check to ensure not to use hotspots through walls or obstacles
                    RaycastHit checkHit;
                    // Line of sight runs at ObstacleHeight along the horizontal offset; a hit is
                    // tolerated when the blocking collider shares the hotspot's parent or its
                    // parent is on the interactor layer.
                    if (Physics.Raycast(_currentPosition + Vector3.up * Acrobatics.ObstacleHeight, diff.normalized,
                                        out checkHit, diff.magnitude, (int)(Layers.StaticCollidersLayersMaskPreset)))
                    {
                        var otherColliderParentTransform = checkHit.collider.transform.parent;

                        // skip if the blocking collider has no parent, or belongs to another object that is not an interactor
                        if (otherColliderParentTransform == null ||
                            (otherColliderParentTransform != otherCollider.transform.parent &&
                             otherColliderParentTransform.gameObject.layer != Layers.InteractorsLayer))
                        {
                            continue;
                        }
                    }

                    // The collider's GameObject and its bounds centre are returned.
                    _targetObject = otherCollider.gameObject;
                    var bounds = otherCollider.bounds;
                    _targetPosition = bounds.center;
                    return true;
                }
            }

            _targetObject = null;
            _targetPosition = _currentPosition;
            return false;
        }

        #endregion

        #region OffMeshLinks

        /// <summary>
        /// Collects off-mesh links around the search point, drops CIVILIAN_COVER links and,
        /// depending on IgnoreJumpDownLinks, DROP_DOWN links, and lets CheckLinksCompare keep the
        /// closest acceptable start in each allowed direction.
        /// </summary>
        private static eLinkType CheckLinks(Vector3 _currentPosition, Vector3 _direction, ref OffMeshLinkEntity _link, ref Vector3 _targetPosition)
        {
            OffMeshLinkEntity bestLink = null;
            float minSqrDistance = Acrobatics.LinkSearchRadius * Acrobatics.LinkSearchRadius;

            var linkList = new BBList<OffMeshLinkManager.OffMeshLinkOctreeEntry>();
            Singleton<HotspotService>.Instance.OffMeshLinkManager.FindOffMeshLinks(_currentPosition, Acrobatics.LinkSearchRadius, linkList);

            if (Debugging)
            {
                DebugUtil.DrawCube(_currentPosition, new Vector3(1,1,1), Color.magenta, 2.0f);
            }

            // One NavMeshHit is reused for all comparisons; only the boolean results of those
            // raycasts are used.
            NavMeshHit navMeshHit = new NavMeshHit();

            foreach (var linkEntry in linkList)
            {
                OffMeshLinkEntity link = Singleton<HotspotService>.Instance.OffMeshLinkManager.GetEntity(linkEntry.Link);
                
                if (Acrobatics.IgnoreJumpDownLinks && link.LinkType == eLinkType.DROP_DOWN)
                {
                    continue;
                }

                if(link.LinkType == eLinkType.CIVILIAN_COVER)
                {
                    continue;
                }

                // The shared minSqrDistance means a later candidate wins only by being strictly
                // closer.
                CheckLinksCompare(_currentPosition, _direction, link, true, ref minSqrDistance,
                    ref bestLink, ref _targetPosition, ref navMeshHit);
                // Bidirectional links are also tried from their end towards their start.
                if (link.OffMeshLink.biDirectional)
                {

                    CheckLinksCompare(_currentPosition, _direction, link, false, ref minSqrDistance,
                        ref bestLink, ref _targetPosition, ref navMeshHit);

                }
            }

            if (bestLink != null)
            {
                _link = bestLink;
                return bestLink.LinkType;
            }

            // default(eLinkType) marks no link; CheckAcrobatics treats that value as failure.
            return default(eLinkType); // invalid
        }

        private static bool CheckLinksCompare(Vector3 _currentPosition, Vector3 _currentDirection, OffMeshLinkEntity _link, bool _forward, ref float _minSqrDistance, ref OffMeshLinkEntity _bestLink, ref Vector3 _targetPosition, ref NavMeshHit _navHit)
        {
            // For the reverse direction start and end swap and the link's local back axis is used
            // as its facing.
            Vector3 startPosition = _forward ? _link.StartPosition : _link.EndPosition;
            Vector3 endPosition = _forward ? _link.EndPosition : _link.StartPosition;
            Vector3 linkDirection = _forward ? Vector3.forward : Vector3.back;

            // Conditions below: closer than the best so far, link facing within EdgeAngle of the
            // direction, start within MaxLinkHeightDifference vertically, start reachable by a
            // straight NavMesh ray with no boundary, and link not blocked in this direction.
            Vector3 distT = startPosition - _currentPosition;
            float currentDistance = distT.sqrMagnitude;

            // if smallest, has a link and isn't blocked
            if (currentDistance < _minSqrDistance
                && Vector3.Angle(_currentDirection, _link.Rotation * linkDirection) <= Acrobatics.EdgeAngle
                && Mathf.Abs(distT.y) < Acrobatics.MaxLinkHeightDifference
                && !NavigationHelper.SafeRaycast(_currentPosition, startPosition, ref _navHit)
                && !Singleton<HotspotService>.Instance.OffMeshLinkManager.IsOffMeshLinkBlocked(_link.OffMeshLink, !_forward))
            {
                // A candidate is accepted when its start is closer than its end, or when its end
                // cannot be reached by a straight NavMesh ray; links whose far end is nearer and
                // already walkable are dropped.
                var end = endPosition - _currentPosition;
                if (currentDistance < end.sqrMagnitude || NavigationHelper.SafeRaycast(_currentPosition, endPosition, ref _navHit))
                {
                    _bestLink = _link;
                    _minSqrDistance = currentDistance;
                    _targetPosition = endPosition;

                    // For ACCESS links with a climb route the target moves onto the last climb
                    // entry's edge, at the point closest to the search point raised to that edge's
                    // mid height.
                    if (_link.LinkType == eLinkType.ACCESS && _link.ClimbRoute.ClimbRouteEntries.Count > 0)
                    {
                        var lastClimbEntry = _link.ClimbRoute.ClimbRouteEntries[_link.ClimbRoute.ClimbRouteEntries.Count - 1];
                        var sampleStart = _currentPosition;
                        sampleStart.y = lastClimbEntry.Edge.MidPoint.y;

                        _targetPosition = lastClimbEntry.Edge.ClosestPoint(sampleStart);
                    }

                    return true;
                }
            }

            return false;
        }

        #endregion
        /// <summary>
        /// Picks the closest hideout locator reachable for the agent and either enters the hideout
        /// at once, when CanUseLocatorDirectly accepts the assassin's position, or starts an
        /// approach to that locator; returns the result of the chosen call.
        /// </summary>
        public static bool TryEnterHideout(AssassinCharacter _assassin, HideoutObject _entity, NavMeshAgent _agent)
        {
            // Refused while a parkour move runs or is scheduled.
            if (_assassin.GetIsInParcourOrScheduled())
            {
                return false;
            }

            NavMeshPath path;
            Locator newLocator;
            // Locator choice uses the agent transform's position, while the direct-use test below
            // uses _assassin.Position.
            if (_entity.InteractionLocators.ChooseClosestLocator(_agent.transform.position, CharacterHelper.GetAutoPassableNavMeshLayerMask(_assassin), out newLocator, out path))
            {
                if (CanUseLocatorDirectly(_assassin.Position, newLocator))
                {
                    return _assassin.EnterHideout(_entity, newLocator);                    
                }
                else
                {
                    return _assassin.AssassinCharacterStateMachines.AssassinApproachingTarget.SetTarget(_entity.Id, EInteractionReason.InteractWithObject, newLocator);
                }
            }                

            return false;
        }

        /// <summary>
        /// Accepts the position when it is within HideoutDirectTriggerMaxDeltaY vertically of the
        /// step, within the signed plane distance range, and inside a region around the step that
        /// widens with distance in front of the plane.
        /// </summary>
        public static bool CanUseLocatorDirectly(Vector3 _assassin, Locator _locator)
        {
            Vector3 stepPos =_locator.Step.transform.position;
            if(Mathf.Abs(_assassin.y - stepPos.y) > Acrobatics.HideoutDirectTriggerMaxDeltaY)
            {
                return false;
            }
            // _assassin is a struct copy, so flattening it to the step height does not change the
            // caller's value.
            _assassin.y = stepPos.y; // plane has same height as the step

            // Signed distance, positive on the side the plane normal points to.
            float dist = _locator.Plane.GetDistanceToPoint(_assassin);

            if(dist < Acrobatics.HideoutDirectTriggerDistanceInside)
            {
                return false;
            }

            if(dist > Acrobatics.HideoutDirectTriggerDistanceOutside)
            {
                return false;
            }

            Vector3 pointOnPlane = _assassin - _locator.Plane.normal * dist;

            // additional check to avoid corners from trigger too far away
            if((pointOnPlane - _assassin).sqrMagnitude > Acrobatics.HideoutDirectTriggerDistanceOutside * Acrobatics.HideoutDirectTriggerDistanceOutside)
            {
                return false;
            }

            // Distance along the plane between the projected position and the step.
            float distToStep = (pointOnPlane - stepPos).magnitude;

            // simulate a sphere in front of the step
            float maxDist = _locator.MaxOffset + Acrobatics.HideoutDirectTriggerExtraOffset;

            // Behind the plane only a circle of radius maxDist around the step is accepted.
            if (dist < 0f)
            {
                return distToStep < maxDist;
            }

            // simulate a box in front of the step
            if(distToStep > maxDist)
            {
                // In front, the allowed sideways overshoot beyond maxDist equals the distance from
                // the plane: MaxOffset 0.5 gives maxDist 0.7, and at 1.0 m from the plane a step
                // distance of 1.5 passes (0.8 < 1.0) while 2.0 fails (1.3).
                return distToStep - maxDist < dist;
            }

            // Within maxDist of the step in front of the plane.
            return true;
        }
    }
}
