/*
 * Weekly event header that adds an animated score counter and a reward area. SetScore primes the
 * ticking counter tween from the old score to the new one and resets it to the start. The
 * read-only properties report the tween's progress truncated to int. SetRewardAsAnchorTarget
 * re-anchors the description's right edge to either the reward area or the view root.
 */
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;


namespace Assets.Scripts.UI.MVC.UIView.Events
{
    using Animation = UnityEngine.Animation;
    public class UIEventHeaderWeeklyViewPresenter : UIEventHeaderViewPresenter
    {
        [CheckAssigned]  [SerializeField] private UIWidget                                m_descriptionContainer;
        [CheckAssigned]  [SerializeField] private UIWidget                                m_rewardAnchor;
        [CheckAssigned]  [SerializeField] private UIExtendedLabel m_noRewardInfo;
        [CheckAssigned]  [SerializeField] private GameObject                              m_eventScoreTarget;
        [CheckAssigned]  [SerializeField] private BBTweenTickingCounterText               m_eventScoreTween;
        [CheckAssigned]  [SerializeField] private Animation                               m_eventScoreAnimation;
        public GameObject EventScoreTarget                                                => m_eventScoreTarget;
        public int        CurrentEventScore                                               => (int)m_eventScoreTween.value;
        /// <summary>
        /// Remaining amount to count up. For example, a tween from 100 to 250 currently at 180
        /// reports 70.
        /// </summary>
        public int        EventScoreValueLeftToTween                                      => (int)m_eventScoreTween.to - (int)m_eventScoreTween.value;
        public Animation  EventScoreAnimation                                             => m_eventScoreAnimation;

        public void SetScore(long _currentScore, long _newScore) {
            m_eventScoreTween.from = _currentScore;
            m_eventScoreTween.to   = _newScore;
            // The counter is reset to show the old score; the caller starts the tween.
            m_eventScoreTween.SetTweenToBeginning();
        }

        public void ShowRewardInfo(bool _visibility)
        {
            m_noRewardInfo.gameObject.SetActive(_visibility);
        }

        public void SetRewardAsAnchorTarget(bool _anchorToRewardTarget)
        {
            // With the reward anchor, relative 0 pins the description to the reward's left edge.
            // Otherwise, relative 1 pins it to the root's right edge. In both cases it sits 20
            // units inward.
            UIRect anchorTarget = _anchorToRewardTarget ? m_rewardAnchor : ViewRoot;
            int offset = _anchorToRewardTarget ? 0 : 1;

            m_descriptionContainer.rightAnchor.Set(anchorTarget.transform, offset, -20);
            // Resetting and then updating the anchors applies the new target at once instead of
            // waiting for a later anchor pass.
            m_descriptionContainer.ResetAnchors();
            m_descriptionContainer.UpdateAnchors();
        }
    }
}
