/*
 * An abstract orbit camera around the navmesh agent. Each frame, UpdateState runs a fixed
 * pipeline: read agent data, derive a facing, damp a pivot, turn drag input into zoom (x) and yaw
 * (y), build camera and look-at targets from m_rotation and the orbit offsets, damp them, and
 * compose the output pose. StartState seeds the rotation and every damped position so the first
 * frame starts settled. From a previous orbit state it inherits the view direction and the agent
 * target. Tuning objects come from serialized fields or, when those are null, from the
 * controller's global values. Subclasses replace single steps such as CalculateReference.
 */
using Assets.Scripts.Mission.Camera;
using UnityEngine;

public abstract class CameraStateOrbit : CameraStateRaycast
{
    [SerializeField]
    protected ZoomAndRotateValues m_zoomAndRotateValues;
    [SerializeField]
    protected OrbitValues m_orbitValues;

    // Reference
    protected Vector3 m_agentPosition;
    /// <summary>
    /// Where the agent is heading: the start of the next off-mesh link, or else the last path
    /// corner. It is only refreshed while moving and is carried over from a previous orbit state.
    /// </summary>
    protected Vector3 m_agentTargetPosition;
    protected Vector3 m_agentForward;     // The direction the agent is facing
    /// <summary>
    /// Used by OffsetRaycastStart to place the raycast start relative to the agent.
    /// </summary>
    protected Vector3 m_agentFacing;      // The direction the agent and camera intends to face
    protected Vector3 m_cameraForward;    // The direction the camera is looking
    /// <summary>
    /// The undamped orbit pivot. DampReference eases m_referenceDampedPosition toward it, and the
    /// camera and look-at targets are built from that damped value.
    /// </summary>
    protected Vector3 m_referenceTargetPosition;
    protected Vector3 m_referenceDampedPosition;
    /// <summary>
    /// The base yaw of the orbit. The user's yaw in m_zoomRotation.y is applied on top of it each
    /// frame and is only folded into it when the next orbit state starts.
    /// </summary>
    protected Quaternion m_rotation;

    // Camera and LookAt
    protected Vector3 m_cameraTargetPosition;
    protected Vector3 m_cameraDampedPosition;
    protected Vector3 m_lookAtTargetPosition;
    protected Vector3 m_lookAtDampedPosition;
    /// <summary>
    /// x is zoom, clamped to -1..1 and mapped to a spline parameter of 0..1. y is yaw in degrees,
    /// accumulated without wrapping. m_zoomRotationTarget holds the undamped input that this value
    /// eases toward.
    /// </summary>
    protected Vector2 m_zoomRotation;
    protected Vector2 m_zoomRotationTarget;

    // Raycast
    protected Vector3 m_dampedRaycastStart;

    protected CameraStateOrbit() : base()
    {
        // Identity is the fallback if StartState cannot derive a horizontal direction.
        m_rotation = Quaternion.identity;
    }

    public override bool DrawAvatar
    {
        get { return true; }
    }
    
    public override void CopyFrom(ICameraState _src)
    {
        base.CopyFrom(_src);

        // The cast throws if the source is not an orbit state. The tuning objects are then shared
        // by reference, not duplicated.
        var src = (CameraStateOrbit)_src;
        m_zoomAndRotateValues = src.m_zoomAndRotateValues;
        m_orbitValues = src.m_orbitValues;
    }

