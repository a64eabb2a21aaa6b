/*
 * Routes one back-key press to exactly one handler, trying them in a fixed order. The order is:
 * ignore the press until a mission description exists, then a modal popup, the topmost info popup,
 * tutorial handling, the newest registered GenericAndroidBackKeyHandler, the in-game options
 * toggle, and finally a per-screen switch. Each handler that acts ends the chain by returning. The
 * switch either changes screen, restores the mission screen from history, forwards to the screen's
 * own UIScreenChild, or asks to quit. Most paths play the shared back/cancel sound, and the
 * in-game paths also pause or unpause the Timer.
 */
using Assets.Scripts.UI.ScreenManager;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.Screens.Popup;
using UserConfirmationPopup = Assets.Scripts.UI.Screens.Popup.UserConfirmationPopup;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.State;
using Mission;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Mission;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// This class is implementing an application-wide handling for the generic back button of android.
    /// </summary>
    public class GenericAndroidBackKey
    {
        /// <summary>
        /// Set to true whenever the quit confirmation is opened; cleared when HandlePopUp hides a
        /// modal and when the quit popup's continue button is pressed.
        /// </summary>
        public static bool IsExitPopupShown = false;

        public static void HandleBackKey()
        {
            // Until the scene loader holds a current mission description, the key is swallowed
            // with no action at all.
            if (Main.Instance.SceneLoader.CurrentMissionDescription == null)
            {
                return;
            }

            UIScreen currentScreen = Singleton<UIScreenManager>.Instance.CurrentScreen;
            
            // inGame is simply the negation of SceneLoader.InAnimus; it gates the options-menu
            // toggle below and the revive/timer handling in HandlePopUp.
            bool inGame = !Main.Instance.SceneLoader.InAnimus;

            // A modal screen wins over everything else, and the key counts as handled even when
            // HandlePopUp decides not to close it (loading overlay, tutorial, revive popups).
            if (Singleton<UIScreenManager>.Instance.CurrentModalScreen != null)
            {
                HandlePopUp(inGame);
                return;
            }

            // During a tutorial step HandleInfoPopup returns false, so info popups fall through to
            // the tutorial handling instead.
            if (HandleInfoPopup())
            {
                return;
            }

            if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.GetIsATutorialStepActive())
            {
                // A false result (settings-type screens) lets the press continue to the generic
                // handlers and the screen switch below.
                bool returnValue = HandleScreensInTutorial(currentScreen, inGame);
                if (returnValue)
                {
                    return;
                }
            }

            // handle screen specific back key pressings

            if (HandleGenericBackButtonForPopups())
            {
                return;
            }
            
            // The && short-circuits, so ToggleOptionsMenu is never evaluated outside the game and
            // its pausing side effects cannot happen there.
            if ( inGame && ToggleOptionsMenu() )
            {
                return;
            }
            
            if (currentScreen == null)
            {
                return;
            }

            // No default case: screens not listed here get no reaction and no sound.
            switch (currentScreen.ScreenId)
            {
                // The news feed acts as the top-level screen, so back here offers to quit the
                // application.
                case EScreenID.NewsFeedScreen:
                    ShowExitConfirmation();
                    break;
                case EScreenID.Mission:
                    DispactCallToGenericHandeller(EScreenID.Mission);
                    break;
                case EScreenID.MissionHireling:
                    // The hireling screen always returns straight to the Mission screen, without
                    // consulting history the way LoadMissionScreen does.
                    ChangeScreen(EScreenID.Mission);
                    break;

                case EScreenID.AssassinSelection:
                case EScreenID.SocialSelectionScreen:
                case EScreenID.CodexScreen:
                    // These screens go back to whichever campaign-group mission screen and submenu
                    // were visited last.
                    LoadMissionScreen();
                break;

                case EScreenID.AssassinSkillTree:
                case EScreenID.AssassinCreation:
                case EScreenID.AssasinStats:
                case EScreenID.UIDecrytionScreen :
                case EScreenID.InventoryScreen :

                 // Every assassin sub-screen in this group returns to AssassinSelection.
                 ChangeScreen(EScreenID.AssassinSelection);
                break;

                case EScreenID.AssassinSkillWheel:
                    DispactCallToGenericHandeller(EScreenID.AssassinSkillWheel);
                break;

                case EScreenID.ShopScreen:
                    DispactCallToGenericHandeller(EScreenID.ShopScreen);
                break;

                case EScreenID.EventProgressionScreen:
                    DispactCallToGenericHandeller(currentScreen.ScreenId);
                    break;
                

                case EScreenID.FriendsListScreen:
                case EScreenID.MailScreen:
                case EScreenID.InviteFriendsScreen:
                case EScreenID.LeaderboardScreen:
                    DispactCallToGenericHandeller(currentScreen.ScreenId);
                    break;

                case EScreenID.AchievementsScreen :
                    ChangeScreen(EScreenID.SocialSelectionScreen);
                    break;

                // These same IDs are also the ones HandleScreensInTutorial passes through, so
                // settings screens behave the same inside and outside a tutorial.
                case EScreenID.OptionsMenu:
                case EScreenID.SoundMenu:
                case EScreenID.ControlsMenu:
                case EScreenID.GeneralSettingsMenu:
                case EScreenID.SupportScreen:
                case EScreenID.CreditsScreen:
                case EScreenID.GamepadScreen:
                    DispactCallToGenericHandeller(currentScreen.ScreenId);
                    break;
            }

        }

        /// <summary>
        /// Changes the screen and simulates an Audio event while navigation
        /// </summary>
        /// <param name="_screenID">Screen to change</param>
        private static void ChangeScreen(EScreenID _screenID)
        {
            // A fresh UITweenHandle is passed for every change; the back sound is played after the
            // change has been requested.
            Singleton<UIScreenManager>.Instance.ChangeScreen(_screenID, new UITweenHandle());
            AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
        }

        /// <summary>
        /// Invokes the back key handling of the given screen.
        /// 
        /// As each screen have different nested navigation components,
        /// we need to query them for the UIScreenChild whose back key method is called.
        /// 
        /// </summary>
        /// <param name="_screenID">The screen to get the UIScreenChild Component from.</param>
        private static void DispactCallToGenericHandeller(EScreenID _screenID)
        {
            // The screen is looked up by ID, so this works even when the ID passed in is a fixed
            // value rather than the current screen's.
            UIScreen screen = Singleton<UIScreenManager>.Instance.GetScreen(_screenID);

            // soundmenu could be relatively deep in the screen hierarchy, so we need to search more intensively
            // for the correct UIScreenChild instance
            UIScreenChild screenChild = null;
            if (_screenID == EScreenID.SoundMenu) 
            {
                // GetComponentInChildren returns the first match in a depth-first search of the
                // hierarchy, so a generic UIScreenChild search could hit a different child before
                // the sound menu's own navigation.
                screenChild = screen.GetComponentInChildren<SoundMenuNavigation>();
            }
            else 
            {
                screenChild = screen.GetComponentInChildren<UIScreenChild>();
            }

            // This relies on the screen containing a UIScreenChild; a null result would throw here
            // before any sound is played.
            screenChild.OnBackKey();
            AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
        }

        /// <summary>
        /// Loads the mission screen based on the SubMenu type selected.
        /// </summary>
        public static  void LoadMissionScreen()
        {
            // These defaults are used when no campaign-group history exists: the Campaigns submenu
            // on the Mission screen.
            MissionSelectionManager.EMissionMenu missionSubMenu = MissionSelectionManager.EMissionMenu.Campaigns;
            EScreenID missionScreenID = EScreenID.Mission;
            UIScreenHistoryDetails.EUIScreenGroups missionScreenGroup = UIScreenHistoryDetails.EUIScreenGroups.CampaignMission;

            // If an entry is found, both the submenu type and the screen ID come from it, so back
            // returns to the exact screen and menu last visited in that group.
            UIScreenHistoryDetails.ScreenHistory history = Singleton<UIScreenManager>.Instance.LastScreenHistory.GetLastScreenByScreenGroup(missionScreenGroup);
            if (history != null)
            {
                missionSubMenu = history.MenuType;
                missionScreenID = history.ScreenId;
            }
            // The submenu type is written before the screen change, so it is already in place when
            // the new screen is requested.
            Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType =  missionSubMenu;
            ChangeScreen(missionScreenID);
        }   
        
        private static bool HandleGenericBackButtonForPopups()
        {
            // Handlers add themselves in OnEnable and remove themselves in OnDisable, so the last
            // entry is the most recently enabled one and is treated as the topmost.
            int closeButtonForGenericBackButtonHandlerCount = GenericAndroidBackKeyHandler.CloseButtonsForGenericBackButtonList.Count;
            if (closeButtonForGenericBackButtonHandlerCount > 0)
            {
                // Close only clicks the handler's button proxy when one is assigned; without it
                // nothing closes, but the press is still consumed and the sound still plays.
                GenericAndroidBackKeyHandler.CloseButtonsForGenericBackButtonList[closeButtonForGenericBackButtonHandlerCount - 1].Close();
                AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
                return true;
            }

            return false;
        }
        private static bool HandleInfoPopup()
        {
            // Info popups are left untouched while a tutorial step is active, so tutorial-specific
            // handling decides instead.
            if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.GetIsATutorialStepActive())
            {
                return false;
            }

            int currentInfoPopupCount = UIInfoPopup.InfoPopupInstanceList.Count;

            if (currentInfoPopupCount > 0)
            {
                // The last list entry is treated as the popup currently on top.
                UIInfoPopup currentShownInfoPopup = UIInfoPopup.InfoPopupInstanceList[currentInfoPopupCount - 1];
                if (!currentShownInfoPopup.IsCloseButtonShown)
                {
                    //Infopopup without close button is not closed here. We just need to block the back button to avoid duplicate popup.
                    return true;
                }

                currentShownInfoPopup.Close();
                AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
                return true;
            }

            return false;
        }

        private static bool HandleScreensInTutorial(UIScreen _currentScreen, bool _inGame)
        {
            // With no current screen during a tutorial, the press is consumed and nothing happens.
            if (_currentScreen == null)
            {
                return true;
            }

            bool handled = false;
            switch (_currentScreen.ScreenId)
            {
                case EScreenID.AssassinCreation:
                    //closing popup, go back to previous screen.
                    ChangeScreen(EScreenID.AssassinSelection);
                    handled = true;
                    break;
                case EScreenID.OptionsMenu:
                case EScreenID.SoundMenu:
                case EScreenID.ControlsMenu:
                case EScreenID.GeneralSettingsMenu:
                case EScreenID.SupportScreen:
                case EScreenID.CreditsScreen:
                case EScreenID.GamepadScreen:
                    // Settings-type screens are not handled here; the false result sends them
                    // through the normal handlers and the screen switch.
                    handled = false;
                    break;
                default:
                    // Every other screen, the default case, answers back with the quit
                    // confirmation while a tutorial step is active.
                    GenericAndroidBackKey.IsExitPopupShown = true;
                    ShowExitConfirmation();
                    handled = true;
                    break;
            }
            return handled;
        }

        private static void HandlePopUp(bool _inGame)
        {
            // Back presses are ignored entirely while the loading overlay is the current screen.
            if (Singleton<UIScreenManager>.Instance.CurrentScreenId == EScreenID.LoadingOverlay)
            {
                return;
            }

            UIScreen currentModalScreen = Singleton<UIScreenManager>.Instance.CurrentModalScreen;

            // Popups over the account creation screen have their own handling and are checked
            // before the tutorial and in-game rules.
            if (HandleAccCreationScreenPopup())
            {
                return;
            }
            //Blocking back button event during the Tutorial, avoiding to close the popup unless Exit popup configuration.
            if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.GetIsATutorialStepActive() &&
                (currentModalScreen as UIPopup).CurrentContentType != UIPopup.EContentType.UserConfirmation)
            {
                return;
            }

            if (_inGame)
            {
                UIPopup popup = (currentModalScreen as UIPopup);
                // Revive popups cannot be dismissed with the back key during gameplay.
                if (popup.CurrentContentType == UIPopup.EContentType.RevivePlayer 
                    || popup.CurrentContentType == UIPopup.EContentType.RevivePlayerWithVideo)
                {
                    return;
                }

                UIScreen optionsScreen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.OptionsMenu);
                // The timer is only resumed when the options menu is not active, so closing a
                // popup that sits over the options menu leaves the game paused.
                if (!optionsScreen.Active)
                {
                    SolraDor.Utils.Singleton<Timer>.Instance.Unpause();
                }
            }


            // The flag is cleared for any modal closed this way, since that modal may be the quit
            // confirmation itself.
            GenericAndroidBackKey.IsExitPopupShown = false;
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
            AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
        }

        /// <summary>
        /// Handles backKey events in the account creation screen.
        /// </summary>
        /// <returns><c>true</c>, if popup for <c>AccountCreationScreen</c> was handled, otherwise <c>false</c>.</returns>
        private static bool HandleAccCreationScreenPopup()
        {

            if (null ==  Singleton<UIScreenManager>.Instance.CurrentScreen)
            {
                return false;
            }
            if (Singleton<UIScreenManager>.Instance.CurrentScreen.ScreenId == EScreenID.AccountCreation)
            {
                UIScreen currentModalScreen = Singleton<UIScreenManager>.Instance.CurrentModalScreen;
                // For the remember popup, the account creation screen runs its own back logic
                // first, and only then is the popup hidden.
                if ((currentModalScreen as UIPopup).CurrentContentType == UIPopup.EContentType.RememberPopup)
                {
                    UIScreen screen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.AccountCreation);

                    AccountCreationScreen accountCreationScreen =
                        screen.GetComponentInChildren<AccountCreationScreen>();

                    accountCreationScreen.OnBackKey();
                    Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                    AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
                    return true;
                }
                else if ((currentModalScreen as UIPopup).CurrentContentType == UIPopup.EContentType.ThirdPartyAccount)
                {
                    // The third-party account branch only invokes the FacebookManager.OnBackKey
                    // delegate when it has subscribers; it does not hide the popup itself, yet
                    // still reports the press as handled.
                    if (FacebookManager.OnBackKey != null)
                    {
                        FacebookManager.OnBackKey();
                    }
                    AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// Handles the back key event to toggle the options menu. 
        /// 
        /// Only pauses the game if state is InProgress.
        /// 
        /// </summary>
        /// <returns>true when option menu should be shown and the event handled, otherwise false</returns>
        private static bool ToggleOptionsMenu()
        {
            // Outside an in-progress mission this returns false, so the press reaches the screen
            // switch.
            if (SolraDor.Utils.Singleton<MissionManager>.Instance.MissionState != EMissionState.InProgress)
            {
                return false;
            }

            // For the mission named tutorial_0001, back shows the quit confirmation instead of the
            // options menu. It returns true even when the timer is already paused, so repeated
            // presses are swallowed without opening a second popup.
            if (SolraDor.Utils.Singleton<MissionManager>.Instance.MissionMain.name == "tutorial_0001")
            {
                if (!SolraDor.Utils.Singleton<Timer>.Instance.IsPaused())
                {
                    SolraDor.Utils.Singleton<Timer>.Instance.Pause(Timer.EPauseState.PopUp);
                    ShowExitConfirmation();
                }
                return true;
            }

            // When the timer is already paused, for example with the options menu open, this
            // returns false and the press falls through to the screen switch, which lets
            // OptionsMenu forward it to its own UIScreenChild.
            if (SolraDor.Utils.Singleton<Timer>.Instance.IsPaused() == false)
            {
                // The timer is paused with PopUp state before the options menu is pushed, so the
                // game is frozen while the menu is open.
                SolraDor.Utils.Singleton<Timer>.Instance.Pause(Timer.EPauseState.PopUp);

                UIScreen optionsMenu = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.OptionsMenu);
                Singleton<UIScreenManager>.Instance.PushScreen(optionsMenu);
                AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Shows the exit confirmation popup with QUIT and CONTINUE buttons.
        /// </summary>
        public static void ShowExitConfirmation()
        {

            // The popup has no close button, so one of its two buttons must be chosen: the left
            // normal button quits, and the right suggested button continues.
            PopUpConfiguration popupConfiguration = new PopUpConfiguration
            {
                 Heading = LocalizationManager.Instance.Get(StringTableIds.popup_askQuitGameHeading),
                    Aligntarget = UIPopup.EContentAlignTarget.Heading,
                    ShowCloseButton = false,
                 Data = new UserConfirmationPopup.UserConfirmationContent.ConfirmationData()
                    {
                     Description = LocalizationManager.Instance.Get(StringTableIds.popup_askQuitGameMsg)
                    },
                    Buttons = new PopUpButtonConfiguration[]
                    {
                        new PopUpButtonConfiguration
                             {
                                   ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                                   Label = LocalizationManager.Instance.Get(StringTableIds.popup_askQuitGameLeftBtnLabel),
                                   OnButtonPressed = _ => {
                                       // Choosing this button exits the application through
                                       // UIUtil.QuitApplication.
                                       UIUtil.QuitApplication();
                            
                                   }
                               },
                               new PopUpButtonConfiguration
                               {
                                     ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                                     Label = LocalizationManager.Instance.Get(StringTableIds.popup_askQuitGameRightBtnLabel),
                                     OnButtonPressed = _ =>
                                     {
                                         // The continue button clears the flag and hides the
                                         // popup. It then sets the timer's pause state to None
                                         // only if the timer reports being paused.
                                         GenericAndroidBackKey.IsExitPopupShown = false;
                                         Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                                         if (SolraDor.Utils.Singleton<Timer>.Instance.IsPaused())
                                         {
                                             SolraDor.Utils.Singleton<Timer>.Instance.Pause(Timer.EPauseState.None);
                                         }
                                     }
                             }
                    }
            };
            // The flag is set before the popup is shown, which matches the assignment made just
            // before this call in HandleScreensInTutorial.
            GenericAndroidBackKey.IsExitPopupShown = true;
            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popupConfiguration);
            AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
        }


    }

}
