/*
 * Queues HUD text and image messages and shows them one at a time through an on-screen message
 * widget. Messages come in through the public string ShowMessage, or from InfoEvent listeners
 * through OnSendInfoEvent, ShowInfoEventMessage and the InfoEvent overload. All of these end in
 * the private QueueMessage overload, which drops duplicates, marks superseded queued entries
 * invalid and appends the message or puts it at the front. UpdateQueue runs every frame and after
 * each enqueue, and starts the next valid entry once the widget's GameObject is inactive. The
 * widget's Hidden event runs the message's OnHide callback and clears m_currentMessage, and a
 * Timer pause handler hides and restores the widget while the game is paused.
 */
using System;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using SolraDor.Messenger;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.HUD
{
    public class UIOnScreenMessage : UIBase
    {
        /// <summary>
        /// One queue entry; ValidateOldMessages can flip IsValid to false, after which UpdateQueue
        /// skips the entry instead of removing it eagerly.
        /// </summary>
        public class QueueMessage
        {
            public string Message = string.Empty;
            public bool IsValid = true;
            public AcierProtocol.EInfoEventType EventType = AcierProtocol.EInfoEventType.TextAnnotation;
            public InfoEvent.ETextAnnotationMode AnnotationMode;
            public Texture Texture;
            public Action OnHide;
            /// <summary>
            /// Matched against InfoEvent.UniqueId by HideMessage; messages built from a plain
            /// string keep -1.
            /// </summary>
            public int UniqueId = -1;
        }

        private UIOnScreenMessageBehaviour m_onScreenMessageBehaviour;
        /// <summary>
        /// Set when the outro starts and makes the private ShowMessage ignore every new message
        /// until the next scene load or unload resets it.
        /// </summary>
        private bool m_isOutroRunning;
        /// <summary>
        /// Whether the widget was active when a pause began, so the unpause branch of
        /// OnPauseChanged knows whether to reactivate it.
        /// </summary>
        private bool m_wasMessageVisibleBeforePause;

        /// <summary>
        /// Pending messages; index 0 is shown next, immediate messages are inserted there and
        /// normal ones appended.
        /// </summary>
        private readonly BBSimpleList<QueueMessage> m_queuedMessagesQueue = new BBSimpleList<QueueMessage>();
        /// <summary>
        /// Entry most recently taken from the queue; cleared by the widget's Hidden event or
        /// ClearQueue.
        /// </summary>
        private QueueMessage m_currentMessage;
        
        public bool IsQueueEmpty
        {
            get
            {
                // Looks only at the current message; entries still waiting in
                // m_queuedMessagesQueue are not counted.
                return m_currentMessage == null;
            }
        }
        
        public override bool InitiallyVisible
        {
            get
            {
                return false;
            }
        }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.OnScreenMessage; }
        }

        public override UIBaseBehaviour Details
        {
            get
            {
                return ScreenMessageBehaviour;
            }
        }

        public UIOnScreenMessageBehaviour ScreenMessageBehaviour
        {
            get
            {
                return m_onScreenMessageBehaviour;
            }
            // Moves the Hidden subscription from the old widget to the new one, so a replaced
            // widget no longer clears m_currentMessage; assigning null (as OnSceneUnload does)
            // just detaches.
            set
            {
                if (m_onScreenMessageBehaviour != null)
                {
                    m_onScreenMessageBehaviour.Hidden -= OnScreenMessageBehaviourOnHidden;
                }

                m_onScreenMessageBehaviour = value;

                if (m_onScreenMessageBehaviour != null)
                {
                    m_onScreenMessageBehaviour.Hidden += OnScreenMessageBehaviourOnHidden;
                }    
            }
        }

        /// <summary>
        /// Runs the optional OnHide callback of the message that was showing, then forgets it.
        /// </summary>
        private void OnScreenMessageBehaviourOnHidden()
        {
            if(m_currentMessage != null && m_currentMessage.OnHide != null)
            {
                m_currentMessage.OnHide();
            }
            m_currentMessage = null;
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            m_isOutroRunning = false;
            IsActive = true;
            IsActiveOnSceneLoaded = true;
            
            Init();

            // The delegate is read, combined and written back because += on the local only builds
            // a new delegate; without the assignment the handler would never be registered.
            Timer.OnPauseChangeHandler pauseHandler = Singleton<Timer>.Instance.OnPauseChanged;
            pauseHandler += OnPauseChanged;
            Singleton<Timer>.Instance.OnPauseChanged = pauseHandler;
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();
            
            m_isOutroRunning = false;
            IsActive = false;
            IsInitialized = false;
            
            m_queuedMessagesQueue.Clear();
            // Going through the property also unsubscribes from the old widget's Hidden event.
            ScreenMessageBehaviour = null;
            
            m_wasMessageVisibleBeforePause = false;

            // Same read, modify, write-back pattern as in OnSceneLoaded, here removing the
            // handler.
            Timer.OnPauseChangeHandler pauseHandler = Singleton<Timer>.Instance.OnPauseChanged;
            pauseHandler -= OnPauseChanged;
            Singleton<Timer>.Instance.OnPauseChanged = pauseHandler;
        }

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();

            InitLogic();
        }

        public override void OnMissionUnload()
        {
            // Only an inactive instance runs the base unload and drops its InfoEvent listener;
            // while IsActive is true both steps are skipped.
            if (IsActive)
                return;
            
            base.OnMissionUnload();

            if (Singleton<UiMain>.Instance.LogicInterface != null)
            {
                Singleton<UiMain>.Instance.LogicInterface.RemoveListener<InfoEvent>(OnSendInfoEvent);
            }
        }

        public override void OnMissionUnloaded()
        {
            base.OnMissionUnloaded();
            
            m_queuedMessagesQueue.Clear();
        }

        public override void OnMissionEnded()
        {
            base.OnMissionEnded();

            if (!IsActive)
                return;

            m_queuedMessagesQueue.Clear();
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();
            
            if (!IsActive)
                return;

            // Blocks further ShowMessage calls, drops everything pending and hides the widget for
            // the outro.
            m_isOutroRunning = true;
            m_queuedMessagesQueue.Clear();
            
            SetVisible(false);
        }

        public override bool Tap(TapEvent _gesture)
        {
            // Returns true for every tap without looking at the gesture.
            return true;
        }

        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);

            // Ticks the widget first, then UpdateQueue tries to start the next entry if the widget
            // has gone inactive.
            if (ScreenMessageBehaviour != null)
            {
                ScreenMessageBehaviour.UpdateScreenMessage();
            }
            
            UpdateQueue();
        }

        public void ShowMessage(string _message, bool _immediately = false, Action _callback = null)
        {
            // Wrapped as a TextAnnotation, so the same-event-type drop rule does not apply, but
            // text equal to the visible message or to a queued one is still rejected.
            ShowMessage(new QueueMessage {Message = _message, EventType = AcierProtocol.EInfoEventType.TextAnnotation, OnHide = _callback}, _immediately);
        }

        /// <summary>
        /// Drops pending entries and the current reference without hiding the widget or running
        /// OnHide; a later Hidden event then finds no message and calls nothing.
        /// </summary>
        public void ClearQueue()
        {
        	m_queuedMessagesQueue.Clear();
            m_currentMessage = null;
        }

        private void Init()
        {
            // Idempotent: a widget already bound means the scene was set up before.
            if (ScreenMessageBehaviour != null)
                return;

            // Inside the Animus the widget comes from the scene data; everywhere else it is looked
            // up by widget type.
            if (Main.Instance.SceneLoader.InAnimus)
            {
                ScreenMessageBehaviour = Singleton<UIScreenManager>.Instance.SceneData.UIOnScreenMessage;
            }
            else
            {
                UIBaseBehaviour widgetByType = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
                
                if (widgetByType != null)
                {
                    ScreenMessageBehaviour = widgetByType as UIOnScreenMessageBehaviour;
                }
            }

            if (ScreenMessageBehaviour == null)
            {
                return;
            }
            
            // The widget starts inactive because UpdateQueue only starts a message while the
            // widget's GameObject is inactive; IsInitialized is set only when a widget was found.
            ScreenMessageBehaviour.gameObject.SetActive(false);
            IsInitialized = true;
        }

        private void InitLogic()
        {
            UiMain uiMain = Singleton<UiMain>.Instance;
            // Depends on Init having found a widget, otherwise no InfoEvent listener is added.
            if (IsInitialized && uiMain.LogicInterface != null)
            {
                uiMain.LogicInterface.AddListener<InfoEvent>(OnSendInfoEvent);
            }
        }

        /// <summary>
        /// Only messages in Auto, ImageOpen or MessageOpen mode react to pauses; the external open
        /// modes stay on screen while paused.
        /// </summary>
        private void OnPauseChanged(Timer.EPauseState _pauseReason)
        {
            if (m_currentMessage == null)
                return;
            
            // pause reasons, which will pause the current running message
            if (m_currentMessage.AnnotationMode == InfoEvent.ETextAnnotationMode.Auto ||
                m_currentMessage.AnnotationMode == InfoEvent.ETextAnnotationMode.ImageOpen ||
                m_currentMessage.AnnotationMode == InfoEvent.ETextAnnotationMode.MessageOpen)
            {
                switch (_pauseReason)
                {
                    // unpause
                    case Timer.EPauseState.None:
                    {
                        if (m_wasMessageVisibleBeforePause)
                        {
                            // Reactivated only if it was active when the pause began, so a widget
                            // that was already hidden stays hidden.
                            ScreenMessageBehaviour.gameObject.SetActive(true);
                        }
                        m_wasMessageVisibleBeforePause = false;
                    }
                        break;
                    case Timer.EPauseState.Interaction:
                    case Timer.EPauseState.UI:
                    case Timer.EPauseState.Intro:
                    {
                        // Pause reasons not listed here are ignored; for these three the
                        // visibility is recorded and the widget hidden.
                        m_wasMessageVisibleBeforePause = ScreenMessageBehaviour.gameObject.activeSelf;
                        ScreenMessageBehaviour.gameObject.SetActive(false);
                    }
                        break;
                }
            }
        }

        private void UpdateQueue()
        {
            global::Mission.EMissionState missionState = Singleton<MissionManager>.Instance.MissionState;
            // Counts Failed and Success as running too, so messages can still appear after the
            // outcome; inside the Animus the mission state is ignored.
            bool missionRunning = missionState == global::Mission.EMissionState.InProgress || missionState == global::Mission.EMissionState.Failed || missionState == global::Mission.EMissionState.Success || Main.Instance.SceneLoader.InAnimus;

            // A new message starts only when the timer is not paused, the widget exists and is
            // inactive, and something is queued.
            if (!Singleton<Timer>.Instance.IsPaused()
                && missionRunning
                && ScreenMessageBehaviour != null && !ScreenMessageBehaviour.gameObject.activeSelf
                && m_queuedMessagesQueue.Count > 0)
            {
                m_currentMessage = m_queuedMessagesQueue[0];
                m_queuedMessagesQueue.RemoveAt(0);
                // Skips invalid entries: for a queue [A invalid, B valid, C], A is popped, the
                // loop pops B and stops, B is shown and C stays queued. If every remaining entry
                // is invalid, the last one popped stays in m_currentMessage but is not shown.
                while (m_queuedMessagesQueue.Count > 0 && (m_currentMessage == null || !m_currentMessage.IsValid))
                {
                    m_currentMessage = m_queuedMessagesQueue[0];
                    m_queuedMessagesQueue.RemoveAt(0);
                }

                if (m_currentMessage != null && m_currentMessage.IsValid)
                {
                    // int.MaxValue stays for the external modes, which remain until a matching
                    // close event arrives through HideMessage.
                    int durationInSecond = int.MaxValue;

                    switch (m_currentMessage.AnnotationMode)
                    {
                        case InfoEvent.ETextAnnotationMode.ImageOpen:
                            durationInSecond = 10; // seconds
                            break;
                        case InfoEvent.ETextAnnotationMode.ImageOpenExternal:
                        case InfoEvent.ETextAnnotationMode.MessageOpenExternal:
                            // display until message is closed no timer
                            break;
                        default:
                            durationInSecond = CalculatedAnimationTime(m_currentMessage.Message);
                            break;
                    }

                    ScreenMessageBehaviour.ShowMessage(m_currentMessage, durationInSecond);
                }
            }
        }

        private int CalculatedAnimationTime(string _message)
        {
            // Words are counted by splitting on single spaces, so repeated spaces add empty words
            // and an empty message counts as one word.
            int wordCount = _message.Split(new []{' '}).Length;
            
            int time = 2; // 2 seconds before text
            // Example: 20 words give 2 + floor(20 / 2.1) = 2 + 9 = 11 seconds.
            time += Mathf.FloorToInt(wordCount / 2.1f);

            // 1 sec less duration if there is another entry in the queue, ensures faster showing sompther
            if (m_queuedMessagesQueue.Count > 0)
                time--;
            // Clamped to 5..15 seconds: 5 words give 2 + 2 = 4, raised to 5, and 40 words give 2 +
            // 19 = 21, lowered to 15.
            time = Mathf.Max(5, time);
            time = Mathf.Min(time, 15);
            
            return time;
        }

        private void ShowMessage(QueueMessage _newMessage, bool _immediately)
        {
            // Without a widget, or once the outro is running, the message is dropped rather than
            // queued.
            if (ScreenMessageBehaviour == null || m_isOutroRunning)
                return;

            // Don't allow duplicates
            if (ScreenMessageBehaviour.gameObject.activeSelf && IsDuplicateFreeText(_newMessage, m_currentMessage))
            {
                return;
            }

            // Clean up
            for (int i = m_queuedMessagesQueue.Count - 1; i >= 0; i--)
            {
                QueueMessage queueMessage = m_queuedMessagesQueue[i];
                if (queueMessage == null)
                {
                    m_queuedMessagesQueue.RemoveAt(i);
                }
            }
            
            // there is something running and the new messages has the same event type
            // we don't want o show the same message type continous, so the new message is dropped and only the queued ones are validated
            // this is not the case, if the message is a freetext message -> freetext messages should clean all old ones
            if (ScreenMessageBehaviour.gameObject.activeSelf
                && _newMessage != null && m_currentMessage != null
                && _newMessage.EventType != AcierProtocol.EInfoEventType.TextAnnotation
                && _newMessage.EventType == m_currentMessage.EventType)
            {
                for (int i = 0; i < m_queuedMessagesQueue.Count; ++i)
                {
                    QueueMessage otherMessage = m_queuedMessagesQueue[i];
                    if (otherMessage.IsValid)
                    {
                        ValidateOldMessages(otherMessage, _newMessage);
                    }
                    
                }
                return;
            }
            else
            {
                // Queued entries are invalidated while scanning, so when a duplicate text is found
                // later in the list, the earlier entries have already been checked against the
                // dropped message.
                for (int i = 0; i < m_queuedMessagesQueue.Count; ++i)
                {
                    QueueMessage otherMessage = m_queuedMessagesQueue[i];
                    if (IsDuplicateFreeText(_newMessage, otherMessage))
                    {
                        return;
                    }
                    if (otherMessage.IsValid)
                        ValidateOldMessages(otherMessage, _newMessage);
                }

                if (_immediately)
                {
                    // Putting the message at the front and deactivating the widget lets the
                    // UpdateQueue call below start it at once, provided the timer is not paused
                    // and the mission counts as running.
                    m_queuedMessagesQueue.Insert(0, _newMessage);

                    if (ScreenMessageBehaviour != null && ScreenMessageBehaviour.gameObject.activeSelf)
                    {
                        ScreenMessageBehaviour.gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_queuedMessagesQueue.Add(_newMessage);
                }
            }

            // Starts the message in the same call when possible instead of waiting for the next
            // frame.
            UpdateQueue();
        }

        private static bool IsDuplicateFreeText(QueueMessage _newMessage, QueueMessage _existingMessage)
        {
            if(_newMessage == null || _existingMessage == null)
            {
                return false;
            }

            // Only a new TextAnnotation can be a duplicate; the text is compared whatever the
            // existing message's event type.
            return _newMessage.EventType == AcierProtocol.EInfoEventType.TextAnnotation && _newMessage.Message == _existingMessage.Message;
        }

        private void ShowMessage(InfoEvent _messageEvent, bool _immediately)
        {
            string parsedMessage = UIOnScreenMessageBehaviour.GetMessage(_messageEvent);
            // A message needs text or a texture; UniqueId is copied so a later close event can
            // find it.
            if (!string.IsNullOrEmpty(parsedMessage) || _messageEvent.Texture != null)
            {
                ShowMessage(new QueueMessage {Message = parsedMessage, EventType = _messageEvent.InfoType, AnnotationMode = _messageEvent.AnnotationMode, Texture = _messageEvent.Texture, UniqueId = _messageEvent.UniqueId}, _immediately);
            }
        }

        private void HideMessage(InfoEvent _messageEvent)
        {
            // A close event for the message on screen hides the widget; otherwise the first queued
            // entry with that id, if any, is removed.
            if(m_currentMessage != null && m_currentMessage.UniqueId == _messageEvent.UniqueId)
            {
                SetVisible(false);
            }
            else
            {
                int i = m_queuedMessagesQueue.FindIndex(_msg => _msg.UniqueId == _messageEvent.UniqueId);
                if (i >= 0)
                {
                    m_queuedMessagesQueue.RemoveAt(i);
                }
            }
        }

        private void OnSendInfoEvent(InfoEvent _message)
        {
            if (HasMissionEnded)
                return;

            // Invalid and the open modes go to the show path, the two close modes go to
            // HideMessage, and any other mode, including Auto, is ignored.
            switch (_message.AnnotationMode)
            {
                case InfoEvent.ETextAnnotationMode.Invalid:
                case InfoEvent.ETextAnnotationMode.MessageOpen:
                case InfoEvent.ETextAnnotationMode.MessageOpenExternal:
                case InfoEvent.ETextAnnotationMode.ImageOpen:
                case InfoEvent.ETextAnnotationMode.ImageOpenExternal:
                    ShowInfoEventMessage(_message);
                    break;
                case InfoEvent.ETextAnnotationMode.MessageCloseExternal:
                case InfoEvent.ETextAnnotationMode.ImageCloseExternal:
                    {
                        HideMessage(_message);
                        break;
                    }
            }
        }

        private void ShowInfoEventMessage(InfoEvent _message)
        {
            // Enemy-tracking events are filtered out first, and the event's Immediate flag decides
            // front or back of the queue.
            if (!IsAllowedToShowMessage(_message))
                return;
            
            string message = UIOnScreenMessageBehaviour.GetMessage(_message);

            if (!string.IsNullOrEmpty(message) || _message.Texture != null)
            {
                ShowMessage(_message, _message.Immediate);
            }
        }

        /// <summary>
        /// Only flips IsValid on an older entry; the entry stays in the queue until UpdateQueue
        /// skips past it.
        /// </summary>
        private void ValidateOldMessages(QueueMessage _oldMessage, QueueMessage _newMessage)
        {
            // new enemy, all enemy focused messages will become invalid
            if (_newMessage.EventType == AcierProtocol.EInfoEventType.EnemySpotted)
            {
                if (_oldMessage.EventType == AcierProtocol.EInfoEventType.EnemyFocused)
                {
                    _oldMessage.IsValid = false;
                }
            }

            // new enemy focus but some enemy spotted message is running
            // old will be invalidate
            if (_newMessage.EventType == AcierProtocol.EInfoEventType.EnemyFocused)
            {
                if (_oldMessage.EventType == AcierProtocol.EInfoEventType.EnemySpotted)
                {
                    _oldMessage.IsValid = false;
                }
            }

            // messages of the same group replace each other
            if (_newMessage.EventType == AcierProtocol.EInfoEventType.EnemyInRange)
            {
                if (_oldMessage.EventType == AcierProtocol.EInfoEventType.EnemyOutOfRange || _oldMessage.EventType == AcierProtocol.EInfoEventType.EnemyLost)
                {
                    _oldMessage.IsValid = false;
                }
            }

            if (_newMessage.EventType == AcierProtocol.EInfoEventType.EnemyOutOfRange)
            {
                if (_oldMessage.EventType == AcierProtocol.EInfoEventType.EnemyInRange || _oldMessage.EventType == AcierProtocol.EInfoEventType.EnemyLost)
                {
                    _oldMessage.IsValid = false;
                }
            }

            if (_newMessage.EventType == AcierProtocol.EInfoEventType.EnemyLost)
            {
                if (_oldMessage.EventType == AcierProtocol.EInfoEventType.EnemyInRange || _oldMessage.EventType == AcierProtocol.EInfoEventType.EnemyOutOfRange)
                {
                    _oldMessage.IsValid = false;
                }
            }
            
            // new lockover take precedence over new lock
            if (_newMessage.EventType == AcierProtocol.EInfoEventType.EnemyLockOver)
            {
                if (_oldMessage.EventType == AcierProtocol.EInfoEventType.EnemyLocked)
                {
                    _oldMessage.IsValid = false;
                }
            }

            // new lock take precedence over new lockover
            if (_newMessage.EventType == AcierProtocol.EInfoEventType.EnemyLocked)
            {
                // EnemyLocked invalidates both an older EnemyLockOver and an older EnemyLocked, so
                // only the newest lock message survives.
                switch (_oldMessage.EventType)
                {
                    case AcierProtocol.EInfoEventType.EnemyLockOver:
                    case AcierProtocol.EInfoEventType.EnemyLocked:
                        _oldMessage.IsValid = false;
                        break;
                }
            }
        }

        private bool IsAllowedToShowMessage(InfoEvent _info)
        {
            bool isAllowed = true;
            // The five enemy-tracking types are shown only while the minimap subsystem is visible;
            // every other type is allowed.
            switch (_info.InfoType)
            {
                // those messages should not shown if the minimap is not visible.
                case AcierProtocol.EInfoEventType.EnemySpotted:
                case AcierProtocol.EInfoEventType.EnemyFocused:
                case AcierProtocol.EInfoEventType.EnemyInRange:
                case AcierProtocol.EInfoEventType.EnemyOutOfRange:
                case AcierProtocol.EInfoEventType.EnemyLost:
                    isAllowed = Singleton<UiMain>.Instance.GetSubSystemByType<UIMiniMap>().IsVisible;
                    break;
            }

            return isAllowed;
        }
    }
}