    public override void StartState(ICameraState _previous)
    {
        // Intro and dead states count as having no previous state, so the initial direction comes
        // from the agent's forward.
        if (_previous is CameraStateIntroduction || _previous is CameraStateDead)
            _previous = null;

        base.StartState(_previous);

        // The fallbacks must run before m_orbitValues is read further down.
        if (m_zoomAndRotateValues == null)
        {
            m_zoomAndRotateValues = AcierCameraController.Instance.GlobalValues.m_zoomAndRotateValues;
        }

        if (m_orbitValues == null)
        {
            m_orbitValues = AcierCameraController.Instance.GlobalValues.m_orbitValues;
        }

        var prevOrbit = _previous as CameraStateOrbit;

        // Compute rotation from previous state
        if (prevOrbit != null)
        {
            // Folds the previous user yaw into the base rotation, and the yaw is reset just below,
            // so the view direction carries over. For example, a base facing +z with 90 degrees of
            // yaw becomes a base facing +x with zero yaw.
            m_rotation = prevOrbit.m_rotation * Quaternion.Euler(0.0f, prevOrbit.m_zoomRotation.y, 0.0f);
        }
        else
        {
            // With no previous state the agent's forward is used; otherwise this camera's own
            // forward is used. In both cases y is dropped so only yaw remains.
            Vector3 rotation = _previous == null ? AcierCameraController.NavMeshAgent.transform.forward : transform.forward;
            rotation.y = 0.0f;
            var magnitude = rotation.magnitude;
            // Guards LookRotation against a zero vector, such as a straight-down forward. In that
            // case m_rotation keeps its existing value.
            if (magnitude > 0.00001f)
            {
                Vector3 normalized = rotation / magnitude;
                if (normalized.sqrMagnitude > 0.00001f)
                {
                    m_rotation = Quaternion.LookRotation(rotation / magnitude);
                }
            }
        }

        // Zoom 0 evaluates the splines at their midpoint, 0.5.
        m_zoomRotationTarget = m_zoomRotation = Vector2.zero;

        // Setting target positions
        // Agent position is the absolute reference
        m_agentPosition = AcierCameraController.NavMeshAgent.transform.position;

        // Get the suggested positions for the camera and lookAt
        var camSug = m_orbitValues.cameraOffset;
        var lookAtSug = m_orbitValues.lookAtOffset;

        // Set the sugegsted target positions
        m_referenceTargetPosition = m_agentPosition;
        m_cameraTargetPosition = m_agentPosition + m_rotation * camSug;
        m_lookAtTargetPosition = m_agentPosition + m_rotation * lookAtSug;

        // Initialize damped target positions
        m_referenceDampedPosition = m_referenceTargetPosition;
        m_cameraDampedPosition = m_cameraTargetPosition;
        m_lookAtDampedPosition = m_lookAtTargetPosition;

        // Without a previous orbit state, m_agentFacing keeps its old value until FetchAgentFacing
        // runs on the first update.
        if (prevOrbit != null)
        {
            m_agentTargetPosition = prevOrbit.m_agentTargetPosition;
            m_agentFacing = prevOrbit.m_agentFacing;
        }

        // Raycast
        m_dampedRaycastStart = CalculateRaycastStartTarget();
    }

    public override void EndState() {}

    // UpdateState
    protected void FetchInputValues()
    {
        // Agent position (absolute reference for camera)
        var agent = AcierCameraController.NavMeshAgent;
        // Uses the filtered agent position rather than the agent transform.
        m_agentPosition = AcierCameraController.AgentDataFilter.Position;
        if (AcierCameraController.Events.isMoving)
        {
            // An upcoming off-mesh link takes priority over the path's final corner. If neither
            // applies, the previous target stays.
            if (agent.nextOffMeshLinkData.valid)
            {
                m_agentTargetPosition = agent.nextOffMeshLinkData.startPos;
            }
            else if (agent.hasPath)
            {
                var path = agent.path;
                var corners = path.corners;
                if (corners.Length > 0)
                {
                    m_agentTargetPosition = corners[corners.Length - 1];
                }
            }
        }

        // The direction the character is moving, lagged behind
        m_agentForward = AcierCameraController.AgentDataFilter.Rotation * Vector3.forward;
        m_agentForward.y = 0.0f;
        m_agentForward.Normalize();

        m_cameraForward = transform.forward;
        m_cameraForward.y = 0.0f;
        m_cameraForward.Normalize();
    }

    protected virtual void FetchAgentFacing()
    {
        if (AcierCameraController.Events.isMoving)
        {
            // While moving, the facing points toward the destination on the ground plane. Once the
            // agent stands on its target, the difference is zero and so is the facing.
            m_agentFacing = m_agentTargetPosition - m_agentPosition;
            m_agentFacing.y = 0f;
            m_agentFacing.Normalize();
        }
        else
        {
            m_agentFacing = m_agentForward;
        }
    }

    protected virtual void CalculateReference()
    {
        DampReference();

        if (Debugging)
        {
            DrawReferenceDebugging();
        }
    }

    protected void DampReference()
    {
        m_referenceDampedPosition = Damping.Damp(m_referenceDampedPosition, m_referenceTargetPosition, m_orbitValues.referenceDamping, 1f);
    }

    protected void DrawReferenceDebugging() {}

    protected virtual Vector3 CalculateCameraOffset()
    {
        // Maps zoom -1..1 to 0..1, so zoom -0.5 samples the spline at 0.25. Without a spline, no
        // offset is added.
        var mt = m_zoomRotation.x * 0.5f + 0.5f;
        if (m_orbitValues.m_cameraSpline != null)
            return m_orbitValues.m_cameraSpline.Eval(mt);

        return Vector3.zero;
    }

    protected virtual Vector3 CalculateLookAtOffset()
    {
        var mt = m_zoomRotation.x * 0.5f + 0.5f;
        if (m_orbitValues.m_lookAtSpline != null)
            return m_orbitValues.m_lookAtSpline.Eval(mt);

        return Vector3.zero;
    }

