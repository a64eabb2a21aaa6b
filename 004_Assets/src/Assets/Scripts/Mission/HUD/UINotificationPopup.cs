/*
 * Queues in-game notification popups for achievement ranks, codex unlocks, quest progress and
 * event progress, and shows them one at a time through a UINotificationPopupBehaviour widget.
 * Event handlers and the public Create methods build config records and pass them to
 * ShowNotification, which drops a record whose Type and Id already wait in the queue. UpdateQueue
 * runs every frame and after each enqueue. It dequeues the next record only when the widget's
 * GameObject is inactive, works out a display time from the word count, and dispatches on the
 * record's subtype. The widget's Hidden event clears the current record; pausing and mission
 * unload hide the widget and put the current record back in the queue so it is shown again later.
 * Scene load binds the widget and subscribes to codex unlocks, so it must happen before anything
 * can be displayed.
 */
using System.Collections.Generic;
using Assets.Scripts.Achievements;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.HUD
{
    public class UINotificationPopup : UIBase
    {
        /// <summary>
        /// Set only through NotificatioBehaviour, so the Hidden subscription always follows
        /// whichever widget is bound.
        /// </summary>
        private UINotificationPopupBehaviour m_behaviour;
        /// <summary>
        /// Waiting records in FIFO order; the same Type and Id pair is never queued twice.
        /// </summary>
        private readonly Queue<NotificatioQueueConfigBase> m_notificatioQueue = new Queue<NotificatioQueueConfigBase>();
        /// <summary>
        /// Record dequeued for display; reset to null when the widget raises Hidden.
        /// </summary>
        private NotificatioQueueConfigBase m_currentNotification;
        private bool m_isShowingNotificationPaused;

        public bool IsShowingNotificationPaused
        {
            get { return m_isShowingNotificationPaused; }
            // Only a change to true acts, by hiding and requeuing the current record; a change to
            // false resumes nothing at once, because UpdateFrame picks up the queue on the next
            // frame once ShouldUpdate passes.
            set
            {
                // Repeated assignments of the same value are ignored, so pausing twice hides and
                // requeues only once.
                if (m_isShowingNotificationPaused == value)
                {
                    return;
                }

                m_isShowingNotificationPaused = value;
                if (value)
                {
                    DelayCurrentNotification();
                }
            }
        }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.Notification; }
        }

        public override UIBaseBehaviour Details
        {
            get { return NotificatioBehaviour; }
        }

        private UINotificationPopupBehaviour NotificatioBehaviour
        {
            get { return m_behaviour; }
            // Unsubscribes from the old widget before replacing it, so a detached widget can no
            // longer clear m_currentNotification; assigning null only detaches.
            set
            {
                if (m_behaviour != null)
                {
                    m_behaviour.Hidden -= OnNotificatioBehaviourOnHidden;
                }

                m_behaviour = value;

                if (m_behaviour != null)
                {
                    m_behaviour.Hidden += OnNotificatioBehaviourOnHidden;
                }
            }
        }

        public override bool InitiallyVisible
        {
            get
            {
                return false;
            }
        }

        public override void OnUIReadyToUse()
        {
            // Achievement rank-ups start feeding the queue from the moment the UI is ready,
            // independent of scene loading.
            Singleton<StateManager>.Instance.AchievementsManager.AchievementReached += OnAchievementReached;
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            // The codex subscription added here is removed again in OnSceneUnload.
            IsActive = true;
            IsActiveOnSceneLoaded = true;
            Init();
            Singleton<LocalStorage>.Instance.OnCodexEntryUnlocked += OnCodexEntryUnlocked;
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();

            IsActive = false;
            IsInitialized = false;
            // Pausing puts the current record back in the queue, and the queue itself is kept
            // across the unload; pause stays set until something assigns
            // IsShowingNotificationPaused false again, since OnSceneLoaded does not clear it.
            IsShowingNotificationPaused = true;
            NotificatioBehaviour = null;
            Singleton<LocalStorage>.Instance.OnCodexEntryUnlocked -= OnCodexEntryUnlocked;
        }

        public override void OnMissionUnloaded()
        {
            // An inactive instance, before scene load or after unload, ignores mission unload.
            if (!IsActive)
            {
                return;
            }

            base.OnMissionUnloaded();
            // Hides and requeues without pausing, so display resumes on a later frame.
            DelayCurrentNotification();
        }

        /// <summary>
        /// The record goes to the tail of the queue, behind anything already waiting, and is
        /// skipped if an equal record is already there; m_currentNotification is left set, and only
        /// the Hidden handler clears it.
        /// </summary>
        private void DelayCurrentNotification()
        {
            SetVisible(false);
            if (m_currentNotification != null)
            {
                ReEnqueueCurrentNotification(m_currentNotification);
            }
        }
        
        public override void OnMissionEnded()
        {
            base.OnMissionEnded();

            if (!IsActive)
            {
                return;
            }

            // When the flag changes, the setter already requeues the current record and the
            // explicit call below finds the duplicate and returns; when the flag was already set,
            // the setter does nothing and the explicit call does the requeue.
            IsShowingNotificationPaused = true;
            if (m_currentNotification != null)
            {
                ReEnqueueCurrentNotification(m_currentNotification);
            }
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();

            if (!IsActive)
            {
                return;
            }

            // Only hides the widget; unlike mission end, showing is not paused and the current
            // record is not put back.
            SetVisible(false);
        }

        public override void UpdateFrame(float _deltaTime)
        {
            // The behaviour advances its running notification first, then the queue may start the
            // next one.
            if (ShouldUpdate())
            {
                base.UpdateFrame(_deltaTime);
                NotificatioBehaviour.UpdateNotification();
                UpdateQueue();
            }
        }

        /// <summary>
        /// Idempotent once a widget is bound. Inside the Animus the widget comes from the scene
        /// data, otherwise from the widget manager; a widget of another type casts to null and
        /// leaves IsInitialized unset.
        /// </summary>
        private void Init()
        {
            if (NotificatioBehaviour != null)
            {
                return;
            }

            if (Main.Instance.SceneLoader.InAnimus)
            {
                NotificatioBehaviour = Singleton<UIScreenManager>.Instance.SceneData.UINotificationPopupBehaviour;
            }
            else
            {
                UIBaseBehaviour widget = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
                if (widget != null)
                {
                    NotificatioBehaviour = widget as UINotificationPopupBehaviour;
                }
            }

            if (NotificatioBehaviour == null)
            {
                return;
            }

            NotificatioBehaviour.Init();
            IsInitialized = true;
        }

        /// <summary>
        /// Null is ignored, and a record whose Type and Id are already waiting is not added again.
        /// </summary>
        private void ReEnqueueCurrentNotification(NotificatioQueueConfigBase _configBase)
        {
            if (_configBase == null)
            {
                return;
            }

            // avoid duplicate messages
            foreach (NotificatioQueueConfigBase value in m_notificatioQueue)
            {
                if (value.Type == _configBase.Type && value.Id == _configBase.Id)
                {
                    return;
                }
            }
            m_notificatioQueue.Enqueue(_configBase);
        }
        
        /// <summary>
        /// The duplicate check looks only at waiting records, not at the one on screen, so the same
        /// Type and Id can be shown again right after itself.
        /// </summary>
        private void ShowNotification(NotificatioQueueConfigBase _configBase)
        {
            // avoid duplicate messages
            foreach (NotificatioQueueConfigBase value in m_notificatioQueue)
            {
                if (value.Type == _configBase.Type && value.Id == _configBase.Id)
                {
                    return;
                }
            }
            m_notificatioQueue.Enqueue(_configBase);

            if (ShouldUpdate())
            {
                UpdateQueue();
            }
        }

        private void UpdateQueue()
        {
            // An inactive widget GameObject is the only sign that nothing is showing;
            // m_currentNotification is not consulted.
            if (NotificatioBehaviour != null && !NotificatioBehaviour.gameObject.activeSelf && m_notificatioQueue.Count > 0)
            {
                m_currentNotification = m_notificatioQueue.Dequeue();
                // Computed after Dequeue, so the queue count only covers records still waiting.
                // Progression records never set InfoText, so their time is always the default 5.
                int time = CalculatedAnimationTime(m_currentNotification.InfoText);
                if (m_currentNotification is NotificatioQueueConfigAchievement)
                {
                    NotificatioQueueConfigAchievement achievement = m_currentNotification as NotificatioQueueConfigAchievement;
                    NotificatioBehaviour.ShowNotification(achievement.HeaderText, achievement.InfoText,
                                                          achievement.Type,
                                                          achievement.TexResource,
                                                          time, achievement.RankIconIndex);
                }
                else if (m_currentNotification is NotificatioQueueConfigProgression)
                {
                    NotificatioQueueConfigProgression progression = m_currentNotification as NotificatioQueueConfigProgression;
                    NotificatioBehaviour.ShowNotification(progression.HeaderText, progression.StartValue, progression.EndValue, progression.ProgressValue, progression.ResourceGuid, progression.TexResourcePath, time);
                }
                else
                {
                    NotificatioBehaviour.ShowNotification(m_currentNotification.HeaderText, m_currentNotification.InfoText,
                                                          m_currentNotification.Type,
                                                          m_currentNotification.TexResource,
                                                          time);
                }
            }
        }

        /// <summary>
        /// Null or empty text gives 5. Otherwise the text is split on single spaces, the time
        /// becomes 2 plus floor(words / 2.1), minus 1 if more records wait, clamped to 5..15.
        /// Example: 12 words give 2 + 5 = 7, or 6 with a queue; 40 words give 21, clamped to 15;
        /// anything under 9 words ends at 5.
        /// </summary>
        private int CalculatedAnimationTime(string _message)
        {
            int time = 5;

            if (!string.IsNullOrEmpty(_message))
            {
                int words = _message.Split(' ').Length;

                time = 2;
                time +=  UnityEngine.Mathf.FloorToInt(words/2.1f);
                if (m_notificatioQueue.Count > 0)
                {
                    --time;
                }
                time = UnityEngine.Mathf.Max(5, time);
                time = UnityEngine.Mathf.Min(time, 15);
            }

            return time;
        }
        
        /// <summary>
        /// Start is the caller's previous value, end is the quest's required count narrowed to int,
        /// and progress is the quest's current value; the image is a fixed tracker texture path.
        /// </summary>
        public void CreateQuestNotificatioPopup(string _id, AcierProtocol.ProgressionQuests.RankQuests.Quest _quest, long _previousValue)
        {
            NotificatioQueueConfigProgression result = new NotificatioQueueConfigProgression
                                                           {
                                                               Id = _id,
                                                               HeaderText = LocalizationManager.Instance.Get((StringId)_quest.titleLocaKey),
                                                               Type = UINotificationPopupBehaviour.ETextureType.NormalTexture,
                                                               TexResourcePath = "UI/Texture/aUI_img_daily_tracker",
                                                               StartValue = _previousValue,
                                                               EndValue = (int)_quest.numberOfTimesToPerform,
                                                               ProgressValue = _quest.progress
                                                           };

            // The sound plays before ShowNotification, so it also plays when the record is dropped
            // as a duplicate.
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_unlock_achievement);
            ShowNotification(result);
        }

        public void CreateEventNotificatioPopup(AcierProtocol.EventsProgress.ChallengeEvent _eventProgress, long _previousValue)
        {
            // The direct cast throws if the manager registered for this event type is of another
            // class.
            EventProgressionChallengesManager manager = (EventProgressionChallengesManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(AcierProtocol.EEventType.Event_Progression_Challenges);
            // The notification image is taken from the layout theme of the event returned here.
            EventProgressionChallenges latestEvent = manager.GetFirstValidEventProgressionEvent();

            // Goes into ProgressValue, while EndValue is the formatted completion target narrowed
            // to int.
            long challengeCount = _eventProgress.GetChallengeCount();

            NotificatioQueueConfigProgression result = new NotificatioQueueConfigProgression
                                                           {
                                                               Id = _eventProgress.challengeId,
                                                               HeaderText = _eventProgress.GetChallengeHeaderText(),
                                                               Type = UINotificationPopupBehaviour.ETextureType.NormalTexture,
                                                               ResourceGuid = latestEvent.EventProgressionData.LayoutTheme.NotificationImageGuiId,
                                                               StartValue = _previousValue,
                                                               EndValue = (int) _eventProgress.GetFormatedTimesToCompleteVaule(),
                                                               ProgressValue = challengeCount,
                                                           };

            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_unlock_achievement);
            ShowNotification(result);
        }

        private void OnAchievementReached(AcierProtocol.AchievementMapping.Definition _definition, int _rank)
        {
            AchievementDefinition achievement = Singleton<StateManager>.Instance.AchievementsManager.GetAchievementDefinition(_definition.id);
            // Index counts down from the top rank, e.g. 3 ranks with rank 1 give 2 and rank 3
            // gives 0.
            int rankIconIndex = _definition.ranks.Length - _rank;
            NotificatioQueueConfigAchievement result = new NotificatioQueueConfigAchievement
                                                           {
                                                               Id = _definition.id,
                                                               RankIconIndex = rankIconIndex,
                                                               HeaderText = LocalizationManager.Instance.Get(StringId.UI_ACHIEVEMENT_POPUP_HEADER),
                                                               InfoText = LocalizationManager.Instance.Get((StringId)achievement.NameLocaKey.Key),
                                                               Type = UINotificationPopupBehaviour.ETextureType.Achievement,
                                                               TexResource = achievement.Icon
                                                           };

            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_unlock_achievement);
            ShowNotification(result);
        }
        
        private void OnCodexEntryUnlocked(global::Database.GameID _gameID)
        {
            CodexDefinition codexEntry = Main.Instance.GameDB.GetItem<CodexDefinition>(_gameID);
            // Id is the GameID string, so an entry unlocked again while still waiting is shown
            // only once; unlike the other sources, no sound is played.
            NotificatioQueueConfigBase result = new NotificatioQueueConfigBase
                                                    {
                                                        Id = _gameID.ToString(),
                                                        HeaderText = LocalizationManager.Instance.Get(StringId.UI_HEADER_CODEX_ENTRY_UNLOCKED),
                                                        InfoText = LocalizationManager.Instance.Get((StringId)codexEntry.HeaderLocaKey.Key),
                                                        Type = UINotificationPopupBehaviour.ETextureType.NormalTexture,
                                                        TexResource = codexEntry.Thumbnail
                                                    };
            ShowNotification(result);
        }

        private void OnNotificatioBehaviourOnHidden()
        {
            // Clearing here stops DelayCurrentNotification from requeuing a record that has
            // already finished showing.
            m_currentNotification = null;
        }

        private bool ShouldUpdate()
        {
            // Needs an unpaused state and a bound widget; in the Animus while a tutorial is
            // active, new records wait, but one already on screen keeps updating.
            return !IsShowingNotificationPaused &&
                NotificatioBehaviour != null &&
                (!Main.Instance.SceneLoader.InAnimus
                    || !Singleton<UiMain>.Instance.TutorialManager.IsTutorialActive
                    || NotificatioBehaviour.gameObject.activeSelf); // animus exception due to tutorial animation
        }

        /// <summary>
        /// Plain display record; Type together with Id is the key for the duplicate checks.
        /// </summary>
        private class NotificatioQueueConfigBase
        {
            public string Id;
            public string HeaderText;
            public string InfoText;
            public global::Database.UnityResource TexResource;
            public UINotificationPopupBehaviour.ETextureType Type;
        }

        private class NotificatioQueueConfigAchievement : NotificatioQueueConfigBase
        {
            /// <summary>
            /// Passed to the widget to select the rank icon; see OnAchievementReached for how it is
            /// counted.
            /// </summary>
            public int RankIconIndex;
        }

        private class NotificatioQueueConfigProgression : NotificatioQueueConfigBase
        {
            /// <summary>
            /// Image identifier used by event progress records, whereas quest records use
            /// TexResourcePath instead.
            /// </summary>
            public string ResourceGuid;
            public long StartValue;
            public int EndValue;
            public long ProgressValue;

            public string TexResourcePath;
        }
    }
}
