/*
 * Passes the subclass's Value to OnObserverEnable or OnObserverDisable when Unity enables or
 * disables the component. Each callback is invoked only if assigned, and both are read at the
 * moment of the event.
 */
using System;
using Assets.Scripts.UI.Animations;
using UnityEngine;

namespace Assets.Scripts.UI.Animations.ValueObservers
{
    public abstract class IValueObserver : IAnimationObserver
    {
        public Action<float> OnObserverEnable;

        public Action<float> OnObserverDisable;

        protected abstract float Value { get; }

        protected IValueObserver()
        {
        }

        void OnEnable()
        {
            if (OnObserverEnable != null)
            {
                OnObserverEnable(Value);
            }
        }

        void OnDisable()
        {
            if (OnObserverDisable != null)
            {
                OnObserverDisable(Value);
            }
        }
    }
}
