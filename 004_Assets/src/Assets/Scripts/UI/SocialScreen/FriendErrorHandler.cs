/*
 * Turns server errors from friend requests into UI responses. Handle shows the default error popup
 * for any error outside the user profile and session categories and for any unlisted code; that
 * popup reopens through the reopen callback. Friend not found and banned player errors show their
 * own popups, which continue through the proceed callback. For the already friends error it turns
 * AddedFriendHash into a user name through the delegate given at construction and shows a
 * notification, so callers set AddedFriendHash before sending the request.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.SocialScreen
{
    public class FriendErrorHandler : IUIErrorHandler
    {
        #region Constructors

        public FriendErrorHandler(ConvertAlreadyFriendHashToUsername _convertAlreadyFriendHash, EventDelegate.Callback _callbackReopen = null, EventDelegate.Callback _callbackProceed = null)
        {
            m_convertAlreadyFriendHash = _convertAlreadyFriendHash;
            m_callbackReopen = _callbackReopen;
            m_callbackProceed = _callbackProceed;
        }

        #endregion //Constructors

        #region Members

        private readonly ConvertAlreadyFriendHashToUsername m_convertAlreadyFriendHash;

        private readonly EventDelegate.Callback m_callbackReopen;

        private readonly EventDelegate.Callback m_callbackProceed;

        /// <summary>
        /// Hash of the friend being added; it is read only for the already friends error.
        /// </summary>
        public string AddedFriendHash { get; set; }
        #endregion //Members

        #region Public

        public void Handle(AcierErrorException _error, UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback, bool _isBlocked)
        {
            var acierError = _error.Error;

            if (acierError.ErrorCategory != ErrorCategory.SERVER_USERPROFILE && acierError.ErrorCategory != ErrorCategory.SERVER_SESSION)
            {
                Singleton<UIScreenManager>.Instance.ShowPopUpScreen(UIErrorHelper.GetDefaultPopUpConfiguration(_error, m_callbackReopen));
                return;
            }

            switch (acierError.ErrorCode)
            {
                case ErrorCode.FRIEND_NOT_FOUND:
                    FriendUtil.PopUpGeneric(StringId.ENEMY_PLAYER_NOT_FOUND_TITLE, StringId.ENEMY_PLAYER_NOT_FOUND_DESCRIPTION, m_callbackProceed);
                    break;

                case ErrorCode.MAIL_ALREADY_FRIENDS:
                    {
                        // If the delegate returns null, the default popup is shown instead of the
                        // notification.
                        string friendUserName = m_convertAlreadyFriendHash(AddedFriendHash);
                        if(friendUserName==null)
                        {
                            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(UIErrorHelper.GetDefaultPopUpConfiguration(_error, m_callbackReopen));
                            break;
                        }

                        FriendUtil.NotificationGeneric(StringId.FRIENDS_TOP_NOTIFICATION_BODY, new StringMapper(){{"player_name", friendUserName}});
                        // The proceed callback is optional, so it is checked before the call.
                        if(m_callbackProceed!=null)
                            m_callbackProceed();
                    }
                    break;

                case ErrorCode.ErrorCode_EnemyPlayerBan:
                    FriendUtil.PopUpGeneric(StringId.FRIEND_BANNED_POPUP_TITLE, StringId.FRIEND_BANNED_POPUP_BODY, m_callbackProceed);
                    break;

                default:
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(UIErrorHelper.GetDefaultPopUpConfiguration(_error, m_callbackReopen));
                    break;
            }
        } //EO Handle
        #endregion //Public

        #region Nested Types

        /// <summary>
        /// Maps a user ID hash to a display name; Handle treats a null result as no name found.
        /// </summary>
        public delegate string ConvertAlreadyFriendHashToUsername(string _userIdHash);
        #endregion //Nested Types

    } //EO class FriendErrorHandler
}
