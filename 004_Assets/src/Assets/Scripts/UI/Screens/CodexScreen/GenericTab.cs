/*
 * Holds the widgets and open or closed state of one codex tab, which CodexNavigation drives. A
 * group tab opens by scaling its subtab table from zero to full height and closes the reverse way;
 * activated turns true when opening starts and false only when the closing tween ends, and
 * m_tweening blocks a new scale tween until the running one finishes. Alongside, an arrow rotates
 * by 180 degrees and an entry's width scales to 1.07 and back. The highlight methods fade an alpha
 * tween and tint header, arrow and count label, replaying only when the header color actually
 * changes.
 */
using Assets.Scripts.Database;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Database;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.CodexScreen
{
    public class GenericTab : MonoBehaviour
    {
        public UITable SubTabContainer;

        public TweenScale ScaleTween;
        public TweenAlpha AlphaTween;

        public UIExtendedLabel numberOfEntries;
        public UISprite readMarker;

        public UISprite backGround;
        public TweenAlpha Highlight;

        /// <summary>
        /// Hidden from the inspector; CodexNavigation compares it with the configured start ids and
        /// uses it as the read-flag key.
        /// </summary>
        [HideInInspector]
        public GameID GameId;

        [SerializeField]
        private TweenScale m_scaleTweenEntry;

        [SerializeField]
        private BBTweenRotation m_arrowTween;

        [SerializeField]
        private UISprite m_arrowSprite;

        public UIExtendedLabel Header;

        public string text;
        /// <summary>
        /// True while the subtab table is open or opening; CodexNavigation reads it to choose the
        /// expand or collapse path.
        /// </summary>
        public bool activated = false;       

        public CodexDefinition data;

        /// <summary>
        /// Header tint of the selected tab; ActivationHighlight compares against it to avoid
        /// replaying.
        /// </summary>
        private Color32 m_activeColor = new Color32(6, 88, 102, 255);
        private Color32 m_whiteColor = new Color32(255, 255, 255, 255);

        /// <summary>
        /// Set while a scale tween runs and cleared by the one-shot finish callbacks.
        /// </summary>
        private bool m_tweening = false;

        void Awake()
        {
        }

        void Start()
        {
            if (null != ScaleTween)
            {
                ScaleTween.updateTable = true;
            }
        }
      
        public void ActivateChildren()
        {
            if (null != SubTabContainer)
            {
                SubTabContainer.gameObject.SetActive(true);
            }
        }

        public void DeActivateChildren()
        { 
        }

        /// <summary>
        /// Finish callback of the collapse tween: hides the table only after it has shrunk and
        /// marks the tab closed.
        /// </summary>
        public void DeactivateSubcontainer()
        {
            m_tweening = false;

            if (null != SubTabContainer)
            {
                SubTabContainer.gameObject.SetActive(false);
            }

            activated = false;
        }

        /// <summary>
        /// Finish callback of the expand tween; the table is already active from ActivateChildren.
        /// </summary>
        public void ActivateSubcontainer()
        {
            m_tweening = false;
            activated = true;
        }

        // animates subtabs
        public void ActivationAnimation()
        {
            // Skipped while a scale tween runs, so a second click mid-animation doesn't restart
            // it; the arrow and entry tweens still play. Tabs without ScaleTween keep activated
            // unchanged.
            if ((null != ScaleTween) && !m_tweening)
            {
                activated = true;

                ScaleTween.from = new Vector3(1.0f, 0.0f, 1.0f);
                ScaleTween.to = new Vector3(1.0f, 1.0f, 1.0f);

                ScaleTween.ResetToBeginning();
                ScaleTween.PlayForward();

                m_tweening = true;

                // The true argument adds the callback as one-shot, so it fires once and the next
                // animation adds its own.
                EventDelegate.Add(ScaleTween.onFinished, new EventDelegate.Callback(ActivateSubcontainer), true);
            }

            if (null != m_arrowTween)
            {
                m_arrowTween.from = new Vector3(0.0f, 0.0f, 0.0f);
                m_arrowTween.to = new Vector3(0.0f, 0.0f, -180.0f);

                m_arrowTween.StartTweenPlayForward();
            }

            if (null != m_scaleTweenEntry)
            {
                m_scaleTweenEntry.from = new Vector3(1.0f, 1.0f, 1.0f);
                m_scaleTweenEntry.to = new Vector3(1.07f, 1.0f, 1.0f);

                m_scaleTweenEntry.ResetToBeginning();
                m_scaleTweenEntry.PlayForward();
            }
        }

        public void DeactivationAnimation()
        {
            // activated stays true until DeactivateSubcontainer runs at the end of the tween.
            if ((null != ScaleTween) && !m_tweening)
            {
                ScaleTween.from = new Vector3(1.0f, 1.0f, 1.0f);
                ScaleTween.to = new Vector3(1.0f, 0.0f, 1.0f);

                ScaleTween.ResetToBeginning();
                ScaleTween.PlayForward();

                m_tweening = true;

                EventDelegate.Add(ScaleTween.onFinished, new EventDelegate.Callback(DeactivateSubcontainer), true);
            }

            if (null != m_scaleTweenEntry)
            {
                m_scaleTweenEntry.from = new Vector3(1.07f, 1.0f, 1.0f);
                m_scaleTweenEntry.to = new Vector3(1.0f, 1.0f, 1.0f);

                m_scaleTweenEntry.ResetToBeginning();
                m_scaleTweenEntry.PlayForward();
            }

            if (null != m_arrowTween)
            {
                m_arrowTween.from = new Vector3(0.0f, 0.0f, -180.0f);
                m_arrowTween.to = new Vector3(0.0f, 0.0f, 0.0f);

                m_arrowTween.StartTweenPlayForward();
            }
        }

        // highlight animation
        public void ActivationHighlight()
        {
            // animation checks
            if (Header.color != m_activeColor)
            {
                // Fades the highlight in from zero; DeactivationHighlight mirrors this with the
                // white tint.
                Highlight.from = 0.0f;
                Highlight.to = 1.0f;

                Highlight.ResetToBeginning();
                Highlight.PlayForward();

                Header.color = m_activeColor;

                if (m_arrowSprite != null)
                {
                    m_arrowSprite.color = m_activeColor;
                }

                if (numberOfEntries != null)
                {
                    numberOfEntries.color = m_activeColor;
                }
            }
        }

        // un-highlight animation
        public void DeactivationHighlight()
        {
            // animation checks
            if (Header.color != m_whiteColor)
            {
                Highlight.from = 1.0f;
                Highlight.to = 0.0f;

                Highlight.ResetToBeginning();
                Highlight.PlayForward();

                Header.color = m_whiteColor;

                if (m_arrowSprite != null)
                {
                    m_arrowSprite.color = m_whiteColor;
                }

                if (numberOfEntries != null)
                {
                    numberOfEntries.color = m_whiteColor;
                }
            }
        }
    }
}
