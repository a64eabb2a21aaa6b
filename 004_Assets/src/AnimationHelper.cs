/*
 * Turns the relative positions and facings of two objects into animation directions, rotations and
 * turn steps, and nudges an entity's next animated position and rotation onto the nav mesh. The
 * direction helpers flatten vectors onto the horizontal plane before comparing them, so height
 * differences do not enter the result. The turn helpers convert between signed angle deltas and
 * 45-degree turn enum values, using the constants and lookup tables below. The nav-mesh helpers
 * only write AnimationController.NextPosition and NextRotation. They blend toward the sampled
 * values each frame instead of snapping, except for near hits in StayOnNavMesh.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Combat;

public class AnimationHelper
{
    /// <summary>
    /// Angular width in degrees of one turn step; it is also the half-width of the sectors in
    /// DetermineDirection and the front band in DetermineDirection6Ways.
    /// </summary>
    private const float NpcTurnDirectionStep = 45f;
    /// <summary>
    /// Largest absolute delta the turn lookup expects; the delta is divided by it to get a 0..1
    /// fraction of the table.
    /// </summary>
    private const float NpcTurnDirectionMax = 180f;
    /// <summary>
    /// Deltas smaller than this many degrees produce NpcTurnDirection.Invalid, meaning no turn.
    /// </summary>
    private const float NpcTurnThreshold = 7f;
    
    /// <summary>
    /// Indexed by the rounded step in DetermineNpcTurnDirection; index 0 repeats Cw45, so a delta
    /// past the threshold but under 22.5 degrees still turns by 45 rather than by nothing.
    /// </summary>
    private static readonly int[] NpcTurnDirectionsCw = new[]
    {
        (int)Assets.Scripts.Animation.NpcTurnDirection.Cw45,
        (int)Assets.Scripts.Animation.NpcTurnDirection.Cw45,
        (int)Assets.Scripts.Animation.NpcTurnDirection.Cw90,
        (int)Assets.Scripts.Animation.NpcTurnDirection.Cw135,
        (int)Assets.Scripts.Animation.NpcTurnDirection.Cw180
    };

    /// <summary>
    /// Counter-clockwise mirror of the table above, used for negative deltas.
    /// </summary>
    private static readonly int[] NpcTurnDirectionsCcw = new[]
    {
        (int)Assets.Scripts.Animation.NpcTurnDirection.Ccw45,
        (int)Assets.Scripts.Animation.NpcTurnDirection.Ccw45,
        (int)Assets.Scripts.Animation.NpcTurnDirection.Ccw90,
        (int)Assets.Scripts.Animation.NpcTurnDirection.Ccw135,
        (int)Assets.Scripts.Animation.NpcTurnDirection.Ccw180
    };

    /// <summary>
    /// Returns a rotation for the target in which its named side faces the instigator. Front looks
    /// toward the instigator and Back looks away. Right and Left turn the away-looking direction by
    /// +90 or -90 degrees about Y, so that side points back at the instigator. Any other direction
    /// value returns identity.
    /// </summary>
    public static Quaternion AlignTargetToTargetDirection(AnimationController.Direction _targetDirection, GameObject _instigator, GameObject _target)
    {
        Quaternion result = Quaternion.identity;

        switch (_targetDirection)
        {
            case AnimationController.Direction.Front:
                {
                    Vector3 targetDirection = _instigator.transform.position - _target.transform.position;
                    // Dropping the vertical component keeps the resulting rotation upright; every
                    // branch does the same.
                    targetDirection.y = 0;
                    result = Quaternion.LookRotation(targetDirection, Vector3.up);
                }
                    break;
            case AnimationController.Direction.Right:
                {
                    Vector3 targetDirection = _target.transform.position - _instigator.transform.position;
                    targetDirection.y = 0;
                    // Example: instigator at the origin, target at (0,0,5): the direction (0,0,5)
                    // becomes (5,0,0), so the target looks along +X and its right side points
                    // toward -Z, back at the instigator.
                    targetDirection = Quaternion.Euler(0, 90.0f, 0) * targetDirection;
                    result = Quaternion.LookRotation(targetDirection, Vector3.up);
                }
                break;
            case AnimationController.Direction.Back:
                {
                    Vector3 targetDirection = _target.transform.position - _instigator.transform.position;
                    targetDirection.y = 0;
                    targetDirection.Normalize();
                    result = Quaternion.LookRotation(targetDirection, Vector3.up);
                }
                break;
            case AnimationController.Direction.Left:
                {
                    Vector3 targetDirection = _target.transform.position - _instigator.transform.position;
                    targetDirection.y = 0;
                    targetDirection.Normalize();
                    targetDirection = Quaternion.Euler(0, -90.0f, 0) * targetDirection;
                    result = Quaternion.LookRotation(targetDirection, Vector3.up);
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Yaw-only rotation that turns the instigator to look at the target, with the height
    /// difference discarded.
    /// </summary>
    public static Quaternion AlignInstigatorToTarget(GameObject _instigator, GameObject _target)
    {
        Quaternion result = Quaternion.identity;
        Vector3 targetDirection = _target.transform.position - _instigator.transform.position;
        targetDirection.y = 0;
        result = Quaternion.LookRotation(targetDirection, Vector3.up);
        return result;
    }

    /// <summary>
    /// Two-way version of DetermineDirection. A non-negative dot product between the target's flat
    /// forward and the instigator-to-target vector means the instigator is behind or exactly beside
    /// the target, giving Back. Example: target at the origin facing +Z, instigator at (0,0,-5):
    /// dir is (0,0,5), dot is 5, result Back.
    /// </summary>
    public static AnimationController.Direction DetermineDirectionFrontOrBack(GameObject _instigator, GameObject _target)
    {
        Vector3 targetForward = _target.transform.forward;
        targetForward.y = 0f;
        Vector3 dir = _target.transform.position - _instigator.transform.position;
        dir.y = 0f;
        float dot = Vector3.Dot(targetForward, dir);
        if (dot >= 0f)
        {
            return AnimationController.Direction.Back;
        }
        return AnimationController.Direction.Front;
    }

    /// <summary>
    /// Four-way classification of which side of the target the instigator stands on. It uses
    /// 45-degree half-sectors tested in the order Back, Left, Right, with Front as the remainder. A
    /// vector landing exactly on a boundary goes to the earlier test.
    /// </summary>
    public static AnimationController.Direction DetermineDirection(GameObject _instigator, GameObject _target)
    {
        Vector3 targetForward = _target.transform.forward;
        targetForward.y = 0f;
        targetForward.Normalize();

        Vector3 dir = _target.transform.position - _instigator.transform.position;
        dir.y = 0f;
        dir.Normalize();

        // dir turned -90 degrees about Y; when the target's forward matches it, the instigator is
        // on the target's left. Example: target at the origin facing -X, instigator at (0,0,-1):
        // dir (0,0,1), dirleft (-1,0,0), angle 0, result Left.
        Vector3 dirleft = Quaternion.Euler(0f, -90, 0f) * dir;
        dirleft.y = 0f;
        dirleft.Normalize();

        if (Vector3.Angle(targetForward, dir) <= NpcTurnDirectionStep)
        {
            return AnimationController.Direction.Back;
        }
        if (Vector3.Angle(targetForward, dirleft) <= NpcTurnDirectionStep)
        {
            return AnimationController.Direction.Left;
        }
        if (Vector3.Angle(targetForward, -dirleft) <= NpcTurnDirectionStep)
        {
            return AnimationController.Direction.Right;
        }
        return AnimationController.Direction.Front;
    }

    /// <summary>
    /// Picks one of six movement directions from a facing and a travel direction, both flattened
    /// and normalized. The parameters are struct copies, so the caller's vectors are unchanged.
    /// angleComingFrom compares the facing with the reversed travel direction, and angleTraveling
    /// compares it with travel turned -90 degrees.
    /// </summary>
    public static AnimationController.Direction DetermineDirection6Ways(Vector3 _currentFacing, Vector3 _incomingDirection)
    {
        _currentFacing.y = 0f;
        _currentFacing.Normalize();

        _incomingDirection.y = 0f;
        _incomingDirection.Normalize();

        Vector3 dirleft = Quaternion.Euler(0f, -90f, 0f) * _incomingDirection;
        dirleft.y = 0f;
        dirleft.Normalize();

        float angleComingFrom = Vector3.Angle(_currentFacing, -_incomingDirection);
        float angleTraveling = Vector3.Angle(_currentFacing, dirleft);
        
        // angleTraveling picks the B or F group, with exactly 90 counting as B. angleComingFrom
        // then splits 0..180 into three bands: under 45 gives Bwd or Fwd, 45 up to 135 gives the
        // _L strafe, and 135 or more gives the _R strafe. Example: facing (0,0,1), incoming
        // (1,0,0): angleComingFrom is 90, dirleft is (0,0,1), angleTraveling is 0, result
        // StrafingF_L.
        if (angleTraveling >= 90f)
        {
            return angleComingFrom < NpcTurnDirectionStep ? AnimationController.Direction.Bwd : (angleComingFrom < 135f ? AnimationController.Direction.StrafingB_L : AnimationController.Direction.StrafingB_R);
        }
        return angleComingFrom < NpcTurnDirectionStep ? AnimationController.Direction.Fwd : (angleComingFrom < 135f ? AnimationController.Direction.StrafingF_L : AnimationController.Direction.StrafingF_R);
    }

    /// <summary>
    /// Inverse of the turn lookup: Cw values map to positive multiples of 45 degrees and Ccw values
    /// to negative ones, matching the sign DetermineNpcTurnDirection reads from the delta. Invalid
    /// and unknown values give 0.
    /// </summary>
    public static float NpcTurnDirectionToAngle(Assets.Scripts.Animation.NpcTurnDirection _turnDirection)
    {
        switch (_turnDirection)
        {
            case Assets.Scripts.Animation.NpcTurnDirection.Cw45:
                return NpcTurnDirectionStep;
            case Assets.Scripts.Animation.NpcTurnDirection.Cw90:
                return 2 * NpcTurnDirectionStep;
            case Assets.Scripts.Animation.NpcTurnDirection.Cw135:
                return 3 * NpcTurnDirectionStep;
            case Assets.Scripts.Animation.NpcTurnDirection.Cw180:
                return 4 * NpcTurnDirectionStep;
            case Assets.Scripts.Animation.NpcTurnDirection.Ccw45:
                return -1 * NpcTurnDirectionStep;
            case Assets.Scripts.Animation.NpcTurnDirection.Ccw90:
                return -2 * NpcTurnDirectionStep;
            case Assets.Scripts.Animation.NpcTurnDirection.Ccw135:
                return -3 * NpcTurnDirectionStep;
            case Assets.Scripts.Animation.NpcTurnDirection.Ccw180:
                return -4 * NpcTurnDirectionStep;
            case Assets.Scripts.Animation.NpcTurnDirection.Invalid:
            default:
                return 0;
        }
    }

    public static Assets.Scripts.Animation.NpcTurnDirection DetermineNpcTurnDirection(float _currentAngle, float _targetAngle)
    {
        // Mathf.DeltaAngle wraps the difference into -180..180, which keeps the table index below
        // in range; for example, current 350 and target 10 give +20.
        var delta = Mathf.DeltaAngle(_currentAngle, _targetAngle);
        return DetermineNpcTurnDirection(delta);
    }

    /// <summary>
    /// Expects a delta within -180..180, so the rounded step stays between 0 and 4.
    /// </summary>
    public static Assets.Scripts.Animation.NpcTurnDirection DetermineNpcTurnDirection(float _deltaAngle)
    {
        var angleAbs = Mathf.Abs(_deltaAngle);
        if (angleAbs < NpcTurnThreshold)
        {
            return Assets.Scripts.Animation.NpcTurnDirection.Invalid;
        }

        var npcDirections = _deltaAngle < 0 ? NpcTurnDirectionsCcw : NpcTurnDirectionsCw;
        var normalized = angleAbs / NpcTurnDirectionMax;
        // Example: delta -100 gives abs 100, 100/180 ≈ 0.556, times 4 ≈ 2.22, rounded to 2, so
        // Ccw90. Delta 170 gives 3.78, rounded to 4, so Cw180. Delta 30 gives 0.67, rounded to 1,
        // so Cw45.
        var step = (int)Mathf.Round(normalized * (npcDirections.Length - 1));
        return ((Assets.Scripts.Animation.NpcTurnDirection)npcDirections[step]);
    }

    public static void AlignEntityToNavMeshPlane(EntityId _entityId, int _mask, float _factor)
    {
        AlignEntityToNavMeshPlaneWithTargetOrientation(_entityId, _mask, _factor, EntityId.InvalidId);
    }

    /// <summary>
    /// Moves the entity's next animated position part of the way to the nearest nav-mesh point on
    /// the given area mask. It then tilts the next rotation toward the ground normal sampled under
    /// the target, or under the entity itself when no target id is given. When position sampling
    /// fails, neither position nor rotation changes.
    /// </summary>
    public static void AlignEntityToNavMeshPlaneWithTargetOrientation(EntityId _entityId, int _mask, float _factor, EntityId _targetId)
    {
        var character = _entityId.GameEntity;
        var animController = character.UnityComponentCache.AnimationController;

        var position = animController.NextPosition;
        NavMeshHit hit;
        if (NavigationHelper.CascadingSamplePosition(position, out hit, _mask))
        {
            // The blend factor frameTime / (frameTime + damping) closes a fixed fraction of the
            // gap per frame, larger for longer frames; frame time 0.02 with damping 0.08 gives
            // 0.2, so 20% of the gap.
            var newPosition = Vector3.Lerp(position, hit.position, LogicMain.FrameTime / (LogicMain.FrameTime + CombatController.Instance.StayOnNavMeshDamping));
            // NextPosition is written only when the position actually moves, so negligible
            // corrections leave it untouched.
            if (!MathHelper.Approximately(newPosition.DistanceSquared(position), 0f))
            {
                animController.NextPosition = newPosition;
            }

            Vector3 normal;
            Character target = null;
            if (_targetId != EntityId.InvalidId)
            {
                target = Assets.Scripts.Engine.Helpers.Cast<Character>(_targetId.GameEntity);
            }
            else
            {
                target = Assets.Scripts.Engine.Helpers.Cast<Character>(character);
            }
            // The normal comes from the target character, but the rotation is computed for and
            // applied to this entity's GameObject.
            if (CharacterHelper.SampleNormal(target, out normal))
            {
                var newRotation = Assets.Scripts.Mission.Helpers.AlignRotationTo(character.GameObject, normal);
                // _factor is the Slerp weight: 1 adopts the aligned rotation at once, 0 keeps the
                // current one.
                if (!animController.NextRotation.Equals(newRotation))
                {
                    animController.NextRotation = Quaternion.Slerp(animController.NextRotation, newRotation, _factor);
                }
            }
        }
    }

    public static void StayOnNavMesh(EntityId _character)
    {
        // Does nothing when the id does not resolve to a Character.
        var character = _character.TryGetEntity<Character>();
        if (character != null)
        {
            StayOnNavMesh(character);
        }
    }

    private const float StayOnNavMeshNearThreshold = 0.03f; //the epsilon doesn't really matter as long as it's decently high, so even very imprecise nav-meshes behave accurately

    /// <summary>
    /// Applies the same position correction as AlignEntityToNavMeshPlane, but with the agent's own
    /// area mask and a fixed 0.1 damping, and leaves rotation unchanged.
    /// </summary>
    public static void StayOnNavMesh(Character _character)
    {
        var position = _character.UnityComponentCache.AnimationController.NextPosition;
        NavMeshHit hit;
        if (NavigationHelper.CascadingSamplePosition(position, out hit, _character.UnityComponentCache.NavMeshAgent.areaMask))
        {
            // Hits closer than the threshold snap exactly, while farther ones blend; frame time
            // 0.1 gives 0.1 / 0.2 = 0.5 of the gap.
            _character.UnityComponentCache.AnimationController.NextPosition = hit.distance < StayOnNavMeshNearThreshold ? hit.position : Vector3.Lerp(position, hit.position, LogicMain.FrameTime / (LogicMain.FrameTime + 0.1f));
        }
    }

    /// <summary>
    /// Unlike the nav-mesh variant, this always writes a blended rotation toward the given up
    /// vector, with no sampling or equality check.
    /// </summary>
    public static void AlignEntityToUpVector(EntityId _entityId, Vector3 _upVector, float _factor)
    {
        var entity = _entityId.GameEntity;
        var animController = entity.UnityComponentCache.AnimationController;
        animController.NextRotation = Quaternion.Slerp(animController.NextRotation, Assets.Scripts.Mission.Helpers.AlignRotationTo(entity.GameObject, _upVector), _factor);
    }

    /// <summary>
    /// Averages the times of the _eventInstance-th MatchStart and MatchEnd events over the clips
    /// currently playing on the layer, weighted by each clip's blend weight. The outputs are filled
    /// even when it returns false. False means no clip had both events with positive weight, or the
    /// layer is in a transition.
    /// </summary>
    public static bool GetMatchTargetData(AnimationController _animController, out float _matchStart, out float _matchEnd, int _layer = 0, int _eventInstance = 0)
    {
        _matchStart = 0;
        _matchEnd = 0;
        var weight = 0f;

        var hasMatchEvents = false;
        var clipInfos = _animController.DataController.GetCurrentAnimationClipState(_layer);
        foreach (var info in clipInfos)
        {
            var matchStarts = _animController.DataController.GetEventsByMotion(info.clip, AnimatorEventType.MatchStart);
            var matchEnds = _animController.DataController.GetEventsByMotion(info.clip, AnimatorEventType.MatchEnd);
            var matchStart = (matchStarts.Count > _eventInstance) ? matchStarts[_eventInstance] : null;
            var matchEnd = (matchEnds.Count > _eventInstance) ? matchEnds[_eventInstance] : null;
            // A clip counts only when it has both events at that index and a positive weight, so
            // the weight sum used below is positive whenever hasMatchEvents is set.
            if (matchStart != null && matchEnd != null && info.weight > 0)
            {
                _matchStart += matchStart.m_time * info.weight;
                _matchEnd += matchEnd.m_time * info.weight;
                weight += info.weight;
                hasMatchEvents = true;
            }
        }

        if (hasMatchEvents)
        {
            // Example: clip A with weight 0.75 and start 0.2, clip B with weight 0.25 and start
            // 0.6: (0.15 + 0.15) / 1.0 = 0.3.
            _matchStart /= weight;
            _matchEnd /= weight;
        }

        return hasMatchEvents && !_animController.Animator.IsInTransition(_layer);
    }
    
    /// <summary>
    /// Maps a slot into 1..range by remainder; with range 3, slot 4 gives 1 + 1 = 2. A range of 0
    /// throws DivideByZeroException. A negative slot gives a value below 1, because the C#
    /// remainder keeps the sign: -1 gives 0.
    /// </summary>
    public static int ClampAnimatorNpcId(int _slot, int range = 3) 
    {   // 1 - 3, for slot 0 - 5 
        return 1 + (_slot % range);   
    }
}
