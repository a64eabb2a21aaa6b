/*
 * Eases a position from a transitionable's current position to a target. Each Step lowers an angle
 * from 90 toward 0 at speed degrees per second, turns the angle into an eased fraction,
 * interpolates start to target by it, and hands the result to the transitionable. The transition
 * is finished once the angle reaches 0 and the transitionable also reports done.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class SmoothPositionTransition 
    {
        public float Progress { get; private set; }
        public Vector3 CurrentPosition { get; private set; }

        private Vector3 m_posStart;
        private Vector3 m_posTarget;

        private float m_fade = 90;
        private float m_speed = 150;

        private ITransitionable m_transitionable;

        public SmoothPositionTransition(ITransitionable _transitionable, Vector3 _posTarget, float _speed = 150)
        {
            m_transitionable = _transitionable;

            m_posStart = _transitionable.Position;
            m_posTarget = _posTarget;
            
            // When start equals target, the angle starts at this frame's deltaTime instead of 90,
            // so it is almost done from the start.
            if( Vector3.Distance(m_posStart, m_posTarget) == 0 )
            {
                m_fade = Time.deltaTime;
            }

            m_speed = _speed;
        }

        public bool IsDone()
        {
            return m_fade <= 0 && m_transitionable.IsDone;
        }

        public void InstantFinishTransition()
        {
            if( !IsDone() )
            {
                m_fade = 0;
                Step();
            }
        }

        public void Step()
        {
            m_fade -= m_speed * Time.deltaTime;
            m_fade = Mathf.Clamp(m_fade, 0, 90);
            
            // Example: angle 45 gives cos 45° × 90 ≈ 63.6 and then sin 63.6° ≈ 0.896, so the
            // position is about 90% of the way while Progress is 0.5. Angle 90 gives 0 and angle 0
            // gives 1.
            float currentTime = Mathf.Cos(m_fade * Mathf.Deg2Rad) * 90;
            float smoothTime = Mathf.Sin(currentTime * Mathf.Deg2Rad);
            
            float x = Mathf.Lerp(m_posStart.x, m_posTarget.x, smoothTime);
            float y = Mathf.Lerp(m_posStart.y, m_posTarget.y, smoothTime);
            float z = Mathf.Lerp(m_posStart.z, m_posTarget.z, smoothTime);

            CurrentPosition = new Vector3(x, y, z);
            Progress = 1.0f - (m_fade / 90.0f);

            m_transitionable.UpdateTransition(this);
        }
    }
}
