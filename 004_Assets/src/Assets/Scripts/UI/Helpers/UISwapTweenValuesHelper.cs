/*
 * Keeps a group of tweens in step: SwapValues flips the from and to values of each one and tracks
 * whether they are currently swapped, and DurationOffset shifts every tween's duration by one
 * shared amount.
 */
using UnityEngine;
using Assets.Scripts.UI.NGUIExtensions.Tweens;

namespace Assets.Scripts.UI.Helpers
{
    public class UISwapTweenValuesHelper : MonoBehaviour
    {
        [SerializeField]
        private BBTargetedTween[] m_tweener;

        [SerializeField]
        private bool m_isSwaped;

        [SerializeField]
        private float m_durationOffset;

        public bool IsValuesSwaped { get; private set; }

        public float DurationOffset
        {
            get
            {
                return m_durationOffset;
            }
            set
            {
                // The old offset is subtracted before the new one is added, so durations move by
                // the difference: a tween at 0.7 with offset 0.2 becomes 0.6 after setting 0.1.
                UpdateDurationValues(-m_durationOffset);
                m_durationOffset = value;
                UpdateDurationValues(m_durationOffset);
            }
        }

        private void Awake()
        {
            // Both flags start false on every Awake, whatever the serialized field held.
            m_isSwaped = false;
            IsValuesSwaped = false;
        }

        /// <summary>
        /// Calling this twice puts each tween back in its first direction.
        /// </summary>
        public void SwapValues()
        {
            IsValuesSwaped = !IsValuesSwaped;
            foreach (BBTargetedTween t in m_tweener)
            {
                t.SwapToAndFromValues();
            }
        }

        public void UpdateDurationValues(float _offset)
        {
            foreach (BBTargetedTween t in m_tweener)
            {
                t.duration += _offset;
            }
        }
    }
}
