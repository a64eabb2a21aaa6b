/*
 * Supplies its serialized, inspector-hidden m_duration as the value that IValueObserver passes to
 * its callbacks.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Animations.ValueObservers
{
    public class UIDurationObserver : IValueObserver
    {
        [SerializeField]
        [HideInInspector]
        private float m_duration;

        protected override float Value
        {
            get { return m_duration; }
        }
    }
}
