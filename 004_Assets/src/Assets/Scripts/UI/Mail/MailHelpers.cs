/*
 * Provides two lazily built popup configurations for the mail screens: one for missing friends and
 * one for a sent mail. Each property builds its configuration on first access, caches it in a
 * static field and returns that same instance afterwards. Both popups align content to the
 * heading, hide the close button and carry one normal button that closes the current popup.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using static Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent;
using UnityEngine;

namespace Assets.Scripts.UI.Mail
{
    public static class MailHelpers
    {
        /// <summary>
        /// Null until MissinFriendsConfiguration is first read; from then on it holds the shared
        /// instance.
        /// </summary>
        private static PopUpConfiguration s_missingFriendsConfiguration = null;
        public static PopUpConfiguration MissinFriendsConfiguration
        {
            get
            {
                // Built only once, so its texts are looked up at that moment and every later
                // caller receives the same object.
                if (s_missingFriendsConfiguration == null)
                {
                    s_missingFriendsConfiguration = new PopUpConfiguration()
                                                   {
                                                       Data = new ErrorData()
                                                              {
                                                                  Description = LocalizationManager.Instance.Get((StringId)1)
                                                              },
                                                       Aligntarget = UIPopup.EContentAlignTarget.Heading,
                                                       ShowCloseButton = false,
                                                       Heading = LocalizationManager.Instance.Get((StringId)1),
                                                       Buttons =
                                                           new[]
                                                           {
                                                               new PopUpButtonConfiguration()
                                                               {
                                                                   // The single button uses the normal style, and its
                                                                   // handler ignores the argument it is given.
                                                                   ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                                                                   Label = LocalizationManager.Instance.Get((StringId)1780),
                                                                   OnButtonPressed = _ =>
                                                                                     {
                                                                                         // Pressing the button hides whichever popup is
                                                                                         // current, through the screen manager singleton.
                                                                                         Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                                                                                     }
                                                               }
                                                           },
                                                   };
                }
                return s_missingFriendsConfiguration;
            }
        }

        /// <summary>
        /// Cache for MailSentConfiguration, filled the same way on first access.
        /// </summary>
        private static PopUpConfiguration s_mailSentConfiguration;
        public static PopUpConfiguration MailSentConfiguration
        {
            get
            {
                // Built on first use with the same heading alignment, hidden close button and
                // single closing button as the missing-friends popup.
                if (s_mailSentConfiguration == null)
                {
                    s_mailSentConfiguration = new PopUpConfiguration()
                                                   {
                                                       Data = new ErrorData()
                                                              {
                                                                  Description = LocalizationManager.Instance.Get((StringId)1)
                                                              },
                                                       Aligntarget = UIPopup.EContentAlignTarget.Heading,
                                                       ShowCloseButton = false,
                                                       Heading = LocalizationManager.Instance.Get((StringId)1),
                                                       Buttons =
                                                           new[]
                                                           {
                                                               new PopUpButtonConfiguration()
                                                               {
                                                                   // Normal-style button; its label is looked up once,
                                                                   // when the configuration is built.
                                                                   ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                                                                   Label = LocalizationManager.Instance.Get((StringId)1780),
                                                                   OnButtonPressed = _ =>
                                                                                     {
                                                                                         // Closes the current popup; the configuration itself
                                                                                         // stays cached for the next time it is shown.
                                                                                         Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                                                                                     }
                                                               }
                                                           },
                                                   };
                }
                return s_mailSentConfiguration;
            }
        }
    }
}
