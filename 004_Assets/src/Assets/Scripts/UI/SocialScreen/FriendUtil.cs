/*
 * Holds static helpers for the social screens: profile-based friend-list checks, activity and
 * class label text, conversion between a shown friend code and a full user id, and stock popups
 * and notifications. The helpers share no state of their own. Each one reads what it needs on
 * demand from the StateManager, UIDataMapper, LocalizationManager and UIScreenManager singletons.
 * The popup helpers build a PopUpConfiguration with ErrorPopup description data and hand it to the
 * screen manager. Each of their buttons hides the current popup before running the caller's
 * callback.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using static AcierProtocol.Assassin;
using ErrorPopup = Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using SolraDor.Utils;

namespace Assets.Scripts.UI.SocialScreen
{
    public class FriendUtil
    {
        /// <summary>
        /// Counted in milliseconds so it can be compared directly with the elapsed time computed in
        /// SetActivityLabel.
        /// </summary>
        public const long ActivityThreshold = 15 * 60 * 1000; // 15 min
        public const float ActivityUpdateInterval = 60f;

        public static bool IsFriendListFull()
        {
            UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
            // Returns true when the stored friend count is at or above the profile's limit, so a
            // count over the limit also counts as full.
            int counter = (int) profile.GetCounterAmountByType(ECounterType.NumFriendsInList);
            return counter >= profile.maxFriends;
        }

        public static void SetActivityLabel(UIExtendedLabel _label, long _lastActivity)
        {
            DateTime currentTime = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
            // The elapsed time is server "now" minus the stored last-activity timestamp, both in
            // UTC.
            DateTime lastActive = ServerTimeManager.ToUtcTime(_lastActivity);
            System.TimeSpan span = currentTime.Subtract(lastActive);
            long diffInMillis = (long) span.TotalMilliseconds;

            // A last-activity time ahead of server time would give a negative span, so it is
            // clamped to zero and shows as currently playing.
            diffInMillis = diffInMillis > 0 ? diffInMillis : 0;

            // check if "currently playing"
            if (diffInMillis <= ActivityThreshold)
            {
                // "currently playing"
                _label.SetLocalizationKey(4557);
            }
            else
            {
                // "active 5 min/hour(s)/day(s) ago"
                _label.SetLocalizationKey(4434,
                        new StringMapper()
                        {
                                { "active_time", UIDuration.FromMilliSeconds(diffInMillis, true) }
                        });
            }
        }

        public static void SetAssassinClassLabel(UIExtendedLabel _assassinClassLabel, EClassTypeId _classType,
                EClassTypeId _extendedClassType)
        {
            // Descriptions are indexed by the enum's integer value, so each class id used must be
            // a valid index into this list.
            var assassinClassList = SolraDor.Utils.Singleton<UIDataMapper>.Instance.AssassinClassDescriptions;

            LocalizationManager loc = LocalizationManager.Instance;
            // With no extended class, only the primary name is shown. Otherwise both names are
            // filled into one localized template through its two placeholders.
            if (_extendedClassType == EClassTypeId.None)
            {
                _assassinClassLabel.text = loc.Get(assassinClassList[(int) _classType].NameId);
            }
            else
            {
                _assassinClassLabel.text = loc.Get(2116,
                    new StringMapper()
                    {
                        {
                            "Primary_Class_Name",
                            loc.Get(assassinClassList[(int) _classType].NameId)
                        },
                        {
                            "Secondary_Class_Name",
                            loc.Get(assassinClassList[(int) _extendedClassType].NameId)
                        }
                    });
            }
        }

        /// <summary>
        /// Drops everything from the last "::" onward, lowercases the rest and splits it into
        /// groups with two spaces. For example, "ABCDEF1234::xx" gives "abcdef1234", then "abc
        /// def1234", then "abc def1 234". The input needs at least 3 characters before the
        /// separator, or Insert throws.
        /// </summary>
        public static string ToHumanReadableUserHash(string _hash)
        {
            int separatorIndex = _hash.LastIndexOf("::");
            if(separatorIndex >= 0) {
                _hash = _hash.Substring(0, separatorIndex);
            }

            _hash = _hash.ToLower();
            _hash = _hash.Insert(3, " ");
            _hash = _hash.Insert(_hash.Length - 3, " ");
            return _hash;
        }

        public static string FromHumanReadableUserHash(string _hash)
        {
            // Reverses the display form: spaces are removed and letters uppercased, and the result
            // must be exactly 10 hex digits (0-9, A-F). Any other input returns null.
            _hash = _hash.Replace(" ", string.Empty).ToUpper();
            if (_hash.Length != 10)
            {
                return null;
            }
            for(int i = 0; i < _hash.Length; ++i) {
                char c = _hash[i];
                if (c < '0' || c > '9') {
                    if (c < 'A' || c > 'F'){
                        return null;
                    }
                }
            }

            // The platform suffix is copied from the local player's own id, separator included.
            // For example, "abc def1 234" becomes "ABCDEF1234" plus the "::..." tail of that id.
            // If the own id has no "::", null is returned.
            var playerId = Singleton<StateManager>.Instance.ProfileManager.Profile.id;

            // Add platform id
            int platformSeparatorIndex = playerId.LastIndexOf("::");
            if (platformSeparatorIndex < 0){
                return null;
            }
            return _hash + playerId.Substring(platformSeparatorIndex);
        }

        /// <summary>
        /// Returns whether the response is an error msg.
        /// </summary>
        /// <param name="_response"></param>
        /// <returns></returns>
        public static bool IsError(IAsyncResult _response)
        {
            // Returns true only for an AsyncErrorResult that carries an exception. A null response
            // or any other result type gives false.
            AsyncErrorResult errorResult = _response as AsyncErrorResult;
            return errorResult != null && errorResult.Exception != null;
        }

        /// <summary>
        /// Pops up a generic notification, that shouldn't require a response from the player.
        /// </summary>
        /// <param name="_message">Localized message of the notification.</param>
        /// <param name="_messageParams">message params.</param>
        public static void NotificationGeneric(int _message, StringMapper _messageParams = null)
        {
            // Shown through the on-screen message subsystem rather than as a popup, so no button
            // or callback is involved.
            SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>()
                    .ShowMessage(LocalizationManager.Instance.Get(_message, _messageParams));
        }

        /// <summary>
        /// Pops up a generic pop-up with just an ok button.
        /// </summary>
        /// <param name="_heading">Localized heading message id.</param>
        /// <param name="_message">Localized message of the notification.</param>
        /// <param name="_callback">callback when OK is pressed</param>
        public static void PopUpGeneric(int _heading, int _message, EventDelegate.Callback _callback)
        {
            // Forwards to the full overload with no heading or message parameters.
            PopUpGeneric(_heading, _message, null, null, _callback);
        }

        /// <summary>
        /// Pops up a generic pop-up with just an ok button.
        /// </summary>
        /// <param name="_heading">Localized heading message id.</param>
        /// <param name="_message">Localized message id.</param>
        /// <param name="_headerParams">Params for heading message.</param>
        /// <param name="_messageParams">Params for message.</param>
        public static void PopUpGeneric(int _heading, int _message,
                StringMapper _headerParams = null, StringMapper _messageParams = null,
                EventDelegate.Callback _callback = null)
        {
            PopUpButtonConfiguration[] buttons =
            {
                new PopUpButtonConfiguration()
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(1780),
                    OnButtonPressed = _ =>
                    {
                        // The popup is hidden before the optional callback runs, so the callback
                        // sees the popup already dismissed.
                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();

                        if (_callback != null)
                        {
                            _callback();
                        }
                    }
                },
            };

            PopUpConfiguration popUpCfg = new PopUpConfiguration()
            {
                Heading = LocalizationManager.Instance.Get(_heading, _headerParams),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                ShowCloseButton = false,
                Data = new ErrorPopup.ErrorContent.ErrorData()
                {
                    Description = LocalizationManager.Instance.Get(_message, _messageParams)
                },
                Buttons = buttons,
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpCfg);
        }

        /// <summary>
        /// Receives true when the confirming button is pressed and false when the other one is
        /// pressed.
        /// </summary>
        public delegate void PopUpCallback(bool _success);

        public static void PopUpDeleteFriend(string _friendName, PopUpCallback _callback)
        {
            PopUpButtonConfiguration[] buttons =
            {
                new PopUpButtonConfiguration()
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(2245),
                    OnButtonPressed = _ =>
                    {
                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                        // _callback is invoked without a null check on both buttons, so callers
                        // must pass one.
                        _callback(true);
                    }
                },
                new PopUpButtonConfiguration()
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(1781),
                    OnButtonPressed = _ =>
                    {
                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                        _callback(false);
                    }
                }
            };

            PopUpConfiguration popUpCfg = new PopUpConfiguration()
            {
                Heading = LocalizationManager.Instance.Get(4453),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                ShowCloseButton = false,
                Data = new ErrorPopup.ErrorContent.ErrorData()
                {
                    Description = LocalizationManager.Instance.Get(4480, new StringMapper()
                    {
                        {"player_name", _friendName},
                    })
                },
                Buttons = buttons,
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpCfg);
        }
    }
}
