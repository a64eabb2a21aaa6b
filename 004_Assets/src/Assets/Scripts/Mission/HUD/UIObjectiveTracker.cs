/*
 * Drives the HUD objective tracker widget from mission state. The widget is bound on scene load
 * when the instance is active on load, and it starts excluded. After mission load the class
 * listens to mission state: entering InProgress shows the phase of the latest collected objective
 * and subscribes to tracker changes, while the introduction, mission unload and outro exclude the
 * widget. While the mission runs, the tracker is refreshed every frame and reacts to the gamepad's
 * show-objectives input when no screen overlay is open. OnMissionUnloaded removes both handlers.
 */
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.ScreenManager;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.HUD
{
    public class UIObjectiveTracker : UIBase
    {
        private UIObjectiveTrackerBehaviour m_objectiveTrackerBehaviour;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.ObjectiveTracker; }
        }

        public override UIBaseBehaviour Details
        {
            get { return m_objectiveTrackerBehaviour; }
        }

        public override bool InitiallyVisible
        {
            get
            {
                return false;
            }
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            // Binds only when IsActiveOnSceneLoaded is already set; this class never sets it
            // itself.
            if (!IsActiveOnSceneLoaded)
            {
                return;
            }

            Init();
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();

            m_objectiveTrackerBehaviour = null;
        }

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();

            if (!IsActive)
            {
                return;
            }

            // Paired with the removal in OnMissionUnloaded; inactive instances never listen.
            Singleton<MissionManager>.Instance.OnMissionStateChanged += OnMissionStateChanged;
        }

        public void SetPaused(bool _isPaused)
        {
            if (m_objectiveTrackerBehaviour != null)
            {
                m_objectiveTrackerBehaviour.SetPaused(_isPaused);
            }
        }

        private void OnMissionStateChanged(global::Mission.EMissionState _state)
        {
            // Applies the current tracker state at once, then follows later tracker changes.
            if (_state == global::Mission.EMissionState.InProgress)
            {
                OnMissionTrackerChanged();
                Singleton<MissionManager>.Instance.MissionTracker.OnMissionTrackerChanged += OnMissionTrackerChanged;
            }
            else if (_state == global::Mission.EMissionState.ShowIntroduction)
            {
                // The tracker stays hidden during the mission introduction.
                m_objectiveTrackerBehaviour.Exclude();
            }
        }
        
        public override void OnMissionUnload()
        {
            base.OnMissionUnload();

            if (m_objectiveTrackerBehaviour == null)
            {
                return;
            }

            m_objectiveTrackerBehaviour.Exclude();
        }

        public override void OnMissionUnloaded()
        {
            if (!IsActive)
            {
                return;
            }

            base.OnMissionUnloaded();
            Singleton<MissionManager>.Instance.OnMissionStateChanged -= OnMissionStateChanged;
            Singleton<MissionManager>.Instance.MissionTracker.OnMissionTrackerChanged -= OnMissionTrackerChanged;
            // Cleared so a following mission is treated as not set up.
            IsInitialized = false;
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();

            if (m_objectiveTrackerBehaviour == null)
            {
                return;
            }

            m_objectiveTrackerBehaviour.Exclude();
        }

        public override void UpdateFrame(float _deltaTime)
        {
            // Covers InProgress, Failed and Success, so the tracker keeps updating after failure
            // or success until HasMissionEnded is set.
            if (!IsMissionRunning || HasMissionEnded)
            {
                return;
            }

            CheckInput();
            m_objectiveTrackerBehaviour.UpdateTracker(false);
        }

        /// <summary>
        /// Gamepad input only counts when no screen or modal is open, the options screen is closed
        /// and the widget is active in the hierarchy, checked in that order.
        /// </summary>
        private void CheckInput()
        {
            if (Singleton<UIScreenManager>.Instance.CurrentModalScreen != null
                || Singleton<UIScreenManager>.Instance.CurrentScreen != null)
            {
                // There is a UI overlay
                return;
            }

            if (OptionsScreenHelper.IsOptionsScreen())
            {
                // We are on the options screen
                return;
            }

            // Skip when not active
            if (!m_objectiveTrackerBehaviour.gameObject.activeInHierarchy)
            {
                return;  
            }

            GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
            // Forwarded to the same handler that tapping the widget's icon uses.
            if (gamepad.ShowObjectivesUp)
            {
                m_objectiveTrackerBehaviour.OnTapIcon();
            }
        }

        private bool IsMissionRunning
        {
            get
            {
                return Singleton<MissionManager>.Instance.MissionState == global::Mission.EMissionState.InProgress ||
                    Singleton<MissionManager>.Instance.MissionState == global::Mission.EMissionState.Failed ||
                    Singleton<MissionManager>.Instance.MissionState == global::Mission.EMissionState.Success;
            }
        }

        /// <summary>
        /// Idempotent once bound; a widget of another type leaves IsInitialized unset. Excluding
        /// right after Init keeps the tracker hidden until a mission reaches InProgress.
        /// </summary>
        private void Init()
        {
            if (m_objectiveTrackerBehaviour != null)
            {
                return;
            }

            UIBaseBehaviour widget = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
            if (widget != null)
            {
                m_objectiveTrackerBehaviour = widget as UIObjectiveTrackerBehaviour;
                if (m_objectiveTrackerBehaviour != null)
                {
                    m_objectiveTrackerBehaviour.Init();
                    m_objectiveTrackerBehaviour.Exclude();
                    IsInitialized = true;
                }
            }
        }

        /// <summary>
        /// Only the most recently collected objective counts, and its first base objective decides
        /// visibility: with an empty list or HideDescription set, the tracker is hidden and no
        /// phase change happens.
        /// </summary>
        private void OnMissionTrackerChanged()
        {
            bool visible = false;

            var dataList = Singleton<MissionManager>.Instance.MissionTracker.CollectedObjectiveData;
            if (dataList.Count > 0)
            {
                MissionTracker.ObjectiveData data = dataList[dataList.Count - 1];

                visible = !data.ObjectivesBaseData[0].ObjectiveData.HideDescription;
                if (visible)
                {
                    // The phase is keyed by the primary objective ID plus a hash of its modifiers.
                    m_objectiveTrackerBehaviour.ChangePhase(data.PrimaryObjectiveID, data.ComputeModifierHash());
                }
            }

            SetVisible(visible);
            if (visible)
            {
                m_objectiveTrackerBehaviour.UpdateTracker(false);
            }
        }
    }
}
