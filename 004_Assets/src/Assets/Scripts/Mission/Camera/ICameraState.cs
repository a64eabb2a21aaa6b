using UnityEngine;

namespace Assets.Scripts.Mission.Camera
{
    /// <summary>
    /// Each camera state supplies the pose, field of view and render options the controller
    /// applies.
    /// </summary>
    public interface ICameraState
    {
        // interface that each received camera state must implement
        // may contain members to hold additional data (e.g. camera offset)
        Vector3 CurrentPosition { get; }

        Vector3 CurrentRaycastPosition { get; }

        Quaternion CurrentRotation { get; }

        float CurrentFieldOfView { get; }

        bool Outlines { get; }

        bool DrawAvatar { get; }

        bool SpherecastAvoidance { get; }

        AcierCameraController.ECameraState StateType { get; }
        
        /// <summary>
        /// Copies the values of another state into this one.
        /// </summary>
        void CopyFrom(ICameraState _src);
        
        /// <summary>
        /// Receives the state being left, so this state can continue from where that one was.
        /// </summary>
        void StartState(ICameraState _previousState);

        void EndState();

        void UpdateState();
    }
}
