/*
 * Runs the text overlay of the mission introduction and lets the player skip the introduction.
 * OnSceneLoaded fetches the behaviour and hooks its OnTapScreen. OnMissionLoaded decides IsActive
 * from the mission type and the manager's DoIntroduction flag, then fills in the region text,
 * follows mission state changes and listens for events from the scene's intro animation. The
 * overlay is visible only in the ShowIntroduction state. A ShowUI animation event shows the intro
 * caption, and a screen tap or a gamepad accept or close calls MissionManager.Go to leave the
 * intro.
 */
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Localization;
using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.Network.Missions;
using UnityEngine;

using SolraDor.Utils;
using Assets.Scripts.Database;
using Assets.Scripts.Audio;

namespace Assets.Scripts.Mission.HUD
{
    public class UIMissionIntroduction : UIBase
    {
        private UIMissionIntroductionBehaviour m_missionIntroductionBehaviour;
        /// <summary>
        /// The intro animation's event source, kept so OnMissionUnloaded can unsubscribe from the
        /// same component.
        /// </summary>
        private AnimationEventListener m_listener;
        
        public UIMissionIntroduction()
            : base()
        { }

        #region Properties

        public override bool InitiallyVisible { get { return false; } }
        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.MissionIntroduction; } }
        public override UIBaseBehaviour Details { get { return m_missionIntroductionBehaviour; } }
        
        #endregion

        #region Override Handlers

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            if (!IsActiveOnSceneLoaded)
            {
                return;
            }

            Init();
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();
            IsInitialized = false;

            if (m_missionIntroductionBehaviour != null)
            {
                // Unhooks the tap handler that Init added before the reference is dropped.
                m_missionIntroductionBehaviour.OnTapScreen -= OnTapScreen;
            }
            
            m_missionIntroductionBehaviour = null;
        }

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();

            // Recomputed for each mission: false for Mission_Invalid or when the manager skips the
            // introduction, and the later handlers then return early.
            IsActive = Singleton<UiMain>.Instance.MissionType != EMissionType.Mission_Invalid && Singleton<MissionManager>.Instance.DoIntroduction;

            if (!IsActive)
            {
                return;
            }

            InitLogic();

            Singleton<MissionManager>.Instance.OnMissionStateChanged += OnMissionStateChanged;

            // If the scene has no intro animation object, or the object lacks an
            // AnimationEventListener, no listener is subscribed and no ShowUI event can show the
            // caption.
            GameObject go = CameraStateIntroduction.FindSceneIntroAnimation();

            if (go != null)
            {
                m_listener = go.GetComponent<AnimationEventListener>();

                if (m_listener != null)
                {
                    m_listener.OnEvent += OnAnimationEvent;
                }
            }    
        }

        public override void OnMissionUnloaded()
        {
            // Mirrors OnMissionLoaded: if IsActive was false nothing was subscribed, and the base
            // handler is skipped as well.
            if (!IsActive)
            {
                return;
            }

            base.OnMissionUnloaded();
            
            if (m_listener != null)
            {
                m_listener.OnEvent -= OnAnimationEvent;
            }
            Singleton<MissionManager>.Instance.OnMissionStateChanged -= OnMissionStateChanged;

            SetVisible(false);
        }

        public override void OnMissionEnded()
        {
            base.OnMissionEnded();

            if (!IsActive)
            {
                return;
            }

            SetVisible(false);
        }

        #endregion

        #region Private Methods

        public void Init()
        {
            if (m_missionIntroductionBehaviour != null)
            {
                return;
            }

            UIBaseBehaviour uiBase = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
            if (uiBase != null)
            {
                m_missionIntroductionBehaviour = uiBase as UIMissionIntroductionBehaviour;

                // IsInitialized stays false unless the widget is of this behaviour type, and that
                // also stops InitLogic from calling SetData.
                if (m_missionIntroductionBehaviour != null)
                {
                    m_missionIntroductionBehaviour.OnTapScreen += OnTapScreen;
                    m_missionIntroductionBehaviour.Init();
                    IsInitialized = true;
                }
            }
        }

        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);

            // Input is polled on every frame in every state; OnTapScreen itself ignores it outside
            // ShowIntroduction.
            CheckInput();
        }

        public void InitLogic()
        {
            if (IsInitialized)
            {
               SetData();
            }   
        }

        private void SetData()
        {
            // Chooses the caption: a fixed localized string for control-area missions, the
            // region's localized name for other objective types, and no SetData call for
            // Sandbox_Play.
            MissionDescExt missionDesc = Main.Instance.SceneLoader.CurrentMissionDescription;
            
            if (missionDesc.ObjectiveType == EObjectiveType.NetWar_ControlArea)
            {
                m_missionIntroductionBehaviour.SetData(LocalizationManager.Instance.Get(StringId.SIID_CONTROL_REGION));
            }
            else if (missionDesc.ObjectiveType != EObjectiveType.Sandbox_Play)
            {
                RegionDefinition regionCenter = missionDesc.GetRegionDefinition();

                string displayText = missionDesc.LocaName(regionCenter);

                m_missionIntroductionBehaviour.SetData(displayText);
            }
        }

        public void OnTapScreen()
        {
            // Acts only in the ShowIntroduction state, so taps and button presses before or after
            // the introduction do nothing.
            if (Singleton<MissionManager>.Instance.MissionState != global::Mission.EMissionState.ShowIntroduction)
            {
                return;
            }


            // Both branches call Go and hide the overlay; only an introduction camera state is
            // also told that the introduction was aborted.
            if (AcierCameraController.Instance.CurrentStateType == AcierCameraController.ECameraState.Introduction)
            {
                // The direct cast relies on the Introduction state-type check above.
                CameraStateIntroduction cameraState = (CameraStateIntroduction)AcierCameraController.Instance.CurrentState;

                //Exit the intro
                Singleton<MissionManager>.Instance.Go();

                if (cameraState != null)
                {
                    cameraState.OnAbortedIntroduction();
                }
                
                //hide question
                if (m_missionIntroductionBehaviour != null)
                {
                    m_missionIntroductionBehaviour.Exclude();
                }

            }
            else
            {

                //Exit the intro
                Singleton<MissionManager>.Instance.Go();

                //hide question
                if (m_missionIntroductionBehaviour != null)
                {
                    m_missionIntroductionBehaviour.Exclude();
                }
            }
        }

        private void CheckInput()
        {
            GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
            // Either the accept button or the close button skips the introduction, the same as a
            // screen tap.
            bool tapScreen = gamepad.AcceptDown || gamepad.CloseDown;

            if (tapScreen)
            {
                OnTapScreen();
            }
        }

        private void OnMissionStateChanged(global::Mission.EMissionState _state)
        {
            if (IsActive)
            {
                // Shows the overlay on entering ShowIntroduction and hides it on any other state.
                SetVisible(_state == global::Mission.EMissionState.ShowIntroduction);
            }
        }

        private void OnAnimationEvent(string _desc)
        {
            if (m_missionIntroductionBehaviour != null)
            {
                // Only the ShowUI event is handled. The caption's string ID, alignment, font
                // offset, color and size all come from the Introduction held by the current
                // introduction camera state.
                if (_desc == "ShowUI")
                {
                    CameraStateIntroduction cameraState = AcierCameraController.Instance.CurrentState as CameraStateIntroduction;
                    Introduction intro = cameraState.Introduction;

                    if (intro != null)
                    {
                        m_missionIntroductionBehaviour.ShowIntroductionText(intro.UILocaStringID, intro.UIAlignment, intro.UIFontOffset, intro.UIFontColor, intro.UIFontSize);
                    }
                } 
            }
        }
        #endregion
    }
}
