/*
 * Animates a UIToggle's state with two separate tween handlers: switching on resets and plays the
 * forward handler, and switching off resets and plays the reverse handler. Awake gives every tween
 * in both handlers the same m_duration and lets the toggle be off. While the component is enabled
 * it listens to the toggle's onChange list. Enabling resets both handlers and applies the current
 * value at once, and disabling resets them again.
 */
namespace Assets.Scripts.UI.Behaviours
{
    #region using

    using System.Collections.Generic;
    using Assets.Scripts.UI.TweenHandling;
    using UnityEngine;

    #endregion

    public class UITweenToggle : MonoBehaviour
    {
        [SerializeField]
        private TweenHandler m_tweenHandlerForward;
        [SerializeField]
        private TweenHandler m_tweenHandlerReverse;
        [SerializeField]
        private UIToggle m_toggle;
        [SerializeField]
        private float m_duration;

        private void Awake()
        {
            {
                // The duration is written into every tween of both handlers, so the inspector
                // value m_duration overrides each tween's own duration.
                List<TweenHandler.TweenData> tweenRefs = m_tweenHandlerForward.TweenRefContainer;
                for (int i = 0; i < tweenRefs.Count; i++)
                {
                    tweenRefs[i].Tween.duration = m_duration;
                }
            }

            {
                List<TweenHandler.TweenData> tweenRefs = m_tweenHandlerReverse.TweenRefContainer;
                for (int i = 0; i < tweenRefs.Count; i++)
                {
                    tweenRefs[i].Tween.duration = m_duration;
                }
            }

            // Lets the toggle be switched off even when it belongs to a group, so the reverse
            // animation can be reached.
            m_toggle.optionCanBeNone = true;
        }

        private void OnEnable()
        {
            m_tweenHandlerForward.ResetToBeginning();
            m_tweenHandlerReverse.ResetToBeginning();
            // The current value is applied before the listener is added, so the shown state
            // matches the toggle even if it changed while disabled.
            OnToggle();
            EnableListeners();
        }

        private void OnDisable()
        {
            m_tweenHandlerForward.ResetToBeginning();
            m_tweenHandlerReverse.ResetToBeginning();
            DisableListeners();
        }

        private void OnDestroy()
        {
            DisableListeners();
        }

        private void EnableListeners()
        {
            EventDelegate.Add(m_toggle.onChange, OnToggle);
        }

        private void DisableListeners()
        {
            EventDelegate.Remove(m_toggle.onChange, OnToggle);
        }

        private void OnToggle()
        {
            if (m_toggle.value)
            {
                PlayForward();
            }
            else
            {
                PlayBackwards();
            }
        }

        private void PlayForward()
        {
            m_tweenHandlerForward.ResetToBeginning();
            m_tweenHandlerForward.StartTweeningForward();
        }

        private void PlayBackwards()
        {
            // The "off" animation is the reverse handler played forward, not the forward handler
            // run backwards.
            m_tweenHandlerReverse.ResetToBeginning();
            m_tweenHandlerReverse.StartTweeningForward();
        }
    }
}
