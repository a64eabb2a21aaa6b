/*
 * Shows loot previews one at a time in an on-screen widget. Entries arrive through the ShowMessage
 * overloads, or from CombatUiEvent messages carrying mission goal loot. Each such message becomes
 * a lockpick entry, one entry per inventory element and one per resource that has a description.
 * ValidateAndAddItemToQuest appends to a list used as a FIFO queue. UpdateQueue also runs every
 * frame and takes the head only when the timer is running, the mission state allows display and
 * the widget is inactive. The widget's Hidden event clears the current item, and mission end,
 * outro, mission unload and scene unload clear the waiting list. Scene load binds the widget
 * outside the Animus, and mission load registers the combat listener.
 */
using System;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Messenger;
using SolraDor.Utils;
using Color = UnityEngine.Color;
using GameID = global::Database.GameID;

namespace Assets.Scripts.Mission.HUD
{
    public class UIOnScreenItemPreview : UIBase
    {
        /// <summary>
        /// Set either Item alone, for inventory elements, or the GameID, color, name and count
        /// group, depending on the ShowMessage overload used.
        /// </summary>
        public class QueueItem
        {
            public InventoryElement Item;

            public GameID GameID;
            public Color LootQualityColor;

            public int LootCount;
            public string LootName;
        }

        private UIOnScreenItemPreviewBehaviour m_onScreenBehaviour;
        private QueueItem m_currentItem;
        /// <summary>
        /// Used as a FIFO: new entries are added at the end and the head is removed at index 0.
        /// </summary>
        private readonly BBSimpleList<QueueItem> m_queuedMessagesQueue = new BBSimpleList<QueueItem>();

        /// <summary>
        /// Reports only whether an item is on screen; it is true while entries still wait in the
        /// list.
        /// </summary>
        public bool IsQueueEmpty
        {
            get { return m_currentItem == null; }
        }

