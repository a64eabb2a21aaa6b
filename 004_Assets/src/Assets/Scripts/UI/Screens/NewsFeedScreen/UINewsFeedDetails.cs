using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Screens.NewsFeedScreen.Data;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.TweenHandling;
using Assets.Scripts.UI.Utils.Development;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.NewsFeedScreen {
    /// <summary>
    /// Fills the news list from NewsFeedManager, places it beside the banner area, and slides the
    /// items in only after every visible item has reported its resize.
    /// </summary>
    public class UINewsFeedDetails : UIScreenChild {
        [SerializeField] private UISprite m_waitingIndicator;
        [SerializeField] private GameObject m_newsFeedItemTemplet;
        [SerializeField] private UIPanel m_newsFeedScrollPanel;
        [SerializeField] private UITable m_newsFeedItemTable;
        [SerializeField] private TweenHandler m_tweenHandler;
        [SerializeField] private UIExtendedButton m_changeScreenButton;
        [SerializeField] private BBTweenPosition m_tweenItemRef;
        [SerializeField] private UINewsFeedShopBanners m_newsFeedBanners;
        [SerializeField] private UIRect m_shopBannerArea;
        [SerializeField] private UIRect m_newsFeedArea;

        private List<UINewsFeedItemDetails> m_newsFeedItems = new List<UINewsFeedItemDetails>();
        private bool m_hasSeenAnimus;
        private int m_waitingForResizeCounter;
        private bool m_initDone;
        private bool m_updateNow;

        /// <summary>
        /// Lets other code leave through the news screen. Does nothing if that screen has no
        /// UINewsFeedDetails below it.
        /// </summary>
        public static void StartAnimusAndGoToScreen(EScreenID _targetScreen) {
            var screen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.NewsFeedScreen);
            var details = screen.gameObject.GetComponentInChildren<UINewsFeedDetails>();
            if ( details != null ) {
                details.GoToScreen(_targetScreen);
            }
        }

        public void GoToScreen(EScreenID _targetScreen) {
            Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.Show();

            //Workaround for tutorial bugs: Animus shows when returning from news feed, only if first tutorial step is uncompleted.
            //This is not a perfect solution since the big problem is that the tutorial will fire certain tutorial events from first tutorial step,
            //so if the user never sees the Animus pop up, then all those tutorial events will fire anyway.
            //Proper fix would be making the tutorial step 1 to only become active on Animus screen..
            if ( !m_hasSeenAnimus ) {
                // Set before the tutorial check so the startup work runs once per instance, even
                // when the early return below skips the screen change.
                m_hasSeenAnimus = true;

                //Allow the notification popup to show notifications again.
                var notificationSubsystem = UiMain.Instance.GetSubSystemByType<UINotificationPopup>();
                notificationSubsystem.IsShowingNotificationPaused = false;

                //Tell ui flow that we're entering the game at animus and let it take care of what notifications should
                //be shown and possibly other things that need to be handled.
                UiMain.Instance.FlowHandler.OnEnterAnimusAtStartup();

                //As a replacement to the animus making sure the tutorial is started on game start, we kickstart
                //the tutorial here..
                if ( Main.Instance.IsNetworkEnabled && !UiMain.Instance.TutorialManager.IsTutorialFinished ) {
                    //If there is an available tutorial step, let the tutorial handling take over
                    var foundIncompleteTutorialStep = UiMain.Instance.TutorialManager.SetFirstAvailableStep();
                    var sourceScreenId = Singleton<UIScreenManager>.Instance.CurrentScreen.ScreenId;
                    // With a tutorial step set and the current screen not this one, no screen
                    // change happens here. From this screen the change still runs.
                    if ( foundIncompleteTutorialStep && sourceScreenId != m_screen.ScreenId ) {
                        return;
                    }
                }
            }
            Singleton<UIScreenManager>.Instance.ChangeScreen(_targetScreen, new UITweenHandle(null, null));
        }

        protected override void OnScreenInit() {
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);
            EventDelegate.Add(m_changeScreenButton.onClick, OnChangeScreenClick);
        }

        protected override void OnScreenDestroy() {
            if ( m_screen ) {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
                EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);
            }
            // Removed outside the m_screen check because the button handler was added whatever the
            // screen's state.
            EventDelegate.Remove(m_changeScreenButton.onClick, OnChangeScreenClick);
        }

        protected virtual void Start() {
            // Until Start has run, OnFeedUpdated defers itself to the next Update.
            m_initDone = true;
        }

        private void OnDestroy() {
            for ( var i = 0; i < m_newsFeedItems.Count; i++ ) {
                NGUITools.Destroy(m_newsFeedItems[i]);
            }
            m_newsFeedItems.Clear();
            // The list is gone after this, so nothing may call OnFeedUpdated afterwards.
            m_newsFeedItems = null;
        }

        private void Update() {
            if ( m_updateNow ) {
                m_updateNow = false;
                // The flag is cleared first, so a deferred update runs once, not every frame.
                OnFeedUpdated();
            }
        }

        private void UpdateFeed() {
            Singleton<StateManager>.Instance.NewsFeedManager.FetchCachedData();
        }

        private void OnScreenActivate() {

            Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.Exclude();

            m_waitingIndicator.gameObject.SetActive(true);
            // Every subscription made here is removed in OnScreenDeActivate. Activation and
            // deactivation must alternate, or handlers run twice.
            Singleton<StateManager>.Instance.NewsFeedManager.OnFeedUpdated += OnFeedUpdated;

            // External shop events => update the news feed
            Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner).OnChanged += OnShopBannerEventChanged;
            Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges).OnChanged += OnProgressionEventChanged;

            m_tweenHandler.ResetToBeginning();
            UpdateFeed();
        }

        private void OnScreenDeActivate() {

            Singleton<StateManager>.Instance.NewsFeedManager.OnFeedUpdated -= OnFeedUpdated;

            Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner).OnChanged -= OnShopBannerEventChanged;
            Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges).OnChanged -= OnProgressionEventChanged;

            Singleton<StateManager>.Instance.NewsFeedManager.Abandon();
            // Drops a reposition callback that is still pending, so a late table reposition does
            // not start tweens after leaving.
            m_newsFeedItemTable.onReposition -= OnTableReposition;
        }

        private void OnChangeScreenClick() {
            //When double click, the first might have switched screen and should not make a change on the second..
            if ( Singleton<UIScreenManager>.Instance.CurrentScreen.ScreenId != m_screen.ScreenId ) {
                return;
            }
            GoToScreen(EScreenID.Mission);
        }

        [ContextMenu("OnFeedUpdated")]
        private void OnFeedUpdated() {
            // In play mode, before Start and while active, the update is postponed. From the
            // editor context menu it runs at once.
            if ( Application.isPlaying && !m_initDone && NGUITools.GetActive(this) ) {
                m_updateNow = true;
                return;
            }

            // Kept hidden until OnTableReposition sets alpha to 1, so items are never seen at
            // unsized positions.
            m_newsFeedScrollPanel.alpha = 0f;

            // Show shop banners?
            if ( m_newsFeedBanners.HasBannersToShow ) {
                // With banners, the feed's left edge sits 550 units right of the banner area's
                // left edge. Without them it uses the parent's left edge.
                m_newsFeedArea.leftAnchor.Set(m_shopBannerArea.transform, 0f, 550);
            } else {
                m_newsFeedArea.leftAnchor.Set(transform.parent, 0f, 0f);
            }
            m_shopBannerArea.gameObject.SetActive(m_newsFeedBanners.HasBannersToShow);

            m_waitingIndicator.gameObject.SetActive(false);
            var feeds = Singleton<StateManager>.Instance.NewsFeedManager.NewsFeedEntries;

            // Rows are only added here, never destroyed. Spare rows from a longer earlier feed are
            // hidden below; for example, 5 rows and 3 entries hide rows 3 and 4.
            for ( var i = m_newsFeedItems.Count; i < feeds.Count; i++ ) {

                // Add new item to table
                var go = NGUITools.AddChild(m_newsFeedItemTable.gameObject, m_newsFeedItemTemplet);
                var item = go.GetComponent<UINewsFeedItemDetails>();
                m_newsFeedItems.Add(item);
            }

            // Each active row adds one here, and its resize callback takes one away.
            m_waitingForResizeCounter = 0;
            // The feed area is updated first so the row anchors set below use its new width.
            m_newsFeedArea.ForceUpdate(true);

            for ( var i = 0; i < m_newsFeedItems.Count; i++ ) {

                var item = m_newsFeedItems[i];
                // Toggle objects on/off depending on whether there's an entry for them
                if ( i < feeds.Count ) {
                    item.gameObject.SetActive(true);
                    m_waitingForResizeCounter++;
                    // Registered as one-shot, so each row reports once per feed update.
                    EventDelegate.Add(item.OnResized, OnResized, true);
                    item.UpdateAnchorTarget(m_newsFeedArea);
                    item.UpdateData(feeds[i]);

                } else {
                    item.gameObject.SetActive(false);
                }
            }
        }


        private void OnResized() {
            //Just keep track of how many items are done changing sizes before we reposition table
            m_waitingForResizeCounter--;
            // With zero entries no row registers, so this never runs and the panel stays at alpha
            // 0.
            if ( m_waitingForResizeCounter <= 0 ) {
                // Subscribed only once all rows have final heights, so the layout uses the correct
                // sizes.
                m_newsFeedItemTable.onReposition += OnTableReposition;
                m_newsFeedItemTable.repositionNow = true;
            }
        }

        private void OnTableReposition() {

            // Unsubscribed first so later repositions of the table do not rebuild the tweens.
            m_newsFeedItemTable.onReposition -= OnTableReposition;
            m_tweenHandler.RemoveAllTweendReferences();

            //Add new tweens
            m_tweenHandler.StartTimeDelay = 1f;
            // Ends as the last child's distance and is passed on, so the banners travel the same
            // distance.
            float tweenDistance = 0f;

            var children = m_newsFeedItemTable.Children;
            for ( var i = 0; i < children.Count; i++ ) {
                var item = children[i].GetComponent<UINewsFeedItemDetails>();
                item.UpdateTween(m_tweenItemRef, i, m_tweenHandler, out tweenDistance);
            }

            // Update shop banner tweens, and set its initial value
            m_newsFeedBanners.UpdateFeedBanners(tweenDistance, m_tweenHandler);

            // Shown only now that every row has its tween and its start offset.
            m_newsFeedScrollPanel.alpha = 1f;
            m_newsFeedScrollPanel.GetComponent<UIScrollView>().ResetPosition();
            m_tweenHandler.StartTweeningForward();
        }

        private void OnShopBannerEventChanged(params object[] _params) {
            OnFeedUpdated();
        }

        private void OnProgressionEventChanged(params object[] _params) {
            OnFeedUpdated();
        }
    }
}
