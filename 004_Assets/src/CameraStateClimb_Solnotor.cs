/*
 * Follow camera tuned for climbing: no lead, a higher and farther framing, realign across the full
 * angle range, and realignment that runs whether or not the agent has a path.
 */
using SolraDor;
using SolraDor.Utils;
using UnityEngine;
using SharedBaseLib;

/// <summary>
/// Camera state for climbing.
/// </summary>
public class CameraStateClimb_Solnotor : CameraStateBase_Solnotor
{
    public bool EnableLookAt = true;

    public CameraStateClimb_Solnotor()
    {
        // With a zero lead distance the lead target is zero, so the reference stays on the agent.
        LeadDistance = 0;
        LeadDamping = 0.5f;

        PositionDamping = 0.1f;
        PositionOffset = new Vector3( 0, 4, -5 );
        PositionOffsetForward = new Vector3( 0, 8, -5 );
        PositionOffsetBack = new Vector3( 0, 4, -6 );

        LookAtDamping = 0.1f;
        LookAtOffset = new Vector3( 0, 1, 0 );
        LookAtOffsetForward = new Vector3( 0, 0, 4 );
        LookAtOffsetBack = new Vector3( 0, -4, 0 );

        ZoomDamping = 0.1f;

        ZoomDragDistance = 0.25f;
        RotateDragDistance = 0.45f;

        AutoRealign = true;
        // Spreads the realign speed over 0 to 180 degrees, so it reaches MinRealignSpeed only when
        // the camera faces fully away.
        MaxAngleToRealign = 180;
        RealignDamping = 0.2f;
        MinRealignSpeed = 0.3f;
        MaxRealignSpeed = 0.6f;

        Fov = 60;
        FovForward = 70;
        FovBack = 70;
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.Climb; }
    }

    protected override float GetAutoRealignFactor()
    {
        // Overrides the path check, so the camera keeps realigning while climbing without a path.
        return 1.0f;
    }
}