    protected virtual void CheckForRealign()
    {
        CameraEvents events = AcierCameraController.Events;
        // A second tap triggers Realign, which only zeroes the zoom target and leaves the yaw
        // untouched.
        bool shouldRealign = events.secondTapEvent != null;
        if (shouldRealign)
        {
            Realign();
        }
    }

    protected virtual void Realign()
    {
        m_zoomRotationTarget.x = 0.0f;
    }

    protected virtual void CalculateRotation()
    {
        CameraEvents events = AcierCameraController.Events;
        if (events.isRotating)
        {
            CalculateZoomRotationWhenUserRotates();
        }
        CalculateZoomRotationDamp();
    }

    protected virtual void CalculateZoomRotationWhenUserRotates()
    {
        CameraEvents events = AcierCameraController.Events;
        float scale = AcierInputHandler.Instance.PixelScaleFactor;
        float sensitivityFactor = AcierInputHandler.Instance.SensitivityFactor;

        // Horizontal drag, divided by pixel scale and multiplied by sensitivity, becomes yaw. A
        // drag equal to rotateDragDistance adds 180 degrees times RotateSensitivity, with the sign
        // flipped by FlipXAxis.
        float rotationDelta = (events.cameraDragEvent.Delta.x / scale) * sensitivityFactor;
        m_zoomRotationTarget.y += (rotationDelta / m_zoomAndRotateValues.rotateDragDistance) * 180.0f * events.RotateSensitivity * (CameraEvents.FlipXAxis ? -1 : 1);

        var distToScreenEdge = (events.cameraDragEvent.Distance.x / scale) * sensitivityFactor;
        var zoomDelta = (events.cameraDragEvent.Delta.y / scale) * sensitivityFactor;
        // t is max(1 - 2·|distance|, 0) and the factor is lerp(0.5, 1, t). Distance 0 gives 1,
        // 0.25 gives 0.75, and 0.5 or more gives 0.5.
        var sizeFactor = Mathf.Lerp(0.5f, 1.0f, Mathf.Max(1.0f - Mathf.Abs(distToScreenEdge) * 2.0f, 0.0f));
        m_zoomRotationTarget.x += (zoomDelta / m_zoomAndRotateValues.zoomDragDistance) * (m_zoomAndRotateValues.flip ? -1 : 1) * sizeFactor * (CameraEvents.FlipYAxis ? -1 : 1);
        // Clamping keeps zoom within the range the spline mapping expects.
        m_zoomRotationTarget.x = Mathf.Clamp(m_zoomRotationTarget.x, -1.0f, 1.0f);
    }

    protected virtual void CalculateZoomRotationDamp()
    {
        // Both axes share one damping factor. Yaw is lerped as a plain number, so after large
        // accumulated drags it eases back along the full amount rather than the short way around.
        float factor = Damping.CalculateFactor(m_zoomAndRotateValues.damping, 1f);
        m_zoomRotation.x = Mathf.Lerp(m_zoomRotation.x, m_zoomRotationTarget.x, factor);
        m_zoomRotation.y = Mathf.Lerp(m_zoomRotation.y, m_zoomRotationTarget.y, factor);
    }

    protected void CalculateCameraTargetPosition()
    {
        // Uses only the base rotation. The user's yaw is applied later in LookAtAndOrbit, around
        // the look-at point.
        m_cameraTargetPosition = m_referenceDampedPosition + m_rotation * m_orbitValues.cameraOffset;
    }

    protected void CalculateLookAtTargetPosition()
    {
        m_lookAtTargetPosition = m_referenceDampedPosition + m_rotation * m_orbitValues.lookAtOffset;
    }

    protected void DampCameraAndLookAtPosition()
    {
        float camFactor = Damping.CalculateFactor(m_orbitValues.cameraDamping, 1f);
        float lookAtFactor = Damping.CalculateFactor(m_orbitValues.lookAtDamping, 1f);
        m_cameraDampedPosition = Vector3.Lerp(m_cameraDampedPosition, m_cameraTargetPosition, camFactor);
        m_lookAtDampedPosition = Vector3.Lerp(m_lookAtDampedPosition, m_lookAtTargetPosition, lookAtFactor);
    }

