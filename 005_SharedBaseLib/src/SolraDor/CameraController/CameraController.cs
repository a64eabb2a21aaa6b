namespace SolraDor.CameraController
{
    /// <summary>
    /// The base class is abstract, so each camera supplies its own controller and says whether it
    /// suppresses interaction.
    /// </summary>
    public abstract class CameraController : UnityEngine.MonoBehaviour
    {
        public abstract bool suppressesInteraction { get; }

        /// <summary>
        /// Used to toggle the main camera controller on or off.
        /// </summary>
        /// <param name="state">The state to set.</param>
        /// <returns>The state of the main camera controller before the toggle.</returns>
        public static bool ToggleCameraController (bool state)
        {
            UnityEngine.Camera mainCamera = UnityEngine.Camera.main;
            // This stays false when there is no main camera or it has no CameraController, and
            // then nothing is toggled.
            bool previousState = false;
            if (mainCamera != null)
            {
                // GetComponent returns only the first CameraController on the camera object, so
                // only that one is switched.
                CameraController controller = mainCamera.GetComponent<CameraController>();
                if (controller != null)
                {
                    previousState = previousState || controller.enabled;
                    controller.enabled = state;
                }
            }

            return previousState;
        }
    }
}
