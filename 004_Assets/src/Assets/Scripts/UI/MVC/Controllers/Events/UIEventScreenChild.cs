/*
 * Runs the events screen: two tabs, the weekly progression event and daily quests, that share one
 * fixed pool of row controllers. On activation it subscribes to event, profile and rank
 * notifications, builds both tab headers, picks the starting tab and fills the rows with
 * UpdateItemList(true); deactivation removes those subscriptions. Later notifications refresh the
 * matching header and, when that tab is selected, call UpdateItemList without initializing, so
 * rows only update and the view scrolls to a newly unlocked quest. After a full fill, layout runs
 * as a chain: header alignment box reposition, then table reposition, then scroll reset and focus.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.DailyQuest;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.Models.DailyQuest;
using Assets.Scripts.UI.MVC.Models.Events;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using UserProfile = AcierProtocol.UserProfile;

namespace Assets.Scripts.UI.MVC.Controllers.Events
{
    public class UIEventScreenChild : UIScreenChild
    {
        /// <summary>
        /// Values for SelectTabOnEnter; None keeps the previously chosen tab or picks one from
        /// event validity.
        /// </summary>
        public enum ETabButtonType
        {
            None,
            WeaklyEvent,
            DailyQuest
        }

        /// <summary>
        /// Number of row claims still pending across all rows; reset to zero on each activation.
        /// </summary>
        private static int s_isWaitingForItemClaimCount;

        public static bool IsWaitingForItemClaim
        {
            get { return s_isWaitingForItemClaimCount > 0; }

            // Setting true adds one and false subtracts one, so calls must be paired: two rows
            // claiming at once give 2, and the flag stays true until both callbacks set it false.
            set { s_isWaitingForItemClaimCount += value? 1 : -1; }
        }

        #region Serialized
        [SerializeField]
        [CheckAssigned]
        private UITabButtonController m_weaklyHeaderTabButtons;

        [SerializeField]
        [CheckAssigned]
        private UITabButtonController m_dailyHeaderTabButtons;

        [SerializeField]
        [CheckAssigned]
        private UIAlignmentBox m_headerAlignmentBox;

        [CheckAssigned] [SerializeField] private UIEventItemController[] m_itemController;

        [SerializeField]
        [CheckAssigned]
        private UIFocusChildInScrollView m_focusChildInScroll;

        [CheckAssigned] [SerializeField] private UIScrollView m_scrollView;

        [CheckAssigned] [SerializeField] private UITable m_itemTable;

        /// <summary>
        /// Static and read on every activation; this class never resets it, so the last value set
        /// keeps applying.
        /// </summary>
        public static ETabButtonType SelectTabOnEnter = ETabButtonType.None;

        public UIEventItemController[] ItemController
        {
            get { return m_itemController; }
        }
        #endregion

        /// <summary>
        /// Kept across activations so None restores the last selected tab.
        /// </summary>
        private UITabButtonController m_currentTabButton;

        /// <summary>
        /// Row to scroll to once the list is updated or laid out; null means no scroll.
        /// </summary>
        private Transform m_focusOnObject;

        /// <summary>
        /// Index of the furthest unlocked daily quest seen; during updates only a higher index
        /// moves focus.
        /// </summary>
        private int m_lastUnlockedIndex;

        /// <summary>
        /// Goes through the normal tab-click path, so nothing happens if daily is already selected.
        /// </summary>
        public void SelectDailyQuestButton()
        {
            OnTabButtonClicked(m_dailyHeaderTabButtons);
        }

        public override void OnBackKey()
        {
            // Returns to whatever screen the current screen recorded as its previous one.
            UIScreenManager.Instance.ChangeScreen(UIScreenManager.Instance.CurrentScreen.m_previousScreen,
                new UITweenHandle(null, null));
        }

        /// <summary>
        /// The quest and the description may each be null when the rank has no entry;
        /// UpdateItemList hides every row when the quest is missing.
        /// </summary>
        private UIDailyQuestModel GetDailyQuestModel()
        {
            var rank = StateManager.Instance.MissionSelectionManager.ContractHeroicMissionRank;
            UserProfile profile = StateManager.Instance.ProfileManager.Profile;
            var quest = profile.GetQuestByRank(rank);
            HeroicRankDescription description;
            UIDataMapper.Instance.HeroicRankDescription.TryGetValue(rank, out description);
            return new UIDailyQuestModel
            {
                RankQuest = quest,
                RankDescription = description
            };
        }

        #region MonoBehaviors
        protected override void OnScreenInit()
        {
            // Registered once per screen lifetime and removed in OnScreenDestroy; per-activation
            // subscriptions happen in OnScreenActivate.
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeactivate);

            m_focusChildInScroll.FocusIsCentered = true;
        }

        protected override void OnScreenDestroy()
        {
            EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeactivate);
            m_currentTabButton = null;
            m_focusOnObject = null;
        }

        private void OnScreenActivate()
        {
            // Any claim left pending from an earlier activation is forgotten here.
            s_isWaitingForItemClaimCount = 0;

            var manager =
                (EventProgressionChallengesManager)
                    StateManager.Instance.EventManager.GetEventManger(AcierProtocol.EEventType.Event_Progression_Challenges);
            manager.OnChanged += OnProgressionEventChanged;

            // Set before the first fill so the initial focus jumps rather than animates.
            m_focusChildInScroll.MoveInstant = true;

            StateManager.Instance.ProfileManager.OnEventProgressChanged += OnEventProgressChanged;
            StateManager.Instance.ProfileManager.OnProfileUpdate += OnProfileUpdate;
            StateManager.Instance.MissionSelectionManager.OnRankChanged += OnRankChanged;

            // Both headers get fresh models and click subscriptions; a reward click in either
            // header clears row selections through OnHeaderRewardItemClicked.
            var dailyQuestModel = GetDailyQuestModel();
            m_dailyHeaderTabButtons.Initialize(dailyQuestModel);
            m_dailyHeaderTabButtons.OnClicked += OnTabButtonClicked;
            var dailyQuestHeaderController = m_dailyHeaderTabButtons.HeaderController;
            dailyQuestHeaderController.OnItemClicked += OnHeaderRewardItemClicked;

            var eventModel = EventProgressionChallengesManager.Instance.GetEventModel();
            m_weaklyHeaderTabButtons.Initialize(eventModel);
            m_weaklyHeaderTabButtons.OnClicked += OnTabButtonClicked;
            var headerController = m_weaklyHeaderTabButtons.HeaderController;
            headerController.OnItemClicked += OnHeaderRewardItemClicked;

            // With None and no earlier tab, a valid event picks weekly and otherwise daily;
            // whatever was chosen is forced to daily below when no valid event exists.
            var hasValidProgressionEvent = EventProgressionChallengesManager.Instance.HasValidProgressionEvent();
            switch (SelectTabOnEnter)
            {
                case ETabButtonType.None:
                    if (m_currentTabButton == null)
                        m_currentTabButton = hasValidProgressionEvent
                            ? m_weaklyHeaderTabButtons
                            : m_dailyHeaderTabButtons;
                    break;
                case ETabButtonType.WeaklyEvent:
                    m_currentTabButton = m_weaklyHeaderTabButtons;
                    break;
                case ETabButtonType.DailyQuest:
                    m_currentTabButton = m_dailyHeaderTabButtons;
                    break;
            }

            if (!hasValidProgressionEvent)
                m_currentTabButton = m_dailyHeaderTabButtons;

            m_currentTabButton.IsSelected = true;

            // These row subscriptions are added on each activation and removed again in
            // OnScreenDeactivate.
            for (int i = 0; i < m_itemController.Length; ++i)
            {
                UIEventItemController itemController = m_itemController[i];
                itemController.OnItemClicked += OnRewardItemClicked;
                itemController.OnItemClaimed += OnRewardItemClaimed;
            }

            // Full fill; focus is applied at the end of the layout chain, not here.
            UpdateItemList(true);

            // Once the quest intro tutorial is finished and the rewards tutorial sits at flow -1
            // with no active step, the tutorial manager is moved to its first available step.
            var tutorialManager = UiMain.Instance.TutorialManager;
            var dailyQuestTutorialCategory = tutorialManager.GetCategory(AcierProtocol.ETutorialCategory.TutCatMs26QuestIntro);
            if (dailyQuestTutorialCategory != null && dailyQuestTutorialCategory.Finished)
            {
                var categoryToTrigger = tutorialManager.GetCategory(AcierProtocol.ETutorialCategory.TutCatMs26QuestRewards);
                if (categoryToTrigger != null && categoryToTrigger.IsAtFlowId(-1) && !categoryToTrigger.GetIsStepActive())
                {
                    tutorialManager.SetFirstAvailableStep();
                }
            }
        }

        private void OnScreenDeactivate()
        {
            var manager =
                (EventProgressionChallengesManager)
                    StateManager.Instance.EventManager.GetEventManger(AcierProtocol.EEventType.Event_Progression_Challenges);
            // Every target is null-checked because deactivation can run while objects are being
            // torn down.
            if (manager != null)
                manager.OnChanged -= OnProgressionEventChanged;

            StateManager.Instance.ProfileManager.OnEventProgressChanged -= OnEventProgressChanged;
            StateManager.Instance.ProfileManager.OnProfileUpdate -= OnProfileUpdate;
            StateManager.Instance.MissionSelectionManager.OnRankChanged -= OnRankChanged;

            // Removed here as well in case the layout chain had not finished when the screen
            // closed.
            if (m_itemTable != null)
            {
                m_itemTable.onReposition -= OnLayoutTableReposition;
            }

            if (m_weaklyHeaderTabButtons != null)
            {
                m_weaklyHeaderTabButtons.OnClicked -= OnTabButtonClicked;
                if (m_weaklyHeaderTabButtons.HeaderController != null)
                {
                    var headerController = m_weaklyHeaderTabButtons.HeaderController;
                    headerController.OnItemClicked -= OnHeaderRewardItemClicked;
                }
            }

            if (m_dailyHeaderTabButtons != null)
            {
                m_dailyHeaderTabButtons.OnClicked -= OnTabButtonClicked;
                if (m_dailyHeaderTabButtons.HeaderController != null)
                {
                    var headerController = m_dailyHeaderTabButtons.HeaderController;
                    headerController.OnItemClicked -= OnHeaderRewardItemClicked;
                }
            }

            for (int i = 0; i < m_itemController.Length; ++i)
            {
                UIEventItemController itemController = m_itemController[i];
                if (itemController != null)
                {
                    itemController.OnItemClicked -= OnRewardItemClicked;
                    itemController.OnItemClaimed -= OnRewardItemClaimed;
                    // Open reward slots on each row are closed when the screen goes away.
                    itemController.DeselectRewardItem();
                }
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Chooses data by the selected tab's model type: daily rows get one quest per chain entry,
        /// weekly rows one challenge per profile challenge event, and rows beyond the data are
        /// hidden. With _initialize rows are rebound; otherwise only active rows update, so rows
        /// hidden at initialization stay hidden until the next full fill.
        /// </summary>
        private void UpdateItemList(bool _initialize = false)
        {
            if (m_currentTabButton == null)
                return;

            m_focusOnObject = null;

            var dailyQuestModel = m_currentTabButton.Model as UIDailyQuestModel;
            if (dailyQuestModel != null)
            {
                UIDailyQuestModel model = dailyQuestModel;
                AcierProtocol.ProgressionQuests.RankQuests.Quest[] questChain = model.RankQuest == null
                    ? null
                    : model.RankQuest.questChain;

                for (int i = 0; i < m_itemController.Length; ++i)
                {
                    UIEventItemController itemController = m_itemController[i];

                    // A chain of 3 with 5 rows shows rows 0–2 and hides rows 3–4; null entries
                    // hide their row too.
                    if (questChain != null && questChain.Length > i && questChain[i] != null)
                    {
                        var itemModel = new UIDailyQuestItemModel
                        {
                            Quest = questChain[i]
                        };

                        if (_initialize)
                        {
                            itemController.Initialize(itemModel);
                            // On a full fill the last non-locked quest in chain order takes focus:
                            // UNLOCKED, UNLOCKED, LOCKED focuses row 1 and sets the index to 1.
                            if (questChain[i].status != AcierProtocol.EQuestStatus.LOCKED)
                            {
                                m_focusOnObject = itemController.transform;
                                m_lastUnlockedIndex = i;
                            }
                        }
                        else if (itemController.IsActive)
                        {
                            itemController.UpdateController(itemModel);
                            // During updates focus moves only when a quest past the stored index
                            // is unlocked, e.g. quest 2 unlocking with index 1 moves focus to row
                            // 2.
                            var shouldFocus = questChain[i].status != AcierProtocol.EQuestStatus.LOCKED &&
                                              i > m_lastUnlockedIndex;
                            if (shouldFocus)
                            {
                                m_focusOnObject = itemController.transform;
                                m_lastUnlockedIndex = i;
                            }
                        }
                    }
                    else
                    {
                        itemController.Hide();
                    }
                }

            }
            else
            {
                var eventModel = m_currentTabButton.Model as UIEventModel;
                if (eventModel != null)
                {

                    UserProfile profile = StateManager.Instance.ProfileManager.Profile;
                    AcierProtocol.EventsProgress.ChallengeEvent[] challengeEvents =
                        profile.eventsProgress == null ? null : profile.eventsProgress.challengeEvents;

                    for (int i = 0; i < m_itemController.Length; ++i)
                    {
                        UIEventItemController itemController = m_itemController[i];

                        if (challengeEvents != null && challengeEvents.Length > i && challengeEvents[i] != null)
                        {
                            // Weekly rows carry only the challenge id; the item model resolves the
                            // rest.
                            var itemModel = new UIEventItemModel
                            {
                                EventChallengeId = challengeEvents[i].challengeId
                            };

                            if (_initialize)
                                itemController.Initialize(itemModel);
                            else if (itemController.IsActive)
                                itemController.UpdateController(itemModel);
                        }
                        else
                        {
                            itemController.Hide();
                        }
                    }
                }
            }

            // A full fill defers focus to the layout chain; the alignment box callback is
            // registered as one-shot so it runs once per fill.
            if (_initialize)
            {
                EventDelegate.Add(m_headerAlignmentBox.OnReposition, OnLayoutAlignmentBoxReposition, true);
                m_headerAlignmentBox.RepositionNow = true;
            }
            else
            {
                // On an update focus is set directly, and only when a new quest was unlocked.
                if (m_focusOnObject != null)
                {
                    m_focusChildInScroll.FocusedObject = m_focusOnObject;
                }
            }
        }

        /// <summary>
        /// A header reward click closes the reward slots on every row.
        /// </summary>
        private void OnHeaderRewardItemClicked()
        {
            for (int i = 0; i < m_itemController.Length; ++i)
            {
                UIEventItemController eventItemController = m_itemController[i];
                if (eventItemController != null)
                {
                    eventItemController.DeselectRewardItem();
                }
            }
        }

        /// <summary>
        /// A row reward click deselects both headers and clears highlights on every other row,
        /// leaving the clicked row's highlight.
        /// </summary>
        private void OnRewardItemClicked(UIEventItemController _uiEventItemController)
        {
            m_weaklyHeaderTabButtons.DeselectHeaderItem();
            m_dailyHeaderTabButtons.DeselectHeaderItem();

            for (int i = 0; i < m_itemController.Length; ++i)
            {
                UIEventItemController eventItemController = m_itemController[i];
                if (eventItemController != null && eventItemController != _uiEventItemController)
                {
                    eventItemController.ClearRewardItemHighlight();
                }
            }
        }

        /// <summary>
        /// Only a weekly-tab event row passes its score reward slot to the weekly header; the slot
        /// is null if the model's index is past the slot count.
        /// </summary>
        private void OnRewardItemClaimed(UIEventItemController _sender, bool _isSentToInventory)
        {
            if (m_weaklyHeaderTabButtons.IsSelected)
            {
                var challengeModel = _sender.Model as UIEventItemModel;
                if (challengeModel != null)
                {
                    var eventHeaderController = m_weaklyHeaderTabButtons.HeaderController as UIEventHeaderWeeklyController;
                    if (eventHeaderController != null)
                    {
                        var scoreItemIndex = challengeModel.GetEventScoreItemIndex();
                        var rewardController = _sender.GetRewardControllerByIndex(scoreItemIndex);
                        eventHeaderController.OnEventScoreItemClaimed(rewardController);
                    }
                }
            }
        }

        private void OnTabButtonClicked(UITabButtonController _uiTabButtonController)
        {
            // Clicking the current tab is ignored; otherwise the selection swaps, header
            // selections are cleared and the list is fully rebuilt.
            if (m_currentTabButton == _uiTabButtonController)
                return;

            if (m_currentTabButton != null)
            {
                m_currentTabButton.IsSelected = false;
            }
            m_currentTabButton = _uiTabButtonController;
            m_currentTabButton.IsSelected = true;

            if (m_weaklyHeaderTabButtons.IsSelected || m_dailyHeaderTabButtons.IsSelected)
            {
                m_weaklyHeaderTabButtons.DeselectHeaderItem();
                m_dailyHeaderTabButtons.DeselectHeaderItem();
            }

            m_focusChildInScroll.MoveInstant = true;
            UpdateItemList(true);
        }

        /// <summary>
        /// When the event data changes, the weekly header is rebuilt and enabled only while a valid
        /// event exists; an invalid event shows a localized message.
        /// </summary>
        private void OnProgressionEventChanged(params object[] _params)
        {
            var model = EventProgressionChallengesManager.Instance.GetEventModel();
            m_weaklyHeaderTabButtons.Initialize(model);
            m_weaklyHeaderTabButtons.IsEnabled = EventProgressionChallengesManager.Instance.HasValidProgressionEvent();

            if (!m_weaklyHeaderTabButtons.IsEnabled)
            {
                UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.PROGRESSION_CHALLENGE_NOT_ACTIVE), false, null);

                if (!m_weaklyHeaderTabButtons.IsSelected)
                {
                    OnTabButtonClicked(m_dailyHeaderTabButtons);
                }
            }
        }

        /// <summary>
        /// Event progress refreshes the weekly header, and the rows only while weekly is selected
        /// and the event is still valid.
        /// </summary>
        private void OnEventProgressChanged(params object[] _params)
        {
            var model = EventProgressionChallengesManager.Instance.GetEventModel();
            m_weaklyHeaderTabButtons.UpdateController(model);

            if (m_weaklyHeaderTabButtons.IsSelected)
            {
                var manager =
                    (EventProgressionChallengesManager)
                        StateManager.Instance.EventManager.GetEventManger(
                            AcierProtocol.EEventType.Event_Progression_Challenges);
                if (manager.HasValidProgressionEvent())
                {
                    UpdateItemList();
                }
            }
        }

        /// <summary>
        /// Profile changes rebuild the daily model, and the rows refresh only while the daily tab
        /// is selected.
        /// </summary>
        private void OnProfileUpdate(params object[] _params)
        {
            var model = GetDailyQuestModel();
            m_dailyHeaderTabButtons.UpdateController(model);

            if (m_dailyHeaderTabButtons.IsSelected)
            {
                UpdateItemList();
            }
        }

        /// <summary>
        /// A rank change selects a different quest chain, so the daily header and, when selected,
        /// the rows are rebuilt.
        /// </summary>
        private void OnRankChanged(params object[] _params)
        {
            var model = GetDailyQuestModel();
            m_dailyHeaderTabButtons.UpdateController(model);

            if (m_dailyHeaderTabButtons.IsSelected)
            {
                UpdateItemList();
            }
        }

        /// <summary>
        /// Second step of the layout chain: subscribe to the table's reposition, then request one.
        /// </summary>
        private void OnLayoutAlignmentBoxReposition()
        {
            m_itemTable.onReposition += OnLayoutTableReposition;
            m_itemTable.repositionNow = true;
        }

        /// <summary>
        /// Unsubscribes itself so it runs once per chain, then resets the scroll position before
        /// focusing the chosen row.
        /// </summary>
        private void OnLayoutTableReposition()
        {
            m_itemTable.onReposition -= OnLayoutTableReposition;
            m_scrollView.ResetPosition();

            if (m_focusOnObject != null)
            {
                m_focusChildInScroll.FocusedObject = m_focusOnObject;
            }
        }
        #endregion
    }
}
