/*
 * Drives the roaming camera. Each frame it blends in a sprint factor and leads the reference point
 * ahead of the agent, toward where its nav path or off-mesh link goes. It also realigns the yaw
 * behind the movement, except while the user rotates or the player hides in an idling patrol.
 * Climbing switches to separate raycast values, a different raycast-start offset and a yaw-clamped
 * realign direction. StartState must run before updates: it fills m_climbRaycastValues and
 * supplies global roaming values when none were assigned.
 */
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.HidingInPatrolState;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using SolraDor.Utils;
using UnityEngine;

public class CameraStateRoaming : CameraStateAutoRotation
{
    /// <summary>
    /// Only maxUserYawAngle is read here. It is the half-angle of the cone around the climb facing
    /// inside which the camera is left where the user put it.
    /// </summary>
    [SerializeField]
    public ClimbValues m_autoRotateValuesWhileCimbing = new ClimbValues();
    [SerializeField]
    public RoamingValues m_roamingValues;
    protected Vector3 m_leadOffset;
    protected Vector3 m_referenceDirection;

    /// <summary>
    /// Blend from 0 (not sprinting) to 1 (sprinting), eased in UpdateState and used to scale the
    /// sprint camera offset and the field-of-view modifier.
    /// </summary>
    private float m_sprintVelocity;
    private RaycastValues m_climbRaycastValues;

    public override RaycastValues Values
    {
        get
        {
            // While climbing, collision raycasts use the climb values taken from the global values
            // in StartState.
            return (CameraStateHelper.CachedAnimationTaskType == AnimationTaskType.Climb) ? m_climbRaycastValues : m_raycastValues;
        }
    }

    private float CurrentLeadDistance
    {
        get
        {
            // Sprint and walk have their own lead distances, and every other speed uses the run
            // distance.
            if (AcierCameraController.Speed == AcierProtocol.EMovementSpeed.Sprint)
            {
                return m_roamingValues.sprintLeadingDistance;
            }
            if (AcierCameraController.Speed == AcierProtocol.EMovementSpeed.Walk)
            {
                return m_roamingValues.walkLeadingDistance;
            }
            return m_roamingValues.runLeadingDistance;
        }
    }

    public override bool SpherecastAvoidance
    {
        get
        {
            return true;
        }
    }

    public override AcierCameraController.ECameraState StateType
    {
        get
        {
            return AcierCameraController.ECameraState.Roaming;
        }
    }

    public override void CopyFrom(ICameraState _src)
    {
        base.CopyFrom(_src);
        // The cast throws if the source is not a CameraStateRoaming or a subclass of it.
        CameraStateRoaming cameraStateRoaming = (CameraStateRoaming)_src;
        m_roamingValues = cameraStateRoaming.m_roamingValues;
    }

    public override void StartState(ICameraState _previous)
    {
        base.StartState(_previous);
        // The controller's global roaming values are used only when none were assigned or copied
        // in.
        if (m_roamingValues == null)
        {
            m_roamingValues = AcierCameraController.Instance.GlobalValues.m_roamingValues;
        }
        m_climbRaycastValues = AcierCameraController.Instance.GlobalValues.m_climbRaycastValues;
        // Both reference positions start exactly at the agent, so the damped reference does not
        // slide in from an old position on the first frame.
        m_referenceDampedPosition = (m_referenceTargetPosition = AcierCameraController.AgentDataFilter.Position);
    }

    /// <summary>
    /// The lead point lies CurrentLeadDistance from the agent, along the flat direction to the end
    /// of a valid next off-mesh link. Without one it uses the last path corner, and without a path
    /// one unit along the view rotation. Example: base (0,0,0), last corner (3,5,4), lead distance
    /// 2 flattens to (3,0,4), normalizes to (0.6,0,0.8) and gives a lead point of (1.2,0,1.6). A
    /// target straight above or below flattens to zero, so the lead point equals the base.
    /// </summary>
    protected void GetTargets(out Vector3 basePosition, out Vector3 leadPosition, out Quaternion viewRotation)
    {
        NavMeshAgent navMeshAgent = AcierCameraController.NavMeshAgent;
        viewRotation = AcierCameraController.AgentDataFilter.Rotation;
        basePosition = AcierCameraController.AgentDataFilter.Position;
        leadPosition = basePosition + viewRotation * Vector3.forward;
        if (navMeshAgent.hasPath)
        {
            OffMeshLinkData nextOffMeshLinkData = navMeshAgent.nextOffMeshLinkData;
            if (nextOffMeshLinkData.valid)
            {
                leadPosition = nextOffMeshLinkData.endPos;
            }
            else
            {
                NavMeshPath path = navMeshAgent.path;
                Vector3[] corners = path.corners;
                int cornerCount = corners.Length;
                if (cornerCount > 0)
                {
                    leadPosition = corners[cornerCount - 1];
                }
            }
        }
        Vector3 toLead = leadPosition - basePosition;
        toLead.y = 0f;
        leadPosition = basePosition + toLead.normalized * CurrentLeadDistance;
    }

