/*
 * Two ITransitionable targets for SmoothPositionTransition: one turns a transform to face the
 * eased point, the other moves the transform to it. Each keeps the last point it received as its
 * Position, so a new transition started from it begins where the previous one stopped. Both report
 * IsDone as true, which leaves completion to the transition's own angle.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.UI.Utils
{
    public class LookAtTransitioner : ITransitionable
    {
        private Transform m_transform;
        private Vector3 m_currentPosition;

        public LookAtTransitioner(Transform _transform)
        {
            m_transform = _transform;
            m_currentPosition = m_transform.position;
        }

        public Vector3 Position
        {
            get
            {
                return m_currentPosition;
            }
            set
            {
                m_currentPosition = value;
            }
        }

        public void UpdateTransition(SmoothPositionTransition _transition)
        {
            m_currentPosition = _transition.CurrentPosition;
            // The transform's own position does not change; the eased point only sets where it
            // faces.
            m_transform.LookAt(_transition.CurrentPosition);
        }

        public bool IsDone
        {
            get { return true; }
        }
    }

    public class PositionTransitioner : ITransitionable
    {
        private Transform m_transform;
        private Vector3 m_currentPosition;

        public PositionTransitioner(Transform _transform)
        {
            m_transform = _transform;
            m_currentPosition = m_transform.position;
            Progress = 0;
        }

        public Vector3 Position
        {
            get
            {
                return m_currentPosition;
            }
            set
            {
                m_currentPosition = value;
            }
        }

        public float Progress
        {
            get;
            private set;
        }

        public void UpdateTransition(SmoothPositionTransition _transition)
        {
            m_currentPosition = _transition.CurrentPosition;
            m_transform.position = _transition.CurrentPosition;
            // Mirrors the transition's Progress, which runs from 0 at the start to 1 at the
            // target.
            Progress = _transition.Progress;
        }

        public bool IsDone
        {
            get { return true; }
        }
    }
}