        public override bool InitiallyVisible { get { return false; } }
        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.OnScreenPreview; }
        }

        public override UIBaseBehaviour Details
        {
            get { return ScreenBehaviour; }
        }
        
        public UIOnScreenItemPreviewBehaviour ScreenBehaviour
        {
            get { return m_onScreenBehaviour; }
            set
            {
                if (m_onScreenBehaviour != null)
                {
                    m_onScreenBehaviour.Hidden -= OnBehaviourHidden;
                }

                m_onScreenBehaviour = value;

                if (m_onScreenBehaviour != null)
                {
                    m_onScreenBehaviour.Hidden += OnBehaviourHidden;
                }
            }
        }

        private void OnBehaviourHidden()
        {
            m_currentItem = null;
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            IsActive = true;
            IsActiveOnSceneLoaded = true;
            // Outside the Animus this binds the widget and starts it inactive.
            Init();
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();

            IsActive = false;
            IsInitialized = false;
            m_queuedMessagesQueue.Clear();
            // Detaching unsubscribes the Hidden handler from the old widget.
            ScreenBehaviour = null;
        }

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();
            // The listener is added only when IsInitialized is set and a logic interface exists.
            InitLogic();
        }

        public override void OnMissionUnload()
        {
            if (!IsActive)
            {
                return;
            }

            base.OnMissionUnload();

            if (Singleton<UiMain>.Instance.LogicInterface != null)
            {
                // Mirrors the AddListener in InitLogic.
                Singleton<UiMain>.Instance.LogicInterface.RemoveListener<CombatUiEvent>(OnCombatUiEvent);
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
            {
                return;
            }
            // Waiting entries are dropped, but the item on screen is left to finish.
            m_queuedMessagesQueue.Clear();
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();
            if (!IsActive)
            {
                return;
            }

            // Also hides the widget, while m_currentItem stays set until the Hidden handler runs.
            m_queuedMessagesQueue.Clear();
            SetVisible(false);
        }

        public override bool Tap(TapEvent _gesture)
        {
            return true;
        }

        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);
            // Retried every frame, because ShowMessage only appends and the widget may still be
            // busy.
            UpdateQueue();
        }

        public void ShowMessage(GameID _lootGameID, Color _lootQualityColor, string _lootName, int _count)
        {
            ValidateAndAddItemToQuest(new QueueItem
                                {
                                    GameID = _lootGameID,
                                    LootQualityColor = _lootQualityColor,
                                    LootName = _lootName,
                                    LootCount = _count
                                });
        }
        
        public void ShowMessage(InventoryElement _element)
        {
            ValidateAndAddItemToQuest(new QueueItem
                                {
                                    Item = _element 
                                });
        }

        /// <summary>
        /// Forgets the current item as well, without hiding the widget.
        /// </summary>
        public void ClearQueue()
        {
            m_queuedMessagesQueue.Clear();
            m_currentItem = null;
        }

        private void Init()
        {
            // Inside the Animus no widget is bound, so every later ShowMessage call is dropped.
            if (ScreenBehaviour != null || Main.Instance.SceneLoader.InAnimus)
            {
                return;
            }

            UIBaseBehaviour widget = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
            if (widget != null)
            {
                ScreenBehaviour = widget as UIOnScreenItemPreviewBehaviour;
            }

            if (ScreenBehaviour == null)
            {
                return;
            }

            // Starting inactive lets UpdateQueue treat the widget as free.
            ScreenBehaviour.gameObject.SetActive(false);

            IsInitialized = true;
        }

        private void InitLogic()
        {
            if (IsInitialized && Singleton<UiMain>.Instance.LogicInterface != null)
            {
                Singleton<UiMain>.Instance.LogicInterface.AddListener<CombatUiEvent>(OnCombatUiEvent);
            }
        }

        private void UpdateQueue()
        {
            global::Mission.EMissionState missionState = Singleton<MissionManager>.Instance.MissionState;
            // The Animus counts as active whatever the mission state is.
            bool activeMission = missionState == global::Mission.EMissionState.InProgress ||
                                 missionState == global::Mission.EMissionState.Failed ||
                                 missionState == global::Mission.EMissionState.Success ||
                                 Main.Instance.SceneLoader.InAnimus;

            if (!Singleton<Timer>.Instance.IsPaused() // Timer may be paused due to some screens, but Tweens continue
                && activeMission &&
                ScreenBehaviour != null &&
                !ScreenBehaviour.gameObject.activeSelf &&
                m_queuedMessagesQueue.Count > 0)
            {
                // Taken only when the widget GameObject is inactive, which is the sign that
                // nothing is showing.
                m_currentItem = m_queuedMessagesQueue[0];
                m_queuedMessagesQueue.RemoveAt(0);
                if (m_currentItem != null)
                {
                    ScreenBehaviour.ShowMessage(m_currentItem);
                }
            }
        }

        public void CreateMessagesDebug(MissionGoalLoot _goalLoot)
        {
            CreateMessagesByMissionGoalLoot(_goalLoot);
        }

        private void OnCombatUiEvent(CombatUiEvent _message)
        {
            if (HasMissionEnded)
            {
                return;
            }

            if (_message.Type == CombatUiEvent.EType.MissionGoalLoot)
            {
                CreateMessagesByMissionGoalLoot(_message.MissionGoalLoot);
            }
        }
        
        private void CreateMessagesByMissionGoalLoot(MissionGoalLoot _goalLoot)
        {
            // The lockpick entry always comes first, before any items or resources.
            UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
            int heroicMissionRank = Singleton<StateManager>.Instance.MissionSelectionManager.HeroicMissionRank;
            //Heroic lockpicking
            InventoryElement goalItem = profile.GatInventoryElementByCustomType(ECustomLootTemplateType.LockPick);
            GameID GameID = Main.Instance.GameDB.FindGameIdFromGuid(goalItem.guid);
            int lockPickAmount = heroicMissionRank.GetHeroicRankMapping().requiredLockPicks;
            string result = LocalizationManager.Instance.Get(StringId.UI_MET_LOOT_GOAL_LOCKPICKS);

            // The count is negated, e.g. a heroic rank requiring 3 lockpicks shows -3.
            ShowMessage(GameID, UIDataMapper.UITextColors.LockPickQualityColor, result, -lockPickAmount);

            //Items
            for (int i = 0; i < _goalLoot.elements.elements.Length; i++)
            {
                InventoryElement element = _goalLoot.elements.elements[i];
                ShowMessage(element);
            }

            //Resources

            for (int index = 0; index < _goalLoot.resources.Length; index++)
            {
                ResourceFromTemplate resource = _goalLoot.resources[index];
                ResourceDescription resourceDescription;

                // Resources whose type has no description are skipped without a message.
                if (Singleton<UIDataMapper>.Instance.ResourceDescriptions.TryGetValue((int)resource.resource.type, out resourceDescription))
                {
                    Color lootQualityColor = UIItemUtil.GetItemQualityColor(resource.quality);
                    string lootName = resource.resource.GetResourceLocaName();
                    ShowMessage(resourceDescription.ItemGUID, lootQualityColor, lootName, (int)resource.resource.amount);
                }
            }
        }

        /// <summary>
        /// Without a bound widget the entry is discarded; otherwise it is appended and shown at
        /// once if the widget is free.
        /// </summary>
        private void ValidateAndAddItemToQuest(QueueItem _newItem)
        {
            if (ScreenBehaviour == null)
            {
                return;
            }

            m_queuedMessagesQueue.Add(_newItem);
            UpdateQueue();
        }
    }
}