    protected override Vector3 CalculateCameraOffset()
    {
        Vector3 offset = base.CalculateCameraOffset();
        // The offset fades with m_sprintVelocity, so at 0.5 half of sprintCameraOffset is added.
        return offset + m_roamingValues.sprintCameraOffset * m_sprintVelocity;
    }

    protected override void OffsetRaycastStart(ref Vector3 _raycastStart)
    {
        bool isClimbing = CameraStateHelper.CachedAnimationTaskType == AnimationTaskType.Climb;
        Vector3 raycastOffset = isClimbing ? m_roamingValues.overrideRaycastOffsetWhileClimbing.raycastOffset : m_orbitValues.raycastOffset;
        // Cross(facing, up) points left of the facing: facing (0,0,1) gives (-1,0,0). So a
        // positive x moves the start left, z moves it along the facing and y moves it straight up.
        _raycastStart += Vector3.Cross(m_agentFacing, Vector3.up) * raycastOffset.x;
        _raycastStart += m_agentFacing * raycastOffset.z;
        _raycastStart += Vector3.up * raycastOffset.y;
    }

    /// <summary>
    /// Turns a time step into a blend factor, step / (step + damping) with step = dt * speed.
    /// Example: dt 0.02, speed 1, damping 0.3 gives 0.02 / 0.32 = 0.0625. Zero or negative damping
    /// returns 1, a jump straight to the target. Zero or negative dt returns 0, meaning no change.
    /// </summary>
    protected float GetDampingFactor(float dt, float speed, float damping)
    {
        if (damping <= 0f)
        {
            return 1f;
        }
        float step = dt * speed;
        if (dt <= 0f)
        {
            return 0f;
        }
        return step / (step + damping);
    }

    protected override void FetchAgentFacing()
    {
        // During a climb, the facing comes from the off-mesh link entity's rotation, flattened,
        // rather than from the agent.
        AnimationTaskClimb animationTaskClimb = CameraStateHelper.CurrentAnimationTask as AnimationTaskClimb;
        if (animationTaskClimb != null)
        {
            m_agentFacing = base.FlatDirection(animationTaskClimb.OffMeshLinkEntity.Rotation);
        }
        else
        {
            base.FetchAgentFacing();
        }
        if (CameraStateBase.Debugging)
        {
        }
    }

    protected override void CalculateReference()
    {
        Vector3 basePosition;
        Vector3 leadPosition;
        Quaternion viewRotation;
        GetTargets(out basePosition, out leadPosition, out viewRotation);
        bool isRotating = AcierCameraController.Events.isRotating;
        // Idling in a patrol while hidden is handled like user rotation, so the lead offset
        // relaxes instead of leading.
        if (!isRotating && IsInPatrol() && IsIdlingInPatrol())
        {
            isRotating = true;
        }
        // The lead offset relaxes toward zero while rotating and eases toward the lead direction
        // while moving. When the agent stands still it keeps its last value.
        if (isRotating)
        {
            m_leadOffset = Damping.Damp(m_leadOffset, Vector3.zero, m_roamingValues.relaxDamping, 0.75f);
        }
        else if (AcierCameraController.Events.isMoving)
        {
            // GetTargets already flattened and scaled this vector, so normalizing and rescaling
            // only keeps its direction; a zero vector stays zero.
            Vector3 toLead = leadPosition - basePosition;
            Vector3 normalized = toLead.normalized;
            m_leadOffset = Damping.Damp(m_leadOffset, normalized * CurrentLeadDistance, m_roamingValues.leadingDamping, 1f);
        }
        // The camera follows the agent plus the damped lead offset, not the raw lead point.
        m_referenceDampedPosition = basePosition + m_leadOffset;
    }

    /// <summary>
    /// User rotation always blocks realignment. Otherwise movement or climbing requests it, except
    /// when the player is hidden in an idling patrol.
    /// </summary>
    protected bool IsRealignmentNeeded()
    {
        CameraEvents events = AcierCameraController.Events;
        if (events.isRotating)
        {
            return false;
        }
        bool realign = events.isMoving || CameraStateHelper.CachedAnimationTaskType == AnimationTaskType.Climb;
        if (realign && IsInPatrol() && IsIdlingInPatrol())
        {
            realign = false;
        }
        return realign;
    }

