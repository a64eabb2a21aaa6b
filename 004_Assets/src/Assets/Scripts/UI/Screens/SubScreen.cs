/*
 * Plays tween lists that show or hide one content widget, with separate lists for the forward and
 * reversed variant of each. Awake hooks one finish handler onto every tween. Show, ReverseShow,
 * Hide and ReverseHide set the shared m_show/m_reverse flags and start their list. The handler
 * counts completions against the list those flags select. Once that whole list has finished, the
 * content is turned off after Hide and after ReverseShow, and left on after Show and ReverseHide.
 */
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.UI.Screens
{
    public class SubScreen : MonoBehaviour 
    {
        [SerializeField]
        private UIWidget m_content;

        [SerializeField]
        private List<BBTargetedTween> m_showTweens;
        [SerializeField]
        private List<BBTargetedTween> m_showReverseTweens;
        [SerializeField]
        private List<BBTargetedTween> m_hideTweens;
        [SerializeField]
        private List<BBTargetedTween> m_hideReverseTweens;

        [SerializeField] private List<GameObject> m_ignoreOnIOS;

        [SerializeField]
        private CameraMenuManager.EType m_cameraType;

        private bool m_show;
        private bool m_reverse;
        private int m_finishedCount;

        private void Awake ()
        {
            // Seeds the state from the content's starting activity, so the list lookup matches how
            // the screen begins.
            m_show = m_content.gameObject.activeSelf;
            var chains = new List<BBTargetedTween>[]{m_showTweens, m_showReverseTweens,m_hideTweens,m_hideReverseTweens};

            // Null lists are skipped, and every tween in the other lists reports to the same
            // handler.
            foreach (var chain in chains)
            {
                if (chain == null)
                {
                    continue;
                }
                var count = 0;
                while (count < chain.Count)
                {
                    chain[count++].AddOnFinished(OnFinishedIntermediate);
                }
            }
        }

        private void OnDestroy()
        {
            var chains = new []{m_showTweens, m_showReverseTweens,m_hideTweens,m_hideReverseTweens};

            for (int c = 0; c < chains.Length; c++)
            {
                for (int i = 0; i < chains[c].Count; i++)
                {
                    // Clearing the whole list removes every handler on the tween, not only the one
                    // Awake added.
                    chains[c][i].onFinished.Clear();
                }
            }
        }

        public void TweenCamera()
        {
            // A camera type of None leaves the current camera as it is.
            if (m_cameraType != CameraMenuManager.EType.None)
            {
                BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager.Current = m_cameraType;
            }
        }

        public void InstantCamera()
        {
            if (m_cameraType != CameraMenuManager.EType.None)
            {
                BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager.SetCurrentInstant(m_cameraType);
            }
        }

        [ContextMenu ("Show")]
        public void Show ()
        {
            m_show = true;
            m_reverse = false;
            // The content has to be active for the show tweens to be seen, and OnFinishedAll
            // leaves it on afterwards.
            m_content.gameObject.SetActive (true);

            for (int i = 0; i < m_showTweens.Count; i++) 
            {
                m_showTweens[i].ValidateTween();
                m_showTweens[i].StartTweenPlayForward ();
            }
        }

        [ContextMenu ("ReverseShow")]
        public void ReverseShow ()
        {
            m_show = true;
            // Unlike Show, this does not activate the content. The content is switched off once
            // these tweens finish.
            m_reverse = true;
            for (int i = 0; i < m_showReverseTweens.Count; i++) 
            {
                m_showReverseTweens[i].ValidateTween();
                m_showReverseTweens[i].StartTweenPlayForward ();
            }
        }

        [ContextMenu ("Hide")]
        public void Hide ()
        {
            // The content stays on while the hide tweens play. With an empty hide list nothing
            // finishes, so it stays on.
            m_show = false;
            m_reverse = false;
            for (int i = 0; i < m_hideTweens.Count; i++) 
            {
                m_hideTweens[i].ValidateTween();
                m_hideTweens[i].StartTweenPlayForward ();
            }
        }

        [ContextMenu ("ReverseHide")]
        public void ReverseHide ()
        {
            m_show = false;
            m_reverse = true;
            // Reversing a hide turns the content back on first, so the returning tweens are
            // visible.
            m_content.gameObject.SetActive (true);

            for (int i = 0; i < m_hideReverseTweens.Count; i++) 
            {
                m_hideReverseTweens[i].ValidateTween();
                m_hideReverseTweens[i].StartTweenPlayForward ();
            }
        }
        
        private List<BBTargetedTween> TweensOfCurrentState
        {
            get
            {
                return m_show
                    ? !m_reverse
                        ? m_showTweens
                        : m_showReverseTweens
                    : !m_reverse
                        ? m_hideTweens
                        : m_hideReverseTweens;
            }
        }

        private void OnFinishedIntermediate()
        {
            m_finishedCount++;
            // For example, with three hide tweens after Hide, the third finish brings the count to
            // 3, which matches the list size. The counter then resets and the content is turned
            // off.
            if (m_finishedCount >= TweensOfCurrentState.Count)
            {
                m_finishedCount = 0;
                OnFinishedAll();
            }
        }

        private void OnFinishedAll()
        {
            // This is true exactly for Hide (false, false) and ReverseShow (true, true).
            if ((!m_show && !m_reverse) || (m_show && m_reverse))
            {
                m_content.gameObject.SetActive(false);
            }
        }
    }

}
