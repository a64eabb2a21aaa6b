/*
 * Drives a HUD bar that reacts to CombatKillTokenUiEvent messages and shows or hides itself each
 * frame. OnSceneLoaded fetches and resets the bar behaviour. OnMissionLoaded then subscribes to
 * the logic interface, marks the widget initialized and shows the bar, so the scene step must run
 * first. While the mission is in progress, UpdateFrame lets the behaviour's UpdateProgress decide
 * visibility. The outro hides and excludes the bar, and scene unload drops the subscription and
 * the behaviour reference.
 */
using Assets.Scripts.Mission.UI;
using SolraDor.Utils;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI;


namespace Assets.Scripts.Mission.HUD
{
    public class UIKillTokenBar : UIBase
    {
        private UIKillTokenBarBehavior m_barBehaviour = null;

        public UIKillTokenBar()
            : base()
        { }

        #region Properties

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.KillTokenBar; } }

        public override UIBaseBehaviour Details { get { return m_barBehaviour; } }

        /// <summary>
        /// Reported to the base as visible from the start; during the mission UpdateFrame hides the
        /// bar on any in-progress frame where UpdateProgress returns false.
        /// </summary>
        public override bool InitiallyVisible { get { return true; } }
        #endregion

        #region Scene Event Handlers

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            if (!IsActiveOnSceneLoaded)
            {
                return;
            }

            Init();
        }

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();

            if (!IsActive)
            {
                return;
            }

            InitLogic();
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();

            // Matches InitLogic, which adds the listener only when a behaviour exists; the UiMain
            // checks cover an unload after the singleton or its interface is gone.
            if ((m_barBehaviour != null) && (Singleton<UiMain>.Instance != null) && (Singleton<UiMain>.Instance.LogicInterface != null))
            {
                Singleton<UiMain>.Instance.LogicInterface.RemoveListener<CombatKillTokenUiEvent>(OnCombatKillTokenUiEvent);
            }
            m_barBehaviour = null;
        }

        private void OnCombatKillTokenUiEvent(CombatKillTokenUiEvent _event)
        {
            m_barBehaviour.OnCombatKillTokenUiEvent(_event);
        }

        /// <summary>
        /// Unlike OnMissionOutroStarted, the activity check runs before the base call, so an
        /// inactive widget skips the base unload too. An active one is hidden and needs InitLogic
        /// again before it counts as initialized.
        /// </summary>
        public override void OnMissionUnloaded()
        {
           if (!IsActive)
           {
              return;
           }

            base.OnMissionUnloaded();

            SetVisible(false);

            IsInitialized = false;
        }
        #endregion
        #region Gameplay Event Handlers

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();

            if (!IsActive)
            {
                return;
            }

            SetVisible(false);

            if (m_barBehaviour != null)
            {
                // Exclude follows the hide; once the mission state leaves InProgress, UpdateFrame
                // stops toggling the bar.
                m_barBehaviour.Exclude();
            }
        }

        #endregion

        #region Visibility

        public override void OnUIAlignmentChanged(bool _isRightHanded)
        {
            base.OnUIAlignmentChanged(_isRightHanded);

            if (m_barBehaviour != null)
            {
                m_barBehaviour.OnUIAlignmentChanged(_isRightHanded);
            }
        }
        #endregion

        #region Update

        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);

            // Outside InProgress the bar's visibility is left as it is.
            if (m_barBehaviour == null || (Singleton<MissionManager>.Instance.MissionState != global::Mission.EMissionState.InProgress))
            {
                return;
            }

            // UpdateProgress returns whether the bar should show. SetVisible runs only when that
            // differs from the current IsVisible, so it is not repeated every frame.
            bool visible = m_barBehaviour.UpdateProgress();
            if (visible)
            {
                if (!m_barBehaviour.IsVisible)
                {
                    SetVisible(true);
                }
            }
            else
            {
                if (m_barBehaviour.IsVisible)
                {
                    SetVisible(false);
                }
            }
        }
        #endregion

        #region Private Methods

        protected void Init()
        {
            // Prevents a second fetch and Reset if the scene load runs again while the behaviour
            // is still held.
            if (m_barBehaviour != null)
            {
                return;
            }

            UIBaseBehaviour uiBase = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
            if (uiBase != null)
            {
                m_barBehaviour = uiBase as UIKillTokenBarBehavior;
                m_barBehaviour.Reset();
            }
        }

        protected void InitLogic()
        {
            if (m_barBehaviour == null)
            {
                return;
            }
            // Must follow Init: the listener forwards events to m_barBehaviour, which this method
            // has just checked is set.
            Singleton<UiMain>.Instance.LogicInterface.AddListener<CombatKillTokenUiEvent>(OnCombatKillTokenUiEvent);
            IsInitialized = true;
            m_barBehaviour.Show();
        }
        #endregion

    }
}