    protected override void CalculateRotation()
    {
        CameraEvents events = AcierCameraController.Events;
        // The order matters. User input first updates the zoom-rotation target, then the damping
        // step follows it. Realignment runs last, so it can pull the pitch (x) back toward level
        // and re-aim the yaw.
        if (events.isRotating)
        {
            CalculateZoomRotationWhenUserRotates();
        }
        CalculateZoomRotationDamp();
        if (IsRealignmentNeeded())
        {
            m_zoomRotationTarget.x = Damping.Damp(m_zoomRotationTarget.x, 0f, m_roamingValues.resetVerticalDamping, 1f);
            CalculateAutoAlignment();
        }
    }

    protected override void CalculateAutoAlignment()
    {
        // When hidden in a patrol, a dedicated patrol curve sets the alignment speed; otherwise
        // the best curve is picked.
        CalculateAutoAlignment(AcierCameraController.Instance.CurrentPlayerState == EPlayerState.HidingInPatrol ? m_roamingValues.m_alignmentSpeedInPatrol.curve : GetBestAlignmentSpeedCurve());
    }

    protected override Vector3 CalculateRealignDirection()
    {
        // Outside climbing, the camera realigns to the agent's filtered movement direction.
        if (CameraStateHelper.CachedAnimationTaskType != AnimationTaskType.Climb)
        {
            return AcierCameraController.AgentDataFilter.Direction;
        }
        // While climbing, a camera within maxUserYawAngle of the facing keeps its own forward, and
        // beyond that it is pulled to the nearer cone edge. Example with a 60° limit: a camera 90°
        // off to one side is 30° from that side's limit and 150° from the other. So that side's
        // limit is returned.
        if (Vector3.Angle(m_cameraForward, m_agentFacing) > m_autoRotateValuesWhileCimbing.maxUserYawAngle)
        {
            Vector3 positiveYawLimit = Quaternion.Euler(0f, m_autoRotateValuesWhileCimbing.maxUserYawAngle, 0f) * m_agentFacing;
            Vector3 negativeYawLimit = Quaternion.Euler(0f, -m_autoRotateValuesWhileCimbing.maxUserYawAngle, 0f) * m_agentFacing;
            float angleToPositive = Vector3.Angle(m_cameraForward, positiveYawLimit);
            float angleToNegative = Vector3.Angle(m_cameraForward, negativeYawLimit);
            return angleToPositive < angleToNegative ? positiveYawLimit : negativeYawLimit;
        }
        return m_cameraForward;
    }

    protected bool IsInPatrol()
    {
        return AcierCameraController.Instance.CurrentPlayerState == EPlayerState.HidingInPatrol;
    }

    protected bool IsIdlingInPatrol()
    {
        // Counts as idling only if the payload is a HidingInPatrol payload whose valid patrol id
        // resolves to a Patrol that idles. Every other case returns false.
        IPayload currentStatePayload = LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerMain.CurrentStatePayload;
        HidingInPatrolPayload hidingInPatrolPayload = currentStatePayload as HidingInPatrolPayload;
        if (hidingInPatrolPayload != null && hidingInPatrolPayload.PatrolId != EntityId.InvalidId)
        {
            global::Assets.Scripts.Mission.Logic.Entities.Patrol patrol = hidingInPatrolPayload.PatrolId.Entity as global::Assets.Scripts.Mission.Logic.Entities.Patrol;
            return patrol != null && patrol.PatrolComponent.Idles;
        }
        return false;
    }

    public override void UpdateState()
    {
        // The sprint blend target is 1 only at sprint speed. The lerp eases toward it with a
        // factor from speedTransitionDamping.
        float sprintTarget = AcierCameraController.Speed == AcierProtocol.EMovementSpeed.Sprint ? 1f : 0f;
        float factor = Damping.CalculateFactor(m_roamingValues.speedTransitionDamping, 1f);
        m_sprintVelocity = Mathf.Lerp(m_sprintVelocity, sprintTarget, factor);
        // Updated before base.UpdateState, so this frame's camera offset already uses the new
        // blend.
        base.UpdateState();
        // Written after base.UpdateState, so it replaces any field of view the base update left.
        // The result is the base field of view plus the sprint modifier scaled by the blend.
        m_outputFieldOfView = m_fieldOfViewValues.fieldOfView + m_roamingValues.sprintFieldOfViewModifier * m_sprintVelocity;
    }
}
