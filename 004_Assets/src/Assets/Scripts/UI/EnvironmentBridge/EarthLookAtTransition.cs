/*
 * Drives the globe rig from a three-component angle that SmoothPositionTransition interpolates. x
 * places the outer aim point on a radius-11 circle, y tilts the lift pivot about its x axis, and z
 * places the look-at point on a radius-10 circle. The camera space and the globe then turn to face
 * those points. Position supplies the transition's starting value, and IsDone defers to the menu
 * camera's tween.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.EnvironmentBridge
{
    public class EarthLookAtTransition : ITransitionable
    {
        private readonly Transform m_earthGlobe;
        private readonly Transform m_earthLookAt;
        private readonly Transform m_earthCamSpace;
        private readonly Transform m_earthOuterAim;
        private readonly Transform m_earthLiftRotate;

        /// <summary>
        /// Starting angles in the same x/y/z layout as CurrentPosition; Position returns them
        /// unchanged.
        /// </summary>
        private readonly Vector3 m_posStart;

        public EarthLookAtTransition(EarthGlobeData _globeData, Vector3 _posStart)
        {
            m_earthGlobe = _globeData.EarthGlobe;
            m_earthLookAt = _globeData.EarthLookAt;
            m_earthCamSpace = _globeData.EarthCamSpace;
            m_earthOuterAim = _globeData.EarthOuterAim;
            m_earthLiftRotate = _globeData.EarthLiftRotate;

            m_posStart = _posStart;

        }

        public Vector3 Position
        {
            get { return m_posStart; }
        }



        /// <summary>
        /// The aim points are moved before the LookAt calls, so both rotations use positions from
        /// this same step.
        /// </summary>
        public void UpdateTransition(SmoothPositionTransition _transition)
        {
            Vector3 position = _transition.CurrentPosition;

            m_earthOuterAim.transform.localPosition = GetRadiusPosition(position.x, 11);
            m_earthLiftRotate.transform.localRotation = Quaternion.Euler(new Vector3(position.y, 0, 0));
            m_earthLookAt.transform.localPosition = GetRadiusPosition(position.z, 10);

            m_earthCamSpace.transform.LookAt(m_earthOuterAim.transform, m_earthOuterAim.transform.up);
            m_earthGlobe.transform.LookAt(m_earthLookAt.transform, m_earthLookAt.transform.up);

        }

        /// <summary>
        /// Point on a circle in the local XZ plane. 0° gives (0,0,r), and 90° with radius 11 gives
        /// (11,0,≈0).
        /// </summary>
        private static Vector3 GetRadiusPosition(float _angle, float _radius)
        {
            var x = Mathf.Sin(_angle*Mathf.Deg2Rad) * _radius;
            var z = Mathf.Cos(_angle*Mathf.Deg2Rad) * _radius;
            return new Vector3(x, 0, z);

        }

        /// <summary>
        /// Completion follows the camera manager's tweening state, not this transition's own
        /// angles.
        /// </summary>
        public bool IsDone
        {
            get
            {
                return !BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager.IsTweening;
            }
        }
    }
}
