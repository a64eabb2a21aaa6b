/*
 * Shows the end-of-mission result screen and routes its next-mission, return-to-Animus and retry
 * buttons to the mission helper. Init runs on scene load. It looks up the result widget,
 * subscribes to its three tap events and keeps it hidden. OnMissionEnded does not show the screen
 * directly: it starts a short timer, and UpdateFrame fills in the data and reveals the screen once
 * the timer drops below zero. While the widget is active, it claims every tap and screen position,
 * and OnSceneUnload unsubscribes and drops the widget so the next scene can initialise again.
 */
using Assets.Scripts.Audio;
using AcierProtocol;
using Assets.Scripts.UI.Screens.Popup.AppRatingPopup;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.Screens.Popup.FriendHirelingPopup;
using AcierProtocol;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Ingame.Behaviours.Skills;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Messenger;
using UnityEngine;

namespace Assets.Scripts.Mission.HUD
{
    public class UIMissionResult : UIBase
    {
        #region Properties

        /// <summary>
        /// Tutorial missions use the TutorialResult widget and all others use MissionResult, so
        /// Init finds the right widget only if the current mission description is already set when
        /// it runs.
        /// </summary>
        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get
            {
                if (Main.Instance.SceneLoader.CurrentMissionDescription.ObjectiveType == EObjectiveType.Tutorial)
                {
                    return UIScreenWidgetManager.EUiScreenWidget.TutorialResult;
                }
                return UIScreenWidgetManager.EUiScreenWidget.MissionResult;
            }
        }

        public override Assets.Scripts.UI.Ingame.Behaviours.UIBaseBehaviour Details
        {
            get { return m_missionResultBehaviour; }
        }

        public override bool InitiallyVisible
        {
            get { return false; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Any tap counts as handled while the result widget is active in the hierarchy, wherever
        /// it landed.
        /// </summary>
        public override bool Tap(TapEvent _gesture)
        {
            return m_missionResultBehaviour != null && m_missionResultBehaviour.gameObject.activeInHierarchy;
        }

        public override bool IsOnUi(Vector2 _position)
        {
            return m_missionResultBehaviour != null && m_missionResultBehaviour.gameObject.activeInHierarchy;
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            // Only screens flagged active on scene load look up and wire the widget here.
            if (!IsActiveOnSceneLoaded)
            {
                return;
            }

            Init();
        }

        public override void OnSceneUnload()
        {
            // Unsubscribing before clearing the reference matters because Init returns early while
            // the reference is set; clearing it lets the next scene's Init subscribe again without
            // doubling the handlers.
            IsInitialized = false;

            if (m_missionResultBehaviour != null)
            {
                m_missionResultBehaviour.OnNextMissionTapped -= OnTapNextMission;
                m_missionResultBehaviour.OnReturnToAnimusTapped -= OnTapReturnToAnimus;
                m_missionResultBehaviour.OnRetryTapped -= OnTapRetry;
            }

            m_missionResultBehaviour = null;
        }
        
        public override void OnMissionUnloaded()
        {
            if (!IsActive)
            {
                return;
            }

            base.OnMissionUnloaded();

            // Clearing the pending flag stops a result screen from appearing after the mission has
            // already unloaded.
            m_isWaitingForEndMission = false;
            m_showScreenDelayTimer = 0;
        }

        public override void OnMissionEnded()
        {
            base.OnMissionEnded();

            if (!IsActive)
            {
                return;
            }

            if (m_missionResultBehaviour != null)
            {
                // We can't display the confirm screen here. Theses events are launch at EndMission()
                // the End mission debrief can be called AFTER the end mission

                // We have to wait that we receive endMission debrief
                m_showScreenDelayTimer = 0.1f;
                // For example, at about 60 frames per second UpdateFrame subtracts roughly 0.0167
                // each frame, so the screen appears after six or seven frames.
                m_isWaitingForEndMission = true;
            }
        }
               
        #endregion

        #region Screen methods

        /// <summary>
        /// Calling this again does nothing once a widget is held. If the widget is missing or is
        /// not a UIBaseResultBehaviour, the reference stays null, IsInitialized stays false, and a
        /// later call tries again.
        /// </summary>
        public void Init()
        {
            if (m_missionResultBehaviour != null)
            {
                return;
            }

            var behaviour = SolraDor.Utils.Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
            if (behaviour != null)
            {
                m_missionResultBehaviour = behaviour as UIBaseResultBehaviour;
                if (m_missionResultBehaviour != null)
                {
                    m_missionResultBehaviour.Init();
                    m_missionResultBehaviour.OnNextMissionTapped += OnTapNextMission;
                    m_missionResultBehaviour.OnReturnToAnimusTapped += OnTapReturnToAnimus;
                    m_missionResultBehaviour.OnRetryTapped += OnTapRetry;

                    // The widget stays hidden until UpdateFrame has filled it with the mission
                    // outcome.
                    SetVisible(false);
                    IsInitialized = true;
                }
            }
        }

        public void OnTapNextMission()
        {
            PlayTapSound();
            UIMissionHelper.PlayNextMission();
        }

        public void OnTapReturnToAnimus()
        {
            PlayTapSound();

            CallToActionPopup.RecordMissionData();
            // Stores whether the mission succeeded; any state other than Success counts as a
            // failure.
            AppRatingPopup.LastMissionWasSuccess = SolraDor.Utils.Singleton<MissionManager>.Instance.MissionState == global::Mission.EMissionState.Success;
            UIMissionHelper.GoToAnimus();
        }

        /// <summary>
        /// Re-arms the delayed show path as if the mission had just ended. This only has an effect
        /// while the screen is active and holds a widget.
        /// </summary>
        public void OnTapReloadeUI()
        {
            OnMissionEnded();
        }

        public void OnTapRetry()
        {
            PlayTapSound();

            // Hireling data is reset and mission data recorded before the retry request.
            FriendHirelingPopup.ResetMissionData();
            CallToActionPopup.RecordMissionData();
            UIMissionHelper.RetryMission();
        }

        #endregion        

        #region Behaviour methods

        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);

            // Delay at end of mission
            if (m_isWaitingForEndMission && m_showScreenDelayTimer < 0)
            {
                // Stop recording the last part of the mission
                if (EveryplayManager.IsRecording)
                {
                    EveryplayManager.StopRecording(false);
                }                
                m_isWaitingForEndMission = false;
                // With waiting cleared, the decrement below stops, so the timer stays at -1 until
                // OnMissionEnded arms it again.
                m_showScreenDelayTimer = -1;

                // The data is set before the screen is made visible, so it never appears empty.
                SetData();
                SetVisible(true);
            }
            else if (m_missionResultBehaviour != null &&
                     m_missionResultBehaviour.gameObject.activeSelf)
            {
                // The per-frame refresh runs only while the widget's own object is active, and
                // only on frames where it is not being revealed.
                m_missionResultBehaviour.UpdateScreen();
            }

            // The countdown comes after the check, so the reveal happens on the frame after the
            // timer crosses zero.
            if (m_isWaitingForEndMission)
            {
                m_showScreenDelayTimer -= _deltaTime;
            }
        }

