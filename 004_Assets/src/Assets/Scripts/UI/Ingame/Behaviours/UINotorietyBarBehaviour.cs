/*
 * A notoriety meter that eases linearly toward the latest value over half a second of Timer time.
 * It resizes a panel clip region to show the value and picks a frame sprite by alert level.
 * SetNotoriety takes the value currently shown as the new starting point, so retargeting
 * mid-animation continues from where the bar is instead of jumping. Update interpolates each frame
 * until the target is reached, and ApplyNotoriety hides the panel at zero.
 */
using AcierProtocol;
using System;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UINotorietyBarBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Seconds of Timer.Instance.time that a full transition takes.
        /// </summary>
        private const float    c_interpolationTime      = 0.5f;

        public  UIPanel        Panel;
        public  UISprite       NotorietyBar;

        private float          m_lastSetTime;
        private float          m_currentValue;
        private float          m_targetValue;
        private EAlertLevel    m_currentAlertLevel;

        public void SetNotoriety(int _notoriety100, EAlertLevel _currentAlertLevel)
        {
            // The alert level is stored only together with a changed value, so a new level with
            // the same notoriety keeps the old frame sprite.
            if (m_targetValue != _notoriety100)
            {
                // Example: animating from 0 to 50, a new target of 80 arriving 0.25 seconds later
                // gives a start value of 25, and the bar then moves from 25 to 80.
                m_currentValue          = GetInterpolatedValue();

                m_targetValue           = _notoriety100;
                m_lastSetTime           = Timer.Instance.time;

                m_currentAlertLevel     = _currentAlertLevel;
            }
        }

        private float GetInterpolatedValue()
        {
            float timeInterpolationCoeff    = Timer.Instance.time - m_lastSetTime;

            // Elapsed time clamped to the transition length: 0.2 seconds gives 0.4, and anything
            // from 0.5 seconds on gives 1, which lands exactly on the target offset.
            float coefficient               = Math.Min(timeInterpolationCoeff, c_interpolationTime) / c_interpolationTime;

            float delta                     = m_targetValue - m_currentValue;
            float newValue                  = m_currentValue + delta * coefficient;

            return newValue;
        }

        private void OnEnable()
        {
            // Redraws the current value; an empty bar also deactivates the panel until a nonzero value is applied.
            ApplyNotoriety(m_currentValue);
        }

        private void Update()
        {
            if (m_currentValue == m_targetValue)
            {
                return;
            }

            float interpolatedValue = GetInterpolatedValue();
            ApplyNotoriety(interpolatedValue);

            // Once the shown value matches the target, storing it makes Update return early until
            // the next SetNotoriety.
            if (interpolatedValue == m_targetValue)
            {
                m_currentValue = m_targetValue;
            }
        }

        private void ApplyNotoriety(float _notoriety100)
        {
            Panel.gameObject.SetActive(_notoriety100 > 0);

            const float c_barSize           = 320f;
            // A value of 100 spans 320 units; 50 gives 160, so w becomes 306 and y becomes 65. y +
            // w/2 stays at 218, so only the lower edge of the clip region moves.
            float       barSize             = c_barSize * _notoriety100 / 100.0f;

            var         newClipRegion       = Panel.baseClipRegion;
                        newClipRegion.w     = 146f + barSize;
                        newClipRegion.y     = 145f - barSize / 2;
            Panel.baseClipRegion            = newClipRegion;

            // Frame 01 is used for any alert level other than Anonymous and Exposed.
            string frameSprite = "minimap_notority_frame_01";
            if (m_currentAlertLevel == EAlertLevel.Anonymous)
                frameSprite = "minimap_notority_frame_02";
            else
                if (m_currentAlertLevel == EAlertLevel.Exposed)
                frameSprite = "minimap_notority_frame_03";

            NotorietyBar.spriteName = frameSprite;
        }

        public void Exclude()
        {
            gameObject.SetActive(false);
        }

        public void SetVisibility(bool _visible)
        {
            gameObject.SetActive(_visible);
        }
    }
}
