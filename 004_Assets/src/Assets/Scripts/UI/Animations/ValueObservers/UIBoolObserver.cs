/*
 * Raises OnActive when the component is enabled and OnDisabled when it is disabled. Each event is
 * raised only if it has subscribers.
 */
using System;
using Assets.Scripts.UI.Animations;

namespace Assets.Scripts.UI.Animations.ValueObservers
{
    public class UIBoolObserver : IAnimationObserver
    {
        public event Action OnActive;

        public event Action OnDisabled;

        void OnEnable()
        {
            if (OnActive != null)
            {
                OnActive();
            }
        }

        void OnDisable()
        {
            if (OnDisabled != null)
            {
                OnDisabled();
            }
        }
    }
}
