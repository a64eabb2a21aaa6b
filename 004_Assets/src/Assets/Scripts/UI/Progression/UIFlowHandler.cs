/*
 * Runs the UI steps that follow entering the Animus, first at startup and then after each mission,
 * through two step queues. FlowQueue runs header buttons, then either mission animation or popups,
 * then event and daily-quest progression checks. PopupQueue runs the after-mission popups and runs
 * alongside it. Every step calls Proceed on its own queue when it finishes, so a step that never
 * proceeds stops the rest of that queue. Once both queues are done, a profile update arms a
 * call-to-action check, and Update runs it when no animation is playing and no modal screen is
 * open.
 */
namespace Assets.Scripts.UI.Progression
{
    using SolraDor.Utils;
    using Assets.Scripts.Mission.HUD;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.UI.Screens.Popup;
    using Assets.Scripts.UI.Screens.Popup.AppRatingPopup;
    using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
    using Assets.Scripts.UI.Screens.Popup.FriendHirelingPopup;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils.Extensions;
    using SharedBaseLib.Core;

    /// <summary>
    /// Handles UI flow that is triggered by progression events.
    /// </summary>
    public class UIFlowHandler
    {
        #region Members
        /// <summary>
        /// Progression handlers that must be unsubscribed on entering a mission and re-subscribed
        /// in the Animus; this class forwards those transitions to them.
        /// </summary>
        private readonly UIEventChallengeProgressionHandler m_eventProgressionHandler = new UIEventChallengeProgressionHandler();
        private readonly UIDailyQuestProgressionHandler m_dailyQuestProgressionHandler = new UIDailyQuestProgressionHandler();
        #endregion

        #region Properties
        public UIFlowQueue FlowQueue { get; private set; }
        public UIFlowQueue PopupQueue { get; private set; }
        public bool IsAnimationPlaying { get; set; }
        /// <summary>
        /// Static, so other code can read it without a handler reference. It is false from entering
        /// a mission, or from entering the Animus through the flow methods, until the
        /// mission-animation step of the matching queue runs.
        /// </summary>
        public static bool CanStartMissionProgressionAnimation { get; private set; }
        /// <summary>
        /// Set by OnProfileUpdate and read by Update. It is cleared before the popup is shown, so
        /// each request shows it once.
        /// </summary>
        private bool CheckCTAPopupsOnUpdate { get; set; }
        #endregion

        public UIFlowHandler()
        {
            FlowQueue = new UIFlowQueue();
            PopupQueue = new UIFlowQueue();
        }

        public bool HasCompleted()
        {
            // True only when both queues report done; PopupQueue only has items after a mission,
            // and OnProfileUpdate relies on this result.
            return FlowQueue.IsDone() && PopupQueue.IsDone();
        }

        public void Update()
        {
            // The popup waits on several conditions together: no animation playing, a pending
            // request, and no current modal screen. Otherwise the request stays pending and is
            // tried again next frame.
            if (!IsAnimationPlaying && CheckCTAPopupsOnUpdate
                && Singleton<UIScreenManager>.Instance.CurrentModalScreen == null)
            {
                CheckCTAPopupsOnUpdate = false;
                CallToActionPopup.ShowFromProfileUpdate();
            }
        }

        #region Purge Events
        public void PurgeAnimusScreen()
        {
            CheckCTAPopupsOnUpdate = false;
            // Stops profile updates from arming popups once the Animus screen is torn down; pairs
            // with the += in the two Animus entry flows.
            StateManager.Instance.ProfileManager.OnProfileUpdate -= OnProfileUpdate;
        }
        #endregion

        #region Mission Events
        public void OnEnterMission()
        {
            // Both queues are emptied so that leftover Animus steps do not run during the mission.
            FlowQueue.Clear();
            PopupQueue.Clear();
            CanStartMissionProgressionAnimation = false;
            m_eventProgressionHandler.OnEnterMission();
            m_dailyQuestProgressionHandler.OnEnterMission();
            CheckCTAPopupsOnUpdate = false;
            StateManager.Instance.ProfileManager.OnProfileUpdate -= OnProfileUpdate;
        }

        public void OnEnterAnimusFromStartUp()
        {
            // Sets the animation flag and subscribes the progression handlers directly, without
            // queuing any steps.
            CanStartMissionProgressionAnimation = true;
            m_eventProgressionHandler.OnEnterAnimusFromStartUp();
            m_dailyQuestProgressionHandler.OnEnterAnimusFromStartUp();
        }
        #endregion