    protected void LookAtAndOrbit()
    {
        // Make sure camera goes around target and not torwards/away
        // Start by rotating back to rotation forward
        var cam = m_cameraDampedPosition - m_lookAtDampedPosition;
        // Rotating the camera-to-look-at offset about y swings the camera around the look-at point
        // at a constant distance, instead of moving it toward or away from the point.
        cam = Quaternion.Euler(0.0f, m_zoomRotation.y, 0.0f) * cam;
        cam += m_lookAtDampedPosition;

        var lookAt = m_lookAtDampedPosition;

        // Then calculate target via spline and debug
        var offsetCamera = CalculateCameraOffset();
        var offsetLookAt = CalculateLookAtOffset();

        // The spline offsets follow the combined base and user yaw, so they stay relative to the
        // current view.
        var total = m_rotation * Quaternion.Euler(0.0f, m_zoomRotation.y, 0.0f);
        var cameraPosition = cam + total * offsetCamera;
        var lookAtPosition = lookAt + total * offsetLookAt;

        if (Debugging)
        {
            Debug.DrawLine(cameraPosition, lookAtPosition, Color.yellow);
        }

        // Look at
        if ((lookAtPosition - cameraPosition).sqrMagnitude > 0.00001f)
        {
            var targetRot = Quaternion.LookRotation(lookAtPosition - cameraPosition);
            m_outputRotation = targetRot;
        }

        m_outputPosition = cameraPosition;

        if (Debugging)
        {
            if (m_orbitValues.m_cameraSpline != null)
            {
                DrawDebugSpline(m_orbitValues.m_cameraSpline, Color.cyan, cam);
            }
            if (m_orbitValues.m_lookAtSpline != null)
            {
                DrawDebugSpline(m_orbitValues.m_lookAtSpline, Color.red, lookAt);
            }
        }
    }

    private void DrawDebugSpline(CameraSpline spline, Color c, Vector3 _basePos)
    {
        // Draws 19 segments from 0/19 to 19/19, covering the whole 0..1 range of the spline.
        for (int i = 0; i < 19; i++)
        {
            var rotation = m_rotation * Quaternion.Euler(0.0f, m_zoomRotation.y, 0.0f);
            float mt1 = i / 19f;
            float mt2 = (i + 1) / 19f;
            Vector3 pos1 = _basePos + rotation * spline.Eval(mt1);
            Vector3 pos2 = _basePos + rotation * spline.Eval(mt2);
            Debug.DrawLine(pos1, pos2, c);
        }
    }

    private Vector3 CalculateRaycastStartTarget()
    {
        var s = m_agentPosition;
        s.y += m_raycastValues.eyeHeight;
        return s;
    }

    protected override Vector3 CalculateRaycastStart()
    {
        var raycastStartTarget = CalculateRaycastStartTarget();
        // The damped start lags behind the eye point. A ray cast from the eye toward that lagged
        // point cuts it short at the first hit on the controller's LayerMask, so it cannot trail
        // behind geometry.
        m_dampedRaycastStart = Damping.Damp(m_dampedRaycastStart, raycastStartTarget, m_raycastValues.raycastStartDamping, 1f);

        var stretched = m_dampedRaycastStart - raycastStartTarget;
        var normal = stretched.normalized;
        var magnitude = stretched.magnitude;

        m_ray.origin = raycastStartTarget;
        m_ray.direction = normal;

        Vector3 raycastStart;
        // With almost no lag there is no ray to cast, and the damped point is used as it is.
        if (magnitude > 0.00001f && Physics.Raycast(m_ray, out m_hitInfo, magnitude, AcierCameraController.Instance.LayerMask))
        {
            raycastStart = m_ray.origin + m_hitInfo.distance * m_ray.direction;
        }
        else
        {
            raycastStart = m_dampedRaycastStart;
        }

        OffsetRaycastStart(ref raycastStart);

        return raycastStart;
    }

    protected virtual void OffsetRaycastStart(ref Vector3 _raycastStart)
    {
        var offset = m_orbitValues.raycastOffset;
        // The offset is in agent-facing space. For a facing of (0,0,1), Cross gives (-1,0,0), so a
        // positive offset.x moves toward -x. With a zero facing, only offset.y has any effect.
        _raycastStart += Vector3.Cross(m_agentFacing, Vector3.up) * offset.x;
        _raycastStart += m_agentFacing * offset.z;
        _raycastStart += Vector3.up * offset.y;
    }

    public override void UpdateState()
    {
        // The order is required: facing needs this frame's input, the targets need the damped
        // reference, LookAtAndOrbit needs the damped positions, and base.UpdateState runs last so
        // the raycast uses this frame's agent position and facing.
        FetchInputValues();
        FetchAgentFacing();
        CalculateReference();
        CheckForRealign();
        CalculateRotation();
        CalculateCameraTargetPosition();
        CalculateLookAtTargetPosition();
        DampCameraAndLookAtPosition();
        LookAtAndOrbit();
        base.UpdateState();
    }
}
