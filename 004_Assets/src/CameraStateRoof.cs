/*
 * A roof camera state that reuses all roaming behaviour; it differs only by reporting Roof as its
 * state type and Roaming as its transition state type.
 */
using UnityEngine;


public class CameraStateRoof : CameraStateRoaming
{
    public override AcierCameraController.ECameraState StateType
    {
        get
        {
            return AcierCameraController.ECameraState.Roof;
        }
    }

    public override AcierCameraController.ECameraState TransitionStateType
    {
        get
        {
            return AcierCameraController.ECameraState.Roaming;
        }
    }
}