        #region Screen Events
        public void OnEnterAnimusAtStartup()
        {
            FlowQueue.Clear();
            CanStartMissionProgressionAnimation = false;
            // Startup order: header buttons, then allow mission animation, then check event and
            // quest progression. No popups are queued.
            FlowQueue.Add(new UIFlowQueueItem(OnActivateButtonManager));
            FlowQueue.Add(new UIFlowQueueItem(OnActivteMissionAnimationFlowQueue));
            FlowQueue.Add(new UIFlowQueueItem(OnActivateEventProgression));
            FlowQueue.Proceed();

            StateManager.Instance.ProfileManager.OnProfileUpdate += OnProfileUpdate;
        }

        public void OnEnterAnimusAfterMission()
        {
            FlowQueue.Clear();
            CanStartMissionProgressionAnimation = false;
            FlowQueue.Add(new UIFlowQueueItem(OnActivateButtonManager));
            // After a mission, the popup flow replaces the animation step; the animation flag is
            // then set only at the end of PopupQueue.
            FlowQueue.Add(new UIFlowQueueItem(OnActivatePopupFLow));
            FlowQueue.Add(new UIFlowQueueItem(OnActivateEventProgression));
            FlowQueue.Proceed();

            StateManager.Instance.ProfileManager.OnProfileUpdate += OnProfileUpdate;
        }

        private void OnActivateButtonManager()
        {
            // The full-screen blocker stays on during the button activation only while a tutorial
            // is active. It is switched off once every button has reported back.
            Singleton<UIScreenManager>.Instance.SceneData.FullScreenBlocker.SetActive(
                SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialActive);
            UIButtonHeaderManager buttonHeaderManager
                = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager;

            // Counts one callback per bottom-bar button; FlowQueue advances only on the last one.
            // Example: 5 buttons means the first four callbacks only decrement, and the fifth
            // hides the blocker and proceeds.
            int waitCounter = buttonHeaderManager.AllBottomBarButtons.Length;
            buttonHeaderManager.ActivateBottomBarButtons(new UIFlowQueueItem(() =>
            {
                waitCounter--;
                if (waitCounter <= 0)
                {
                    Singleton<UIScreenManager>.Instance.SceneData.FullScreenBlocker.SetActive(false);
                    FlowQueue.Proceed();
                }
            }));
        }

        private void OnActivatePopupFLow()
        {
            PopupQueue.Clear();
            PopupQueue.Add(new UIFlowQueueItem(AppRatingPopup.Show));
            if (EntitlementExtensions.IsHirelingUnlocked())
            {
                PopupQueue.Add(new UIFlowQueueItem(FriendHirelingPopup.Show));
            }
            PopupQueue.Add(new UIFlowQueueItem(CallToActionPopup.Show));
            PopupQueue.Add(new UIFlowQueueItem(CallToActionPopup.ShowMessageLines));
            PopupQueue.Add(new UIFlowQueueItem(OnActivateNotificationPopup));
            PopupQueue.Add(new UIFlowQueueItem(OnActivteMissionAnimation));
            // PopupQueue is started and FlowQueue is advanced right away, so the progression step
            // does not wait for the popups to finish.
            PopupQueue.Proceed();
            FlowQueue.Proceed();
        }

        private void OnActivateNotificationPopup()
        {
            UINotificationPopup batchablePopup = SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UINotificationPopup>();
            // Notifications held back while the earlier popups played are released here, after the
            // rating, hireling and call-to-action popups.
            batchablePopup.IsShowingNotificationPaused = false;
            PopupQueue.Proceed();
        }

        private void OnActivteMissionAnimation()
        {
            CanStartMissionProgressionAnimation = true;
            PopupQueue.Proceed();
        }

        private void OnActivteMissionAnimationFlowQueue()
        {
            CanStartMissionProgressionAnimation = true;
            FlowQueue.Proceed();
        }

        private void OnActivateEventProgression()
        {
            // Both flows call the after-mission entry points, so the startup flow also runs a
            // progression check against the before-mission snapshot.
            m_eventProgressionHandler.OnEnterAnimusAfterMission();
            m_dailyQuestProgressionHandler.OnEnterAnimusAfterMission();
            FlowQueue.Proceed();
        }

        private void OnProfileUpdate(object[] _params)
        {
            // Ignored while either queue is still running or a tutorial is active, so
            // call-to-action popups don't cut into the entry flow.
            if (HasCompleted() && !SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialActive)
            {
                CheckCTAPopupsOnUpdate = true;
            }
        }
        #endregion
    }
}
