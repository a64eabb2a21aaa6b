/*
 * Controls the weekly event tab header, showing the event's title text, screen image, current
 * event score and a progress bar toward the next main reward. Each main reward's EventScoreMarker
 * splits the score into reward levels. SetupScoreAnimation animates at most up to the end of the
 * current level and keeps the remainder pending. Claimed score items feed IncreaseCurrentScore,
 * which runs the AnimateReciveScoreAndReward coroutine one level per pass and claims the reward at
 * each level end. Models that arrive meanwhile are held back until the chain ends.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.Models.Events;
using Assets.Scripts.UI.MVC.Models.Misc;
using Assets.Scripts.UI.MVC.UIView.Events;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.Controllers.Events
{
    using Animation = UnityEngine.Animation;
    public class UIEventHeaderWeeklyController : UITabButtonHeaderController
    {
        [SerializeField]
        [CheckAssigned]
        private UIEventHeaderWeeklyViewPresenter m_headerView;
        
        [SerializeField]
        [CheckAssigned]
        private UIRewardItemController m_rewardItemController;

        [SerializeField]
        [CheckAssigned]
        private UIProgressBarController m_progressionBarController;

        private UIRewardItemController m_currentSelected;
        private UIEventModel m_eventModel;
        private EventProgressionChallenges.EventProgression m_eventProgression;
        private readonly UIProgressBarModel m_progressBarModel = new UIProgressBarModel();
        /// <summary>
        /// Index into MainRewards of the reward being worked toward, or MainRewards.Length once
        /// every marker is reached. Initialize sets it to -1 so the first setup always counts as a
        /// level change and shows a reward item.
        /// </summary>
        private int m_rewardLevel;
        /// <summary>
        /// Score still waiting to be animated in later passes, beyond the end of the current level.
        /// </summary>
        private int m_scoreToStillBeAnimated;
        /// <summary>
        /// Score the header shows when the running pass ends; the next pass starts from it.
        /// </summary>
        private int m_totalScoreAfterAnimation;

        private bool m_isAnimatingEventScore;
        /// <summary>
        /// Latest model received while waiting. Only the last one is kept, and it is applied when
        /// the animation chain ends.
        /// </summary>
        private UITabButtonModel m_modelAfterAnimationIsComplete;

        private bool IswaitingForRewardAnimation
        {
            get
            {
                return m_isAnimatingEventScore || UIEventScreenChild.IsWaitingForItemClaim;
            }
        }

        public override void DeselectRewardItem()
        {
            if (m_currentSelected != null)
            {
                m_currentSelected.IsHighlighted = false;
                m_currentSelected.Close();
            }
        }

        public override void Initialize(UITabButtonModel _model)
        {
            m_isAnimatingEventScore = false;
            m_modelAfterAnimationIsComplete = null;
            m_rewardLevel = -1;
            UpdateController(_model);
            IsInitialized = true;
        }

        public override void UpdateController(UITabButtonModel _model)
        {
            if (IswaitingForRewardAnimation)
            {
                // Deferred so that the score and reward being animated are not reset midway.
                m_modelAfterAnimationIsComplete = _model;
                return;
            }

            m_eventModel = _model as UIEventModel;

            if (m_eventModel == null || m_eventModel.EventProgressionChallenges == null)
            {
                return;
            }

            m_currentSelected = null;
            m_eventProgression = m_eventModel.EventProgressionChallenges.EventProgressionData;
            // With nothing pending, SetupScoreAnimation animates nothing and just shows the
            // profile's score and its level.
            m_scoreToStillBeAnimated = 0;
            
            long eventScore = Singleton<StateManager>.Instance.ProfileManager.Profile.GetEventScore();

            SetupScoreAnimation((int) eventScore);

            string eventName = LocalizationManager.Instance.Get(m_eventProgression.MainHeaderTitleKey);
            m_headerView.HeaderDescription = LocalizationManager.Instance.Get(Static.NewEventHeaderDescription2, new StringMapper() { { "event_name", eventName } });

            UIItemUtil.UpdateUITexture(m_eventProgression.LayoutTheme.ScreenImageGuiId, m_headerView.EventTexture);
        }

        public override void Show()
        {
            base.Show();
            m_headerView.gameObject.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();
            m_headerView.gameObject.SetActive(false);
        }

        public void OnEventScoreItemClaimed(UIRewardItemController _rewardItemController)
        {
            m_isAnimatingEventScore = true;
            // The count is captured for the callback that ClaimReward runs with the header's score
            // target.
            int eventScore = _rewardItemController.CustomItemCount;
            _rewardItemController.ClaimReward(true, m_headerView.EventScoreTarget, () => IncreaseCurrentScore(eventScore));
        }

        protected override void OnAwakeUnity()
        {
            base.OnAwakeUnity();
            m_rewardItemController.OnClicked += OnRewardItemClicked;
        }

        protected override void OnDestroyUnity()
        {
            base.OnDestroyUnity();
            m_eventProgression = null;
            if (m_rewardItemController != null)
            {
                m_rewardItemController.OnClicked -= OnRewardItemClicked;
            }
        }
        
        private void OnRewardItemClicked(UIRewardItemController _controller)
        {
            if (m_currentSelected != null && m_currentSelected != _controller)
            {
                m_currentSelected.IsHighlighted = false;
            }

            m_currentSelected = _controller;

            if (OnItemClicked != null)
            {
                OnItemClicked();
            }
        }
        
        private void IncreaseCurrentScore(int _addScore)
        {
            // Unity cannot start a coroutine on an inactive object, so this call adds nothing in
            // that case.
            if(!gameObject.activeInHierarchy)
            {
                return;
            }
            
            // Stopping by name only matches coroutines started by name, as below; the string must
            // equal the method name.
            StopCoroutine("AnimateReciveScoreAndReward");
            
            m_headerView.EventScoreAnimation.Stop();
            
            int currentScore = m_headerView.CurrentEventScore;

            // Score the interrupted tween had not shown yet goes back into the pending total, the
            // new amount is added, and setup restarts from the score currently displayed.
            m_scoreToStillBeAnimated += m_headerView.EventScoreValueLeftToTween;
            m_scoreToStillBeAnimated += _addScore;
            
            SetupScoreAnimation(currentScore);

            StartCoroutine("AnimateReciveScoreAndReward");
        }

        private IEnumerator AnimateReciveScoreAndReward()
        {
            var wait = new WaitForEndOfFrame();
            
            Animation scoreAnimation = m_headerView.EventScoreAnimation;
            
            scoreAnimation.Play();
            
            m_progressionBarController.PlayProgressSound();
            
            // Waits a frame after Play before polling isPlaying.
            yield return wait;
            
            while (scoreAnimation.isPlaying)
            {
                yield return wait;
            }
            
            m_progressionBarController.StopProgressSound();
            
            // If the reward is active we need to be 'claimed'
            if (m_rewardItemController.IsActive && m_progressBarModel.AnimationEndValue == m_progressBarModel.MaxValue)
            {
                // The bar has reached its level maximum, so the displayed reward item is claimed
                // before the next level's setup replaces it.
                m_rewardItemController.ClaimReward(true);
            }
            
            // Read before SetupScoreAnimation, which subtracts the next pass's amount from the
            // pending score.
            bool restartAnimation = m_scoreToStillBeAnimated > 0;
            
            SetupScoreAnimation(m_totalScoreAfterAnimation);
            
            yield return new WaitForSeconds(2f);
            
            if (restartAnimation)
            {
                // Each pass starts a fresh coroutine and ends this one, so passes never nest.
                StartCoroutine("AnimateReciveScoreAndReward");
                yield break;
            }
            
            m_isAnimatingEventScore = false;

            // If no model arrived meanwhile, the stored event model becomes null and
            // UpdateController returns before touching the view.
            UpdateController(m_modelAfterAnimationIsComplete);
        }
        
        private void SetupScoreAnimation(int _currentScore)
        {
            int startScoreForLevel = 0;
            int maxScoreForLevel = 0;
            // Level before the lookup; comparing it afterwards shows whether the displayed reward
            // item must change.
            int maxLevel = m_rewardLevel;
                
            bool isMaxed = GetRewardLevelAndScoreFromTotalScore(_currentScore, ref m_rewardLevel, ref startScoreForLevel, ref maxScoreForLevel);
            int scoreToAnimate = 0;

            if (!isMaxed)
            {
                int scoreDiffToLevel = maxScoreForLevel - _currentScore;
                
                // Example with markers 100, 250 and 500: a score of 180 with 120 pending lands at
                // level 1 (start 100, max 250). It animates 70 up to 250 and leaves 50 pending.
                // The next pass, from 250, moves to level 2 and animates the remaining 50.
                scoreToAnimate = Mathf.Min(m_scoreToStillBeAnimated, scoreDiffToLevel);
                
                SetupRewardProgressBar(scoreToAnimate, _currentScore, startScoreForLevel, maxScoreForLevel);
                
                m_headerView.ShowRewardInfo(false);
                m_progressionBarController.Show();
            }
            else
            {
                // Past the last marker there is no level end, so the whole pending score is
                // animated in one pass, with the reward info shown instead of the bar.
                scoreToAnimate = m_scoreToStillBeAnimated;
                m_headerView.ShowRewardInfo(true);
                m_progressionBarController.Hide();
            }

            m_scoreToStillBeAnimated -= scoreToAnimate;
            m_totalScoreAfterAnimation = _currentScore + scoreToAnimate;
            m_headerView.SetScore(_currentScore, m_totalScoreAfterAnimation);

            bool hasRewardLevelChanged = maxLevel != m_rewardLevel;

            if (hasRewardLevelChanged)
            {
                UpdateCurrentDisplayedRewardItem();
            }
            
            m_headerView.SetRewardAsAnchorTarget(m_rewardItemController.IsActive);
        }
        
        /// <summary>
        /// Walks MainRewards in array order. The first marker above the score sets the level and
        /// its end; the last marker passed before it becomes the level start, so a score equal to a
        /// marker belongs to the next level. Returns true when no marker is above the score; the
        /// level is then MainRewards.Length, and both start and max become the last marker.
        /// </summary>
        private bool GetRewardLevelAndScoreFromTotalScore(int _currentScore, ref int _rewardLevel, ref int _startScoreForLevel, ref int _maxScoreForLevel)
        {
            bool isMaxed = true;
            int startScoreForLevel = 0;
            EventProgressionChallenges.EventProgression.EventProgressionReward[] mainRewards = m_eventProgression.MainRewards;
            
            for (int i = 0; i < mainRewards.Length; i++)
            {
                var mainReward = mainRewards[i];
                int eventScoreMarker = mainReward.EventScoreMarker;
                int scoreDiffToLevel = eventScoreMarker - _currentScore;

                if (scoreDiffToLevel > 0)
                {
                    _rewardLevel = i;
                    isMaxed = false;
                    _maxScoreForLevel = eventScoreMarker;
                    break;
                }
                startScoreForLevel = eventScoreMarker;
            }
            
            _startScoreForLevel = startScoreForLevel;
                
            if(isMaxed)
            {
                int maxRewardLevel = mainRewards.Length - 1;
                _rewardLevel = maxRewardLevel + 1;
                _startScoreForLevel = mainRewards[maxRewardLevel].EventScoreMarker;
                _maxScoreForLevel = mainRewards[maxRewardLevel].EventScoreMarker;
            }
            
            return isMaxed;
        }
        
        private void SetupRewardProgressBar(int _scoreToAnimate, int _currentScore, int _startScoreForLevel, int _maxScoreForLevel)
        {
            // The bar animates from the current score to the end value, within the range from the
            // level start to the level's marker.
            m_progressBarModel.AnimationEndValue = _scoreToAnimate + _currentScore;
            m_progressBarModel.CurrentValue = _currentScore;
            m_progressBarModel.StartValue = _startScoreForLevel;
            m_progressBarModel.MaxValue = _maxScoreForLevel;
            m_progressBarModel.ShowIcons = true;
            
            m_progressionBarController.UpdateController(m_progressBarModel);
        }
        
        private void UpdateCurrentDisplayedRewardItem()
        {
            var mainRewards = m_eventProgression.MainRewards;

            // A level equal to MainRewards.Length, the maxed case, hides the reward item.
            if (mainRewards.Length > m_rewardLevel && mainRewards[m_rewardLevel] != null)
            {
                m_rewardItemController.Initialize(mainRewards[m_rewardLevel]);
            }
            else
            {
                m_rewardItemController.Hide();
            }
        }
    }
}
