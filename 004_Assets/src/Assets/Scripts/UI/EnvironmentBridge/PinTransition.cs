/*
 * Keeps a GUI pin over a pin in the 3D scene while the menu camera moves. UpdateTransition
 * projects the scene pin through the game camera into viewport space, converts that point back to
 * world space with the UI camera, and places the GUI pin there at Z 0. The pin's scale grows with
 * the driving transition's progress. The transition counts as done only when the menu camera has
 * stopped tweening and the awaited transition is finished.
 */
namespace Assets.Scripts.UI.EnvironmentBridge
{
    #region using

    using Assets.Scripts.UI.Utils;
    using UnityEngine;

    #endregion

    public class PinTransition : ITransitionable
    {
        private Transform m_environmentPin;
        private Transform m_guiPin;
        private Vector3 m_posStart;
        private Camera m_gameCamera;
        private Camera m_uiCamera;
        private SmoothPositionTransition m_waitForTransition;

        public PinTransition(Transform _environmentPin, Transform _guiPin, Vector3 _posStart, Camera _gameCamera, Camera _uiCamera, SmoothPositionTransition _waitForTransition)
        {
            m_environmentPin = _environmentPin;
            m_guiPin = _guiPin;
            m_posStart = _posStart;
            m_gameCamera = _gameCamera;
            m_uiCamera = _uiCamera;
            m_waitForTransition = _waitForTransition;
        }

        /// <summary>
        /// Always returns the start position given to the constructor.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                return m_posStart;
            }
        }

        public void UpdateTransition(SmoothPositionTransition _transition)
        {
            // First get the world space coordinates onto a relative 2D "screen space" in the game camera
            Vector3 viewPosition = m_gameCamera.WorldToViewportPoint(m_environmentPin.position);

            // Viewport coordinates run from 0 to 1 for any camera, so the same point through the
            // UI camera lands on the matching screen spot.
            viewPosition = m_uiCamera.ViewportToWorldPoint(viewPosition);
            m_guiPin.position = new Vector3(viewPosition.x, viewPosition.y, 0f);
            // The scale reaches 1 at a progress of about 0.77 (1 / 1.3), and the clamp holds it
            // there. For example, a progress of 0.5 gives a scale of 0.65.
            m_guiPin.localScale = Vector3.one * Mathf.Clamp(_transition.Progress * 1.3f, 0f, 1f);
        }

        public bool IsDone
        {
            get
            {
                // Both conditions must hold: the awaited transition can finish while the menu
                // camera is still gliding.
                var isDone = !BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager.IsTweening && m_waitForTransition.IsDone();
                return isDone;
            }
        }
    }
}
