/*
 * Runs the leaderboard screen. On activation, it rewinds the tweened components, records that the
 * leaderboard and heroic rank were shown, and hides the three rank panels. It then either fetches
 * leaderboards with a blocking request, when nothing is cached, or redraws from the cached
 * response. Each response is stored, user ranks are copied from their rank boards, and the
 * accordion is rebuilt; the selected tab then decides whether the overview, events overview or
 * per-type rank panel is shown. Update polls server time and issues silent refreshes, whose
 * request token is abandoned on deactivation or when a newer silent request replaces it.
 */
using SolraDor.Utils;
using System;
using System.Collections;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Behaviours.AccordionTab;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Accordion;
using Assets.Scripts.UI.MVC.Controllers.Leaderboard;
using Assets.Scripts.UI.MVC.Models.Accordion;
using Assets.Scripts.UI.MVC.Models.Rankings;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.UI.Screens.Leaderboard
{
    public class UILeaderboardScreenChild : UIScreenChild
    {
        /// <summary>
        /// Refresh interval in milliseconds (15 × 60 × 1000 = 900000). It is added to
        /// lastUpdatedSince, which is in the same millisecond units given to
        /// ServerTimeManager.ToUtcTime.
        /// </summary>
        private const int c_updateItervalTimerInMilliseconds = 15 * 60 * 1000; //15 mins
        /// <summary>
        /// Minimum seconds after a response or deactivation before another silent refresh may
        /// start.
        /// </summary>
        private const int c_updateWaitTimeInSeconds = 60;
        [CheckAssigned]
        [SerializeField]
        private UILeaderboardRanksEventsOverviewController m_leaderboardRanksEventsOverviewController;

        [CheckAssigned]
        [SerializeField]
        private UILeaderboardRanksOverViewController m_leaderboardRanksOverViewController;
        [CheckAssigned]
        [SerializeField]
        private UILeaderboardRanksController m_leaderboarRankController;

        [CheckAssigned]
        [SerializeField]
        private UILeaderboardAccordionController m_leaderboardAccordionController;

        [SerializeField]
        [CheckAssigned]
        private UIAccordionRootController m_accordionRootController;

        [SerializeField]
        [CheckAssigned]
        private UITweenedScreenComponent[] m_tweenedScreenComponents;

        /// <summary>
        /// Token of the pending silent request; only silent requests store one, and it is marked
        /// Abandoned when superseded or when the screen deactivates.
        /// </summary>
        private UIRequestToken m_updateRequestToken;

        /// <summary>
        /// Cached last successful response; it survives deactivation, so reactivation redraws
        /// without a blocking fetch.
        /// </summary>
        private GetLeaderBoardsResponse m_leaderboardResult;

        /// <summary>
        /// Countdown in seconds, reset to c_updateWaitTimeInSeconds and decremented by Update only
        /// while no request is pending.
        /// </summary>
        private float m_minUpdateWaitTime;

        private bool m_waitingForUpdate;

        /// <summary>
        /// Set on activation so the screen-in tween plays once, after the first leaderboard redraw
        /// that follows.
        /// </summary>
        private bool m_startScreenTweenAfterLeaderboardUpdate;

        public override void OnBackKey()
        {
            Singleton<UIScreenManager>.Instance.ChangeScreen(m_screen.m_previousScreen, new UITweenHandle(null, null));
        }

        /// <summary>
        /// Hooks activation and deactivation, initializes the accordion and rank controllers, and
        /// listens for tab changes; OnScreenDestroy undoes these.
        /// </summary>
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeactivate);
            m_leaderboardAccordionController.Initialize();
            m_leaderboarRankController.Initialize();
            m_accordionRootController.OnSelectionChanged += OnAccordionItemSelectionChanged;
        }

        protected override void OnScreenDestroy()
        {
            if (m_screen)
            {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
                EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeactivate);
            }

            if (m_accordionRootController != null)
            {
                m_accordionRootController.OnSelectionChanged -= OnAccordionItemSelectionChanged;
            }

            if (m_leaderboarRankController != null)
            {
                m_leaderboarRankController.DestroyController();
            }
        }

        private void OnScreenActivate()
        {
            for (int i = 0; i < m_tweenedScreenComponents.Length; i++)
            {
                UITweenedScreenComponent tweenedScreenComponent = m_tweenedScreenComponents[i];
                if (tweenedScreenComponent != null)
                {
                    tweenedScreenComponent.SetToBegining();
                }
            }

            CTADefinitionUnlockLeaderboard.UpdateLeaderboardLastShown();
            CTADefinitionUnlockNewHeroicRank.UpdateHeroicRankShown();
            m_leaderboarRankController.Hide();
            m_leaderboardRanksOverViewController.Hide();
            m_leaderboardRanksEventsOverviewController.Hide();
            // Set before the fetch or redraw below, since UpdateLeaderboard checks it to start the
            // tween.
            m_startScreenTweenAfterLeaderboardUpdate = true;

            if (m_leaderboardResult == null)
            {
                TriggerLeaderboardDataUpdate(false);
            }
            else
            {
                UpdateLeaderboard();
            }
        }
        /// <summary>
        /// Resets the countdown so a reopened screen with cached data waits at least 60 s before a
        /// silent refresh. It also abandons any pending silent request.
        /// </summary>
        private void OnScreenDeactivate()
        {
            m_minUpdateWaitTime = c_updateWaitTimeInSeconds;
            if (m_updateRequestToken != null)
            {
                m_updateRequestToken.Abandoned = true;
            }
            m_updateRequestToken = null;
        }

        private void OnAccordionItemSelectionChanged(UIAccordionBaseTab _accordionBaseTab)
        {
            UpdateLeaderboardRanks(_accordionBaseTab);
        }

        private void StartTweenInScreen()
        {
            m_startScreenTweenAfterLeaderboardUpdate = false;
            StartCoroutine(OnStartTweenInScreen());
        }

        /// <summary>
        /// Waits until the end of the current frame before forcing each component's tween to play.
        /// </summary>
        private IEnumerator OnStartTweenInScreen()
        {
            yield return new WaitForEndOfFrame();
            
            for (int i = 0; i < m_tweenedScreenComponents.Length; i++)
            {
                UITweenedScreenComponent comp = m_tweenedScreenComponents[i];
                if (comp != null)
                {
                    comp.ForcePlayTween();
                }
            }
        }

        /// <summary>
        /// Example: if lastUpdatedSince is T ms, a refresh is due at T + 900000 ms server time. A
        /// silent request fires only when that moment has passed and the 60 s countdown has also
        /// gone below zero.
        /// </summary>
        void Update()
        {
            if (!m_waitingForUpdate && m_leaderboardResult != null)
            {
                m_minUpdateWaitTime -= Time.deltaTime;

                long nextUpdateTimeStamp = m_leaderboardResult.lastUpdatedSince + c_updateItervalTimerInMilliseconds;
                DateTime lastUpdateTimeStamp = ServerTimeManager.ToUtcTime(nextUpdateTimeStamp);

                DateTime currentTime = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;

                double remainingSeconds = (lastUpdateTimeStamp - currentTime).TotalSeconds;

                if (remainingSeconds <= 0 && m_minUpdateWaitTime < 0.0f)
                {
                    TriggerLeaderboardDataUpdate(true);
                }
            }
        }

        /// <summary>
        /// Overview and EventsHeader tabs show their own overview panels fed with the whole
        /// response. Every other type shows the rank panel, with a header built from the tab name
        /// and the score description found for that type.
        /// </summary>
        private void UpdateLeaderboardRanks(UIAccordionBaseTab _accordionBaseTab)
        {
            UIAccordionCategoryLeaderboardModel accordionModel = (UIAccordionCategoryLeaderboardModel)_accordionBaseTab.ModelData;
            if (accordionModel != null)
            {
                if (accordionModel.Type == ELeaderboardType.Overview)
                {
                    m_leaderboarRankController.Hide();
                    m_leaderboardRanksEventsOverviewController.Hide();
                    m_leaderboardRanksOverViewController.Show();
                    m_leaderboardRanksOverViewController.UpdateLeaderboard(m_leaderboardResult, accordionModel.Type);
                }
                else if (accordionModel.Type == ELeaderboardType.EventsHeader)
                {
                    m_leaderboarRankController.Hide();
                    m_leaderboardRanksOverViewController.Hide();
                    m_leaderboardRanksEventsOverviewController.Show();
                    m_leaderboardRanksEventsOverviewController.UpdateLeaderboard(m_leaderboardResult);
                }
                else
                {
                    m_leaderboarRankController.Show();
                    m_leaderboardRanksOverViewController.Hide();
                    m_leaderboardRanksEventsOverviewController.Hide();

                    LeaderboardTypeDescription leaderboardTypeDescription = null;

                    // The description map is keyed by the leaderboard type as an int.
                    SolraDor.Utils.Singleton<UIDataMapper>.Instance.LeaderboardTypeDescription.TryGetValue((int) accordionModel.Type, out leaderboardTypeDescription);

                    UIRankHeaderBaseModel rankHeaderBaseModel = new UIRankHeaderBaseModel
                        {
                            Name = LocalizationManager.Instance.Get(StringId.screen_ingame_myprofile_leaderboard_title, new StringMapper{ {"type", _accordionBaseTab.TabName} }),
                            ScoreName = LocalizationManager.Instance.Get(leaderboardTypeDescription.ScoreType),
                            ScoreIcon = leaderboardTypeDescription.ScoreTypeIcon,
                            NextUpdateTimeStamp = m_leaderboardResult.lastUpdatedSince + c_updateItervalTimerInMilliseconds
                        };

                    m_leaderboarRankController.UpdateLeaderboard(rankHeaderBaseModel, accordionModel);
                }
            }
        }

        /// <summary>
        /// Rebuilds the accordion from the cached response, then redraws the selected tab, or
        /// selects the first available category tab when none is selected.
        /// </summary>
        private void UpdateLeaderboard()
        {
            m_leaderboardAccordionController.UpdateLeaderboard(m_leaderboardResult);
            if (m_accordionRootController.CurrentSelectedTab != null)
            {
                UpdateLeaderboardRanks(m_accordionRootController.CurrentSelectedTab);
            }
            else
            {
                m_accordionRootController.SelectFirstAvailableCategoryTab();
            }
            if(m_startScreenTweenAfterLeaderboardUpdate) StartTweenInScreen();
        }
        
        /// <summary>
        /// Silent requests replace and abandon any earlier token and run in the background.
        /// Non-silent requests use BlockedNetworkRequest and keep no token. Both mark the screen as
        /// waiting until OnGetLeaderBoards runs.
        /// </summary>
        private void TriggerLeaderboardDataUpdate(bool _silentUpdate = true)
        {        
            m_waitingForUpdate = true;
            if (_silentUpdate)
            {
                if (m_updateRequestToken != null)
                {
                    m_updateRequestToken.Abandoned = true;
                }
                m_updateRequestToken = UINetworkAdaptor.NetworkRequest(
                    delegate(AsyncCallback _asyncCallback) { Singleton<StateManager>.Instance.ProfileManager.GetLeaderBoards(_asyncCallback, null); },
                    null,
                    OnGetLeaderBoards);
            }
            else
            {
                UINetworkAdaptor.BlockedNetworkRequest(
                    delegate(AsyncCallback _asyncCallback) { Singleton<StateManager>.Instance.ProfileManager.GetLeaderBoards(_asyncCallback, null); },
                    null,
                    OnGetLeaderBoards);
            }
        }

        private void OnGetLeaderBoards(IAsyncResult _result)
        {
            // Cleared and the countdown restarted on every response, so after an error the next
            // silent retry waits another 60 s; the cache stays untouched on error.
            m_waitingForUpdate = false;
            m_minUpdateWaitTime = c_updateWaitTimeInSeconds;
            if (!_result.IsError())
            {
                GetLeaderBoardsResponse leaderboardResponse = ((AsyncDataResult<GetLeaderBoardsResponse>)_result).Result();
                m_leaderboardResult = leaderboardResponse;

                GlobalLeaderBoardResult rankLeaderboardResult = m_leaderboardResult.globalLeaderBoardResult;

                for (int i = 0; i < rankLeaderboardResult.rankLeaderBoards.Length; i++)
                {
                    GlobalLeaderBoardResult.RankLeaderBoard rankLeaderBoard = rankLeaderboardResult.rankLeaderBoards[i];

                    for (int j = 0; j < rankLeaderBoard.leaderBoardUsers.Length; j++)
                    {
                        // Copies each rank board's rank onto every user in it, so per-user entries
                        // carry their board's rank.
                        rankLeaderBoard.leaderBoardUsers[j].rank = rankLeaderBoard.rank;
                    }
                }

                UpdateLeaderboard();
            }
        }
    }
}
