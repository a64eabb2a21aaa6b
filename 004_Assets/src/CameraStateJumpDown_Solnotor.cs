/*
 * Supplies fixed tuning values for the JumpDown camera state and reports that state type. Its
 * constructor fills the inherited fields. The neutral, forward and back offsets all match, so the
 * direction changes only the field of view.
 */
using UnityEngine;

public class CameraStateJumpDown_Solnotor : CameraStateBase_Solnotor
{
    public bool EnableLookAt = true;

    public CameraStateJumpDown_Solnotor()
    {
        LeadDistance  = 0f;
        LeadDamping   = 0.5f;

        PositionDamping        = 0.5f;
        PositionOffset         = new Vector3(0.0f, 6.0f, -1.0f);
        PositionOffsetForward  = new Vector3(0.0f, 6.0f, -1.0f);
        PositionOffsetBack     = new Vector3(0.0f, 6.0f, -1.0f);

        LookAtDamping          = 0.1f;
        LookAtOffset           = new Vector3(0.0f, -1.0f, 2.0f);
        LookAtOffsetForward    = new Vector3(0.0f, -1.0f, 2.0f);
        LookAtOffsetBack       = new Vector3(0.0f, -1.0f, 2.0f);

        ZoomDamping            = 0.1f;
        ZoomDragDistance       = 0.25f;
        RotateDragDistance     = 0.45f;
        AutoRealign            = false;
        MaxAngleToRealign      = 180f;
        RealignDamping         = 0.1f;
        MinRealignSpeed        = 0.6f;
        MaxRealignSpeed        = 1.0f;

        // The neutral field of view is 60, and the forward and back variants widen to 70.
        Fov                    = 60.0f;
        FovForward             = 70.0f;
        FovBack                = 70.0f;
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.JumpDown; }
    }

    /// <summary>
    /// Returns a constant 1, so the factor does not vary with anything in this state.
    /// </summary>
    protected override float GetAutoRealignFactor()
    {
        return 1.0f;
    }
}
