/*
 * Camera for standing at a roof edge. The agent facing is the negated edge normal, pointing into
 * the edge. Auto-rotation pulls the camera back toward that facing until the user drags the camera
 * or the camera is already within the yaw limit; after that, realignment stops. RoofEdgeValues
 * carries the yaw limit and copies it between instances.
 */
using System;
using UnityEngine;

[Serializable]
public class RoofEdgeValues
{
    [SerializeField]
    public float maxUserYawAngle;

    public void CopyFrom(RoofEdgeValues _other)
    {
        this.maxUserYawAngle = _other.maxUserYawAngle;
    }
}

public class CameraStateRoofEdge : CameraStateAutoRotation
{
    private Vector3 m_roofEdgeNormal;
    /// <summary>
    /// Starts true and is only ever cleared here: by a nonzero drag, or once the camera lies within
    /// the yaw limit.
    /// </summary>
    private bool m_realign = true;

    [SerializeField]
    public RoofEdgeValues m_RoofEdgeValues = new RoofEdgeValues();

    public CameraStateRoofEdge()
    {
        // Fetched at construction so the facing has a value before the first update; without an
        // input handler it keeps its default.
        FetchAgentFacing();
    }

    public override AcierCameraController.ECameraState StateType
    {
        get
        {
            return AcierCameraController.ECameraState.RoofEdge;
        }
    }

    public override void CopyFrom(global::Assets.Scripts.Mission.Camera.ICameraState _src)
    {
        base.CopyFrom(_src);
        CameraStateRoofEdge cameraStateRoofEdge = (CameraStateRoofEdge)_src;
        this.m_RoofEdgeValues.CopyFrom(cameraStateRoofEdge.m_RoofEdgeValues);
        // Besides the yaw limit, the realign pitch bounds are copied from the source too.
        m_realignMaxPitchEnd = cameraStateRoofEdge.m_realignMaxPitchEnd;
        m_realignMaxPitchStart = cameraStateRoofEdge.m_realignMaxPitchStart;
        
    }

    protected override void FetchAgentFacing()
    {
        if (AcierInputHandler.Instance != null)
        {
            m_agentFacing = -AcierInputHandler.Instance.RoofEdgeDetection.RoofEdgeNormal;
        }
    }

    protected override void CalculateReference()
    {
        // The target is set to the filtered agent position before the base reference calculation
        // reads it.
        m_referenceTargetPosition = AcierCameraController.AgentDataFilter.Position;
        base.CalculateReference();
    }

    protected override void CalculateZoomRotationWhenUserRotates()
    {
        base.CalculateZoomRotationWhenUserRotates();
        CameraEvents events = AcierCameraController.Events;
        // Any nonzero drag stops further realignment.
        if (events.cameraDragEvent.Delta.sqrMagnitude > 0f)
        {
            m_realign = false;
        }
    }

    protected override Vector3 CalculateRealignDirection()
    {
        if (Vector3.Angle(m_cameraForward, m_agentFacing) > m_RoofEdgeValues.maxUserYawAngle && m_realign )
        {
            Vector3 direction  = Quaternion.Euler(0f, m_RoofEdgeValues.maxUserYawAngle * 0f, 0f) * m_agentFacing;
            Vector3 direction2 = Quaternion.Euler(0f, -m_RoofEdgeValues.maxUserYawAngle * 0.8f, 0f) * m_agentFacing;
            float   angle      = Vector3.Angle(m_cameraForward, direction);
            float   angle2     = Vector3.Angle(m_cameraForward, direction2);
            return angle < angle2 ? direction : direction2;
        }
        // Reached when the camera is within the limit or realignment was cancelled. It clears the
        // flag and leaves the camera pointing where it is.
        m_realign = false;
        return m_cameraForward;
    }
   
}
