/*
 * Drives the HUD pause button: it binds to the pause widget and handles taps and the gamepad pause
 * button. Once the intro mission is completed, a tap opens or closes the options menu; before that
 * it toggles sound mute. After every tap UpdateButtonState redraws the button to match. When the
 * mission ends, the options menu's remembered pause state is set to None and the menu is closed.
 * On scene unload the tap handler is detached.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.HUD
{
    public class UIPause : UIBase
    {
        private UIPauseBehaviour m_pauseBehaviour;
        
        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.Pause; }
        }
        
        public override UIBaseBehaviour Details
        {
           get
           {
               return m_pauseBehaviour;
           }
        }
        
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            
            if (!IsActiveOnSceneLoaded)
                return;
            
            Init();
        }
        
        public override void OnMissionEnded()
        {
	        // The PreviousPauseState is set to None before OptionsScreenHelper.Close runs, and the
	        // base handler runs last.
	        UIScreen optionsScreen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.OptionsMenu);
	        if (optionsScreen != null)
	        {
		        OptionsMenuNavigation optionNavigation = optionsScreen.GetComponentInChildren<OptionsMenuNavigation>();
		        if(optionNavigation != null)
				{
					optionNavigation.PreviousPauseState = Timer.EPauseState.None;
				}
	        }

	        OptionsScreenHelper.Close();

			base.OnMissionEnded();
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();
            
            IsInitialized = false;

            // Detaches the tap handler before dropping the widget, so the old widget no longer
            // calls OnTapPause.
            if (m_pauseBehaviour != null)
            {
                m_pauseBehaviour.OnTapPause -= OnTapPause;
            }
            m_pauseBehaviour = null;
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();
            
            if (!IsActive)
                return;
            
            // Excludes the widget only when this subsystem is active.
            if (m_pauseBehaviour != null)
            {
                m_pauseBehaviour.Exclude();
            }
        }
        
        public void Init()
        {
            // Idempotent while a widget is bound.
            if (m_pauseBehaviour != null)
                return;

            UIBaseBehaviour widgetByType = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);

            if (widgetByType != null)
            {
                m_pauseBehaviour = widgetByType as UIPauseBehaviour;

                // If the widget has the wrong type, Init returns before IsInitialized and
                // SetVisible run.
                if (m_pauseBehaviour == null)
                    return;

                m_pauseBehaviour.OnTapPause += OnTapPause;

                UpdateButtonState();
            }

            // Also reached when no widget was found, so the subsystem counts as initialized and
            // hidden without a button.
            IsInitialized = true;


            SetVisible(false);
        }

        public override void UpdateFrame(float _deltaTime)
        {
            // Does not call base.UpdateFrame. While the player is dead the menu is deactivated
            // every frame, and gamepad input is ignored.
            if(PlayerHelper.IsDead)
            {
                //Safecheck to close the pause menu if player is Dead
                OptionsScreenHelper.DeactivateMenu();
            }
            else
            {
				GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
				if (gamepad.PauseDown)
				{
					UIScreen optionsScreen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.OptionsMenu);
					// The gamepad pause button toggles only when the options screen is already
					// open or the pause button can be hit by the gamepad collider check.
					if (optionsScreen.Active || (m_pauseBehaviour != null && UIGamepadHandler.CanHitCollider(m_pauseBehaviour.gameObject)))
					{
						OnTapPause();
					}
				}
            }
        }

        private void UpdateButtonState()
        {
            if (m_pauseBehaviour == null)
                return;

            // After the intro mission the button opens options; before that it is a sound toggle
            // drawn as on when sound is not muted.
            if (Scripts.UI.Utils.Extensions.EntitlementExtensions.HasCompletedIntroMission())
            {
                m_pauseBehaviour.SetToOptionButton();
            }
            else
            {
                m_pauseBehaviour.SetToSoundButton(!SoundMenuNavigation.IsMute);
            }
        }

        public void OnTapPause()
        {
            // Taps are ignored once the mission has succeeded or failed.
            if (Singleton<MissionManager>.Instance.MissionState == global::Mission.EMissionState.Success || Singleton<MissionManager>.Instance.MissionState == global::Mission.EMissionState.Failed)
            {
                return;
            }

            if (EntitlementExtensions.HasCompletedIntroMission())
            {
                UIScreen optionsScreen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.OptionsMenu);
                if(!optionsScreen.Active)
                {
                    OptionsScreenHelper.ActivateMenu();
                }
                else
                {
                    OptionsScreenHelper.DeactivateMenu();
                }
            }
            else
            {
                // Toggle sound mute when Sound button is clicked outside of accepted game mode (e.g. before mission is unlocked)
                bool isMute = SoundMenuNavigation.IsMute;
                SoundMenuNavigation.IsMute = !isMute;
            }

            // Redrawn after every handled tap so the sound icon follows the new mute state.
            UpdateButtonState();
        }
    }
}
