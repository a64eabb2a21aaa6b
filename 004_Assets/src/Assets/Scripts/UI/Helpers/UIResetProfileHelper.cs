/*
 * Walks the player through resetting their profile via a chain of popups, each built as a
 * PopUpConfiguration and shown through UIScreenManager. OpenResetProfilePopup is the entry point,
 * and its delete button leads to OnVerifyAccountDeletion. That method sends a profile with no
 * social link to an offer to link first, and a linked profile straight to the final delete
 * warning. Confirming the warning runs OnDeleteProfile, which asks the server to reset the profile
 * inside a blocked network request, then abandons the local profile, clears cached mail and asks
 * for an app restart. Each step hides the current popup before it shows the next one, so one popup
 * of the chain is up at a time.
 */
using Assets.Scripts.Network;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.VallaraPlayground;
using ErrorContent = Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent;

namespace Assets.Scripts.UI.Helpers
{
    public class UIResetProfileHelper
    {
        public static bool IsEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Shows the first warning, with a delete button and a close button; the close button and
        /// the corner close button only hide the popup, which ends the flow there.
        /// </summary>
        public static void OpenResetProfilePopup()
        {
            var buttonConfig = new[]
            {
                new PopUpButtonConfiguration
                {
                    // Data is passed to OnButtonPressed as its argument, but none of the handlers
                    // in this class read it.
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_ACCOUNT_BUTTON_DELETE_LABEL),
                    OnButtonPressed = OnVerifyAccountDeletion
                },
                new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.MP_GENERIC_CLOSE),
                    OnButtonPressed = (_data) => UIScreenManager.Instance.HideCurrentPopupScreen()
                },
            };

            // The description text is carried as ErrorContent.ErrorData, the same payload type
            // this class uses for the body of every popup it builds.
            var popupConfig = new PopUpConfiguration
            {
                Heading = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_PROFILE_TITLE),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Buttons = buttonConfig,
                Data = new ErrorContent.ErrorData { Description = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_ACCOUNT_DELETE_WARNING) },
                ShowCloseButton = true,
                OnCloseButtonClicked = () => UIScreenManager.Instance.HideCurrentPopupScreen()
            };
            UIScreenManager.Instance.ShowPopUpScreen(popupConfig);
        }

        private static void OnVerifyAccountDeletion(object _userData)
        {
            UIScreenManager.Instance.HideCurrentPopupScreen();
            // A profile linked through any of the three checked services skips the link offer and
            // goes straight to WarnDeleteProfilePopup.
            if (!IsProfileLinkedToSocialMedia())
            {
                OfferLinkProfilePopup();
            }
            else
            {
                WarnDeleteProfilePopup();
            }
        }

        /// <summary>
        /// Offers linking before deletion: the suggested-click button opens social selection, while
        /// the ignore button still leads on to the delete warning, so the player can delete without
        /// linking.
        /// </summary>
        private static void OfferLinkProfilePopup()
        {
            var buttonConfig = new[]
            {
                new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_NOT_LINKED_BUTTON_LINK_PROFILE),
                    OnButtonPressed = OnVerifyLinkProfile,
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                },
                new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_NOT_LINKED_BUTTON_IGNORE),
                    OnButtonPressed = (_data) =>
                    {
                        UIScreenManager.Instance.HideCurrentPopupScreen();
                        WarnDeleteProfilePopup();
                    }
                },
            };

            var popupConfig = new PopUpConfiguration
            {
                Heading = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_PROFILE_TITLE),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Buttons = buttonConfig,
                Data = new ErrorContent.ErrorData { Description = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_NOT_LINKED_PROFILE_WARNING) },
                ShowCloseButton = true,
                OnCloseButtonClicked = () => UIScreenManager.Instance.HideCurrentPopupScreen()
            };
            UIScreenManager.Instance.ShowPopUpScreen(popupConfig);
        }

        /// <summary>
        /// The last confirmation: only its permanent-delete button reaches OnDeleteProfile, and
        /// both close paths just hide it.
        /// </summary>
        private static void WarnDeleteProfilePopup()
        {
            var buttonConfig = new[]
            {
                new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_ACCOUNT_CONFIRM_BUTTON_PERMADELETE),
                    OnButtonPressed = OnDeleteProfile
                },
                new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.MP_GENERIC_CLOSE),
                    OnButtonPressed = (_data) =>
                    {
                        UIScreenManager.Instance.HideCurrentPopupScreen();
                    }
                },
            };

            var popupConfig = new PopUpConfiguration
            {
                Heading = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_SUSPENSION_WARNING_HEADER),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Buttons = buttonConfig,
                Data = new ErrorContent.ErrorData { Description = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_SUSPENSION_WARNING_DESCRIPTION) },
                ShowCloseButton = true,
                OnCloseButtonClicked = () => UIScreenManager.Instance.HideCurrentPopupScreen()
            };
            UIScreenManager.Instance.ShowPopUpScreen(popupConfig);
        }

        private static void OnVerifyLinkProfile(object _userData)
        { 
            UIScreenManager.Instance.HideCurrentPopupScreen();
            // The locked-screen override is set and the options menu deactivated before the screen
            // change; ChangeScreen is skipped when social selection is already the current screen.
            UIScreenManager.Instance.OverrideLockedScreen = true;
            OptionsScreenHelper.DeactivateMenu();
            if (UIScreenManager.Instance.CurrentScreenId != EScreenID.SocialSelectionScreen)
            {
                UIScreenManager.Instance.ChangeScreen(EScreenID.SocialSelectionScreen);
            }
        }

        private static void OnDeleteProfile(object _userData)
        {
            UIScreenManager.Instance.HideCurrentPopupScreen();

            // The server reset runs inside BlockedNetworkRequest; the wrapper's own async result
            // is ignored, and the reset's response alone decides what follows.
            UINetworkAdaptor.BlockedNetworkRequest((_asyncResult) =>
            {
                StateManager.Instance.ProfileManager.GetResetProfile((_response) =>
                {
                    // An error response shows a generic internal-error popup in the user-profile
                    // category and changes nothing locally. On success the local profile is
                    // abandoned, and the mail cache is cleared and the restart popup shown only
                    // when AbandonUserProfile returns true; otherwise no further popup appears.
                    if (_response.IsError())
                    {
                        var errorPopup = UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR,
                                                                    AcierProtocol.ErrorCategory.SERVER_USERPROFILE, null);
                        UIScreenManager.Instance.ShowPopUpScreen(errorPopup);
                    }
                    else if (StateManager.Instance.ProfileManager.AbandonUserProfile())
                    {
                        MailCache.Clear();
                        RestartAppPopup();
                    }
                });
            });
        }

        /// <summary>
        /// Its only action button hides the popup and quits the application; the corner close
        /// button only hides it and leaves the app running.
        /// </summary>
        private static void RestartAppPopup()
        {
            var buttonConfig = new[]
            {
                new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_RESTART_APP_BUTTON),
                    OnButtonPressed = (_data) =>
                    {
                        UIScreenManager.Instance.HideCurrentPopupScreen();
                        UIUtil.QuitApplication();
                    }
                },
            };

            var popupConfig = new PopUpConfiguration
            {
                Heading = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_PROFILE_RESTART_APP),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Buttons = buttonConfig,
                Data = new ErrorContent.ErrorData { Description = LocalizationManager.Instance.Get(StringId.PROFILE_RESET_PROFILE_RESTART_APP_MSG) },
                ShowCloseButton = true,
                OnCloseButtonClicked = () => UIScreenManager.Instance.HideCurrentPopupScreen()
            };
            UIScreenManager.Instance.ShowPopUpScreen(popupConfig);
        }

        private static bool IsProfileLinkedToSocialMedia()
        {
            // True when any one of the three link flags is set; all three must be false for the
            // link offer to appear.
            return VallaraPlaygroundManager.IsProfileLinkedToUplay || FacebookManager.IsProfileLinkedToFacebook || WeiboManager.IsProfileLinkedToWeibo;
        }
    }
}
