/*
 * Fills the events overview panel. It shows the localized events title and the current player's
 * rank details taken from the EventsHeader leaderboard. It also shows text that depends on whether
 * the event in EventProgressionChallengesManager has ended, and a timer that counts to that
 * event's end time. UpdateLeaderboard runs these steps in that order, and each sub-controller is
 * only written to.
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.Controllers.Rankings;
using Assets.Scripts.UI.MVC.Models.Events;
using Assets.Scripts.UI.Screens.Leaderboard;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

#pragma warning disable 1591

namespace Assets.Scripts.UI.MVC.Controllers.Leaderboard
{
    public class UILeaderboardRanksEventsOverviewController : UIControllerBase
    {
        private static readonly StringId s_eventIsRunningStringId = StringId.EVENT_IS_RUNNING;
        private static readonly StringId s_eventIsNotRunninttStringId = StringId.EVENT_IS_NOT_RUNNING;

        [CheckAssigned, SerializeField] private UIHeaderTitleController m_headerTitleController;
        [SerializeField, CheckAssigned] private UIHeaderTitleController m_descriptionController;
        [SerializeField, CheckAssigned] private UITimerController m_timerController;
        [CheckAssigned, SerializeField] private UIRankShortDetailsController m_rankShortDetailsController;

        public void UpdateLeaderboard(GetLeaderBoardsResponse _getLeaderBoardsResponse)
        {
            // Finds the current player's entry for the events leaderboard through an extension on
            // the response. The result goes straight to the short rank details.
            var leaderboardUser = _getLeaderBoardsResponse.GetCurrentPlayerLeaderboardUserByType(ELeaderboardType.EventsHeader);
            var title = LocalizationManager.Instance.Get(StringId.HEADER_EVENTS);
            m_headerTitleController.UpdateTitle(title);
            UpdateScore(leaderboardUser);
            UpdateCurrentEventDisplay();
        }

        public override void Show()
        {
            base.Show();
            gameObject.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();
            gameObject.SetActive(false);
        }

        private void UpdateScore(LeaderBoardUser _leaderboardUser)
        {
            m_rankShortDetailsController.UpdateRankShortDetails(_leaderboardUser);
        }

        private void UpdateCurrentEventDisplay()
        {
            var currentEvent = EventProgressionChallengesManager.Instance.GetEventModel();
            // An ended event picks the not-running text and any other state picks the running
            // text. The timer below still targets EndTimeUTC in both cases.
            var descriptionStringId = currentEvent.HasEventEnded() ? s_eventIsNotRunninttStringId : s_eventIsRunningStringId;
            m_descriptionController.UpdateTitle(LocalizationManager.Instance.Get(descriptionStringId));
            // The timer colour comes from the shared UI text colours, so the timer matches other
            // timers drawn with TimerColor.
            m_timerController.UpdateController(currentEvent.EndTimeUTC, (Color)UIDataMapper.UITextColors.TimerColor);
        }
    }
}
