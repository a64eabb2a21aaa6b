/*
 * Animates the globe toward the selected pin. Assigning Current builds a rotation transition from
 * the rig's present angles to the new pin's angles, adjusted for camera direction and per-pin
 * offsets. When a UI pin is set, it also adds a transition that moves it. UpdateGlobe must then be
 * called each frame to step these. OnEarthRotate reports progress while rotating and reports 1.0
 * once the rotation transition finishes. InstantChangePinTarget jumps straight to the end.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.EnvironmentBridge
{
    public class EarthSpinManager : MonoBehaviour
    {
        public delegate void EarthRotateDelegate(
            EraExtensions.EEarthPin _eEarthCurrent,
            EraExtensions.EEarthPin _eEarthOld,
            float _progress);

        public event EarthRotateDelegate OnEarthRotate;
        public EarthPinBase UIPin { get; set; }

        private IAudioHandle m_earthSpinAudio;

        private List<SmoothPositionTransition> m_transitions;
        /// <summary>
        /// Kept after it finishes, so the next SetEarthPin starts from its CurrentPosition rather
        /// than from the old pin's angles.
        /// </summary>
        private SmoothPositionTransition m_rotateTransition;

        private EraExtensions.EEarthPin m_current;
        private EraExtensions.EEarthPin m_old;

        private EarthGlobeData m_globeData;
        private bool m_isEarthRotating;


        public bool IsEarthRotating { get { return m_isEarthRotating; } }
        /// <summary>
        /// Every assignment, even of the same value, goes through SetEarthPin, which restarts the
        /// transitions for a known pin. Only a changed value asks CameraMenuManager to update its
        /// location.
        /// </summary>
        public EraExtensions.EEarthPin Current
        {
            get { return m_current; }
            set
            {
                m_old = m_current;
                m_current = value;

                bool isNewTransition = m_old != m_current;

                SetEarthPin(m_current, m_old);

                if (isNewTransition)
                {
                    BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager.UpdateCameraLocation();
                }
            }
        }

        /// <summary>
        /// Zoom offset of the current pin, 0 if the pin is unknown
        /// </summary>
        public float CurrentZoomOffset
        {
            get
            {
                var hello = BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthGlobeData.GetPinLocation(Current);

                if (hello == null)
                {
                    return 0;
                }

                // The pin object must carry an EarthPinOffset component.
                var pinComponent = hello.EarthPin.GetComponent<EarthPinOffset>();
                return pinComponent.ZoomOffset;
            }

        }


        /// <summary>
        /// Must run before Current is assigned, since SetEarthPin clears and fills m_transitions.
        /// </summary>
        public void Init(EarthGlobeData _globeData)
        {
            m_globeData = _globeData;
            m_transitions = new List<SmoothPositionTransition>();
        }

        public void LoadAndEnableAudio()
        {
            // The handle is loaded here and unloaded in OnDestroy; SetEarthPin only stops and
            // replays it.
            m_earthSpinAudio = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_sfx_ui_menu_global_whoosh_small, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
            m_earthSpinAudio.Load();
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not skip the next entry. A finished transition is
        /// removed without a further Step, and the rotation one reports 1.0 and clears the rotating
        /// flag. After the loop, an unfinished rotation reports its Progress.
        /// </summary>
        public void UpdateGlobe()
        {
            for (int i = m_transitions.Count - 1; i >= 0; i--)
            {
                if (m_transitions[i].IsDone())
                {
                    if (m_rotateTransition == m_transitions[i])
                    {
                        if (OnEarthRotate != null)
                        {
                            OnEarthRotate.Invoke(m_current, m_old, 1.0f);
                        }
                        m_isEarthRotating = false;
                        
                    }
                    m_transitions.RemoveAt(i);
                }
                else
                {
                    m_transitions[i].Step();
                }
            }

            if (m_isEarthRotating && m_rotateTransition != null)
            {
                if (OnEarthRotate != null)
                {
                    OnEarthRotate.Invoke(m_current, m_old, m_rotateTransition.Progress);
                }
            }
        }

        private void OnDestroy()
        {
            if (m_earthSpinAudio != null)
            {
                m_earthSpinAudio.Unload();
            }
        }

        

        private void SetEarthPin(EraExtensions.EEarthPin _newEarthPin, EraExtensions.EEarthPin _oldEarthPin)
        {
            EarthGlobeData.EarthPinLocation earthPin = BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthGlobeData.GetPinLocation(_newEarthPin);

            // An unknown pin leaves the running transitions untouched.
            if (earthPin == null) return;

            // The whoosh plays only when the loading screen is hidden and the pin actually
            // changed. Stop first restarts it if it is already playing.
            if (UILoadingScreen.Instance.IsHidden && m_earthSpinAudio != null && m_old != m_current)
            {
                m_earthSpinAudio.Stop();
                m_earthSpinAudio.Play(false);
            }

            m_isEarthRotating = true;
            // Any in-flight transitions are dropped. Start then comes from the old rotation's
            // CurrentPosition, so an interrupted spin continues from where it is.
            m_transitions.Clear();

            Vector3 start;

            if (m_rotateTransition != null)
            {
                start = m_rotateTransition.CurrentPosition;
            }
            else
            {
                // First-rotation case, with no earlier transition: the old pin must have an entry
                // in EarthPins.
                start = BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthGlobeData.GetPinLocation(_oldEarthPin).LookAt;
            }

            var earthPinoffset = earthPin.EarthPin.GetComponent<EarthPinOffset>();

            Vector2 target = earthPin.LookAt;
            // Camera offset from the globe centre, with z shifted by the pin's zoom offset.
            // camAngle is its yaw, e.g. (0,0,−10) gives atan2(0,−10) = 180°.
            Vector3 cameraPos = BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager.CurrentCameraPosition;
            cameraPos -= m_globeData.EarthGlobe.transform.position;
            cameraPos.z -= earthPinoffset.ZoomOffset;

            float camAngle = Mathf.Atan2(cameraPos.x, cameraPos.z) * Mathf.Rad2Deg;

            // Built in EarthLookAtTransition's layout. x is the camera yaw + 180, y is the pin's
            // elevation angle minus PinOffsetY, and z is the pin's yaw + 180 minus PinOffsetX.
            var shortestAngleTarget = new Vector3(camAngle + 180, target.x - earthPinoffset.PinOffsetY, target.y + 180 - earthPinoffset.PinOffsetX);

            
            // Only x is unwrapped, to turn the short way. Start 10 with target 350 gives angleDiv
            // 340 and absolute 20; since 340 > 180, x becomes −10. Start 350 with target 10 gives
            // −340, so absolute is 340 and angleDiv 20; x becomes 370. Equal angles give angleDiv
            // 360 and absolute 0, so x stays at start.
            float angleDiv = ((shortestAngleTarget.x % 360) - (start.x % 360));

            float absolute;

            if (angleDiv > 0)
            {
                absolute = 360 - angleDiv;
            }
            else
            {
                absolute = Mathf.Abs(angleDiv);
                angleDiv = 360 - absolute;
            }
            
            if (angleDiv > 180)
            {
                shortestAngleTarget.x = start.x - absolute;
            }
            else
            {
                shortestAngleTarget.x = start.x + angleDiv;
            }

            m_rotateTransition = new SmoothPositionTransition(
                new EarthLookAtTransition(m_globeData, start),
                shortestAngleTarget, 150);

            m_transitions.Add(m_rotateTransition);

            if (UIPin != null)
            {
                // The pin transition receives m_rotateTransition and uses the same 150 as the
                // rotation.
                m_transitions.Add(new SmoothPositionTransition(
                    new PinTransition(earthPin.EarthPin.transform, UIPin.transform, start, m_globeData.GameCamera, m_globeData.UiMainCamera, m_rotateTransition),
                    earthPin.LookAt, 150
                    ));

                // The UI pin is shown or hidden by whether the current pin has an entry in
                // EarthPins.
                UIPin.gameObject.SetActive(m_globeData.EarthPins.ContainsKey((int)m_current));
            }


            // Steps once immediately, so listeners get a progress report in the same call.
            UpdateGlobe();
        }

        /// <summary>
        /// Assigning Current builds fresh transitions, and each one is then completed at once and
        /// the list emptied. If the rotation transition was in the list, the rotating flag ends
        /// false, and no 1.0 OnEarthRotate call is made here.
        /// </summary>
        public void InstantChangePinTarget(EraExtensions.EEarthPin _targetPin)
        {
            Current = _targetPin;

            for (int i = m_transitions.Count - 1; i >= 0; i--)
            {
                m_transitions[i].InstantFinishTransition();

                if (m_rotateTransition == m_transitions[i])
                {
                    m_isEarthRotating = false;
                }
            }

            m_transitions.Clear();


            if (m_isEarthRotating && m_rotateTransition != null)
            {
                if (OnEarthRotate != null)
                {
                    OnEarthRotate.Invoke(m_current, m_old, m_rotateTransition.Progress);
                }
            }
        }

    }
}
