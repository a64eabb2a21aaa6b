/*
 * Places the camera at a fixed offset from the nav-mesh agent every frame. In first-person mode
 * the offset is straight up at eye height; in third-person mode it is behind and above the agent.
 * StartState seeds the offset and rotation from the agent's facing. UpdateState toggles the mode
 * on the gamepad realign press and records the strongest drag delta while a drag event is present.
 * On the first frame with no drag event it turns the camera toward that drag. SetRelativePosition
 * is the only place the offset is computed, and both methods share it.
 */
using UnityEngine;
using SolraDor;
using Assets.Scripts.Mission.Camera;

public class CameraStateVR : CameraStateRaycast
{
    public bool firstPersonMode;
    public Vector3 thirdPersonPosition = new Vector3(0, 2, -3);
    /// <summary>
    /// Largest drag delta of the current gesture, compared by squared length; zero means no turn is
    /// waiting to be applied.
    /// </summary>
    private Vector2 maxDragDelta;
    /// <summary>
    /// Added to the agent position on every update. It changes only on start, on a mode toggle, or
    /// when a third-person drag finishes.
    /// </summary>
    private Vector3 relativePosition;

    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.VR; } }
    public override void StartState(ICameraState _previous)
    {
        base.StartState(_previous);

        Transform navMesh = AcierCameraController.NavMeshAgent.transform;
        SetRelativePosition(navMesh.forward);
        m_outputPosition = navMesh.position + relativePosition;
        m_outputRotation = navMesh.rotation;
    }
    public override void UpdateState()
    {
        base.UpdateState();

        Transform navMesh = AcierCameraController.NavMeshAgent.transform;
        var drag = AcierCameraController.Events.cameraDragEvent;

        if (AcierInputHandler.Instance.Gamepad.CameraRealignDown)
        {
            firstPersonMode = !firstPersonMode;
            SetRelativePosition(navMesh.forward);
        }

        if (drag != null)
        {
            // Squared lengths avoid a square root and keep the ordering. For example, (3,4) scores
            // 25 and replaces (1,2), which scores 5.
            if (maxDragDelta.sqrMagnitude < drag.Delta.sqrMagnitude)
                maxDragDelta = drag.Delta;
        }
        else if(maxDragDelta != Vector2.zero)
        {
            // Maps the 2D drag onto the horizontal plane of this transform: x goes sideways, y
            // goes forward, and there is no vertical part.
            Vector3 newForward = transform.TransformVector(maxDragDelta.x, 0, maxDragDelta.y);
            newForward.Normalize();
            // In first-person mode the offset is pure height, so only the rotation follows the
            // drag.
            if (!firstPersonMode)
                SetRelativePosition(newForward);

            m_outputRotation = Quaternion.LookRotation(newForward);
            // Clearing the delta makes each finished drag turn the camera once.
            maxDragDelta = Vector2.zero;
        }

        m_outputPosition = navMesh.position + relativePosition;
    }
    public override void EndState()
    {
    }
    protected override Vector3 CalculateRaycastStart()
    {
        Vector3 result = AcierCameraController.NavMeshAgent.transform.position;
        result.y += m_raycastValues.eyeHeight;
        return result;
    }
    private void SetRelativePosition(Vector3 direction)
    {
        // With the default (0,2,-3) and direction (0,0,1), the offset is (0,0,-3)+(0,2,0) =
        // (0,2,-3). Only the y and z of thirdPersonPosition enter the result.
        relativePosition = firstPersonMode 
            ? Vector3.up * m_raycastValues.eyeHeight 
            : direction * thirdPersonPosition.z + Vector3.up * thirdPersonPosition.y;
    }
}
