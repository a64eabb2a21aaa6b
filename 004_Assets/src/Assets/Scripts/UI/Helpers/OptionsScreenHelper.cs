/*
 * Opens, deactivates and closes the options screens through UIScreenManager, treating every screen
 * listed in OptionScreenIds as an options screen. ActivateMenu pushes the requested screen and,
 * when it has an OptionsMenuNavigation and the scene is not in the Animus, pauses the timer for
 * the options. It stores the earlier pause state on that navigation component for later restoring.
 */
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Helpers
{
    public class OptionsScreenHelper
    {
        /// <summary>
        /// IsOptionsScreen searches this list, so a screen added here blocks ActivateMenu while it
        /// is current and can be popped by Close.
        /// </summary>
        public static EScreenID[] OptionScreenIds =
        {
            EScreenID.OptionsMenu,
            EScreenID.SoundMenu,
            EScreenID.ControlsMenu,
            EScreenID.TutorialMenu,
            EScreenID.NotificationsMenu,
            EScreenID.AccountMenu,
            EScreenID.GeneralSettingsMenu,
            EScreenID.SupportScreen,
            EScreenID.CreditsScreen,
            EScreenID.GamepadScreen
        };

        public static void ActivateMenu()
        {
            ActivateMenu(EScreenID.OptionsMenu);
        }
        
        public static void ActivateMenu(EScreenID _screenId)
        {
            // Refuses to stack a second options screen over one already current, and refuses while
            // the download screen is fully visible.
            if (IsOptionsScreen() || UIDownloadScreen.IsLoadedAndFullyVisible)
            {
                return;
            }

            UIScreen menuScreen = Singleton<UIScreenManager>.Instance.GetScreen(_screenId);
            Singleton<UIScreenManager>.Instance.PushScreen(menuScreen);

            OptionsMenuNavigation optionsMenuNavigation = menuScreen.GetComponentInChildren<OptionsMenuNavigation>();

            // e_None is recorded whenever the timer was not paused here, such as in the Animus.
            var pauseState = Timer.EPauseState.e_None;
            if (optionsMenuNavigation != null && !Main.Instance.SceneLoader.InAnimus)
            {
                pauseState = Singleton<Timer>.Instance.PauseState;
                Singleton<Timer>.Instance.Pause(Timer.EPauseState.e_Options);
            }

            if (optionsMenuNavigation != null)
            {
                optionsMenuNavigation.PreviousPauseState = pauseState;
            }
        }

        /// <summary>
        /// Only the main OptionsMenu screen is checked, and its navigation is deactivated only
        /// while active in the hierarchy.
        /// </summary>
        public static void DeactivateMenu()
        {
            UIScreen menuScreen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.OptionsMenu);

            if (menuScreen != null)
            {
                OptionsMenuNavigation optionsMenuNavigation = menuScreen.GetComponentInChildren<OptionsMenuNavigation>();
                
                if (optionsMenuNavigation != null && optionsMenuNavigation.gameObject.activeInHierarchy)
                {
                    optionsMenuNavigation.Deactivate();
                }
            }
        }

        /// <summary>
        /// Pops one screen, and only when the current screen is an options screen, so calling it
        /// elsewhere does nothing.
        /// </summary>
        public static void Close()
        {
            if (IsOptionsScreen())
            {
                Singleton<UIScreenManager>.Instance.PopScreen();
            }
        }

        public static bool IsOptionsScreen()
        {
            EScreenID screenId = Singleton<UIScreenManager>.Instance.CurrentScreenId;

            return IsOptionsScreen(screenId);
        }

        public static bool IsOptionsScreen(EScreenID _screen)
        {
            bool retval = false;

            for (int screenIndex = 0; screenIndex < OptionScreenIds.Length; screenIndex++)
            {
                if (OptionScreenIds[screenIndex] == _screen)
                {
                    retval = true;
                    break;
                }
            }

            return retval;
        }
    }
}
