/*
 * Runs one stage of a pin-and-zoom sequence per call, as a per-frame tick. SetEarthTransition
 * records the target. UpdateTransition zooms out if the pin differs while zoomed, waits for the
 * camera tween, spins to the pin, and waits for the spin. It then applies the target zoom and
 * raises OnEarthTransitionDone once the camera and globe are both idle. CancelTransition stops the
 * sequence, zooms out instantly and snaps the globe to the target.
 */
using System;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.EnvironmentBridge
{
    public class EarthTransitionManager
    {
        private EraExtensions.EEarthPin m_targetPin;
        private bool m_isEarthZoomedTarget;

        public bool TransisionInProgres { get; private set; }

        /// <summary>
        /// Copied to a local before the null check and call.
        /// </summary>
        public Action OnEarthTransitionDone;

        public void CancelTransition(CameraMenuManager _cameraMenuManager, EarthSpinManager _earthSpinMgr)
        {
            TransisionInProgres = false;
            _cameraMenuManager.InstantChangeZoom(false);
            // Uses the last target given to SetEarthTransition, or the enum's default value if
            // none was.
            _earthSpinMgr.InstantChangePinTarget(m_targetPin);
        }

        public void SetEarthTransition(EraExtensions.EEarthPin _pinTarget, bool _isEarthZoomed)
        {
            m_targetPin = _pinTarget;
            m_isEarthZoomedTarget = _isEarthZoomed;
            TransisionInProgres = true;
        }

        public void UpdateTransition(CameraMenuManager _cameraMenuMgr, EarthSpinManager _earthSpinMgr)
        {
            if(!TransisionInProgres)
            {
                return;
            }

            // Zooming out has priority: a differing pin is only spun to once the camera is
            // unzoomed and not tweening.
            if (m_targetPin != _earthSpinMgr.Current && _cameraMenuMgr.IsZoomed)
            {
                _cameraMenuMgr.IsZoomed = false;
            }
            else if (!_cameraMenuMgr.IsTweening)
            {
                if (m_targetPin != _earthSpinMgr.Current)
                {
                    _earthSpinMgr.Current = m_targetPin;
                }
                else if (!_earthSpinMgr.IsEarthRotating)
                {
                    if (_cameraMenuMgr.IsZoomed != m_isEarthZoomedTarget)
                    {
                        // Re-assigning the same pin restarts the spin through the setter, so
                        // IsEarthRotating is true again until that rotation finishes.
                        _cameraMenuMgr.IsZoomed = m_isEarthZoomedTarget;
                        _earthSpinMgr.Current = m_targetPin;
                    }
                    else if (!_cameraMenuMgr.IsTweening && !_earthSpinMgr.IsEarthRotating)
                    {
                        // Reached only when the pin and zoom match and nothing is moving, so the
                        // callback fires once per SetEarthTransition.
                        TransisionInProgres = false;


                        var action = OnEarthTransitionDone;

                        if (action != null)
                        {
                            action();
                        }
                    }
                }
            }
        }
    }
}