        public void SetMissionReward(MissionReward _missionReward)
        {
            if (m_missionResultBehaviour != null)
            {
                m_missionResultBehaviour.SetMissionRewards(_missionReward);
            }
        }

        public override void SetVisible(bool _value)
        {           
			if (m_missionResultBehaviour != null)
            {
                m_missionResultBehaviour.SetVisibility(_value);
            }
        }       

        /// <summary>
        /// Call this only after Init has found the widget, because the reference is used here
        /// without a null check.
        /// </summary>
        public void SetOldUserProfile(UserProfile profile)
        {
            m_missionResultBehaviour.SetOlduserProfile(profile);
        } 

        /// <summary>
        /// Notifies the audio event manager of the exit before hiding the screen.
        /// </summary>
        public void Exclude()
        {
            AudioManager.Instance.EventManager.OnResultScreenExit();
            SetVisible(false);
        }        
           
        private void SetData()
        {
            // Victory means exactly the Success state; every other mission state is shown as a
            // defeat.
            bool isVictory = SolraDor.Utils.Singleton<MissionManager>.Instance.MissionState == global::Mission.EMissionState.Success;
            m_missionResultBehaviour.SetMissionData(isVictory, Main.Instance.SceneLoader.CurrentMissionDescription);

            EntityId playerId = SolraDor.Utils.Singleton<UiMain>.Instance.LogicInterface.PlayerId;
            m_missionResultBehaviour.UpdatePlayerPortrait(playerId);
        }
                
        private void PlayTapSound()
        {
            // A new handle is created for each tap and loaded before playing; its stop strategy
            // unloads it once playback finishes.
            IAudioHandle audioHandle = AudioManager.Instance.CreateHandle(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_accept, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadAll);
            audioHandle.Load();
            audioHandle.Play();
        }

        #endregion

        #region members

        private UIBaseResultBehaviour m_missionResultBehaviour;

        private bool m_isWaitingForEndMission = false;
        /// <summary>
        /// This holds the seconds left before the reveal while waiting; it is set to -1 after the
        /// screen has been shown.
        /// </summary>
        private float m_showScreenDelayTimer = 0;

        #endregion
    }
}
