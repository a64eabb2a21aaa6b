/*
 * Drives one news-feed banner for a progression-challenge event. UpdateBannerData fills the view
 * with the event's theme textures, colours, localized texts and end time, and the per-frame update
 * hook keeps the countdown current. Press, release and drag calls come in from input. A press that
 * is released with no drag in between counts as a click: it tracks the tap, preselects the weekly
 * event tab and moves to the event progression screen.
 */
using SolraDor.Utils;
using System;
using Assets.Scripts.UI.MVC.Controllers.Events;
using Assets.Scripts.UI.MVC.UIView.Banner;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.NewsFeedScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.Controllers.Banner
{
    public class UIBannerEventController : UIBannerBaseController
    {
        [SerializeField]
        private UIBannerEventViewPresenter m_bannerEventView;

        /// <summary>
        /// UTC end of the event, set by UpdateBannerData and read by UpdateTimer. Until
        /// UpdateBannerData runs, it holds DateTime's default, so the remaining time is negative
        /// and the timer text is left alone.
        /// </summary>
        private DateTime m_eventEndDate;

        /// <summary>
        /// True between a press and its release. A drag start clears it so that the release after a
        /// drag is not taken as a click.
        /// </summary>
        private bool IsPressed { get; set; }

        public void OnPress(bool _pressed)
        {
            OnItemPress(_pressed);

            // A click is a release that follows a recorded press. IsPressed is updated only after
            // this check, so OnItemClicked still sees the earlier state.
            if (!_pressed && IsPressed)
            {
                OnItemClicked();
            }

            IsPressed = _pressed;
        }

        public void OnDragStart()
        {
            OnItemDragStart();
            // Cleared only after OnItemDragStart, because that method plays the reverse tween only
            // while a press is recorded.
            IsPressed = false;
        }

        public override void InstantShowItem()
        {
            m_bannerEventView.Show();
        }

        public override void UpdateBannerData(EventBase _event)
        {
            // Direct cast: any other EventBase subtype throws InvalidCastException here.
            EventProgressionChallenges eventProgressionChallenges = (EventProgressionChallenges) _event;

            m_eventEndDate = ServerTimeManager.ToUtcTime(eventProgressionChallenges.Event.endTimeUTC);

            EventProgressionChallenges.EventProgression.EventProgressionTheme progressionTheme =
                eventProgressionChallenges.EventProgressionData.LayoutTheme;

            // The offset is applied once the texture definition is available. Only the 1x1 layout
            // uses the definition's alpha-mask offset; every other layout resets the offset to
            // zero.
            UIItemUtil.UpdateUITexture(progressionTheme.BannerImageGuiId, m_bannerEventView.ImageItemTexture,
                _def =>
                {
                    Vector2 offsetVector = Vector2.zero;

                    if (LayoutType == EBannerType.EventBanner1X1)
                    {
                        offsetVector = _def.AlphaMaskOffset;
                    }

                    m_bannerEventView.ImageItemTexture.SetTextureOffset(offsetVector);
                });

            string bannerBackgroundGuId = progressionTheme.BannerBackgroundLargeGuId;

            // The 1x1 layout takes the small background; every other layout keeps the large one.
            if (LayoutType == EBannerType.EventBanner1X1)
            {
                bannerBackgroundGuId = progressionTheme.BannerBackgroundSmallGuId;
            }

            UIItemUtil.UpdateUITexture(bannerBackgroundGuId, m_bannerEventView.BackgroundTexture);
            m_bannerEventView.BackgroundTexture.color = UIItemUtil.GetWidgetColor(progressionTheme.BannerTintingColorGuId);

            m_bannerEventView.EventNameColor = UIItemUtil.GetWidgetColor(progressionTheme.BannerFontColorHeaderGuId);
            m_bannerEventView.EventName = LocalizationManager.Instance.Get(eventProgressionChallenges.EventProgressionData.MainHeaderTitleKey);

            m_bannerEventView.DescriptionColor =
                UIItemUtil.GetWidgetColor(progressionTheme.BannerFontColorDescriptionGuId);
            m_bannerEventView.Description =
                LocalizationManager.Instance.Get(eventProgressionChallenges.EventProgressionData.MainHeaderDescriptionKey);

            m_bannerEventView.TimerColor = UIItemUtil.GetWidgetColor(progressionTheme.BannerFontColorTimerGuId);
            m_bannerEventView.TimerTitleColor = UIItemUtil.GetWidgetColor(progressionTheme.BannerFontColorTimerHeaderGuId);

            m_bannerEventView.CanTap = true;

            // Fills the timer at once instead of waiting for the next frame update.
            UpdateTimer();
        }
        
        public override void OnNavigateToScreen()
        {
            base.OnNavigateToScreen();
            OnRedirectToEvent();
        }

        protected override void OnUpdateUnity()
        {
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            DateTime serverTime = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
            // Example: an end of 12:00:00 and a server time of 11:58:30.4 give 89.6 seconds, which
            // the cast below truncates to 89.
            double timeLeft = (m_eventEndDate - serverTime).TotalSeconds;

            // Once the event has ended, the text is no longer rewritten, so it keeps the last
            // value shown.
            if (timeLeft > 0)
            {
                m_bannerEventView.Timer = UIDuration.FromSeconds((long) timeLeft).ToString();
            }
        }

        private void OnItemPress(bool _pressed)
        {
            if (_pressed)
            {
                m_bannerEventView.StartTweenPlayForward();
            }
            else
            {
                m_bannerEventView.SetTweenToBeginning();
            }
        }
	
        private void OnItemDragStart()
        {
            if (IsPressed)
            {
                m_bannerEventView.StartTweenPlayReverse();
            }
        }
	
        private void OnItemClicked()
        {
            if (IsPressed)
            {
                OnNavigateToScreen();
            }
        }

        private void OnRedirectToEvent()
        {
            // Blocks further taps while the transition runs; UpdateBannerData sets it back to
            // true.
            m_bannerEventView.CanTap = false;
            TrackingManager.OpenEventProgressionScreen("NewsFeedEventBanner", true);
            // Set before the screen change so that the event screen opens on this tab.
            UIEventScreenChild.SelectTabOnEnter = UIEventScreenChild.ETabButtonType.WeaklyEvent;
            UINewsFeedDetails.StartAnimusAndGoToScreen(EScreenID.EventProgressionScreen);
        }
    }
}
