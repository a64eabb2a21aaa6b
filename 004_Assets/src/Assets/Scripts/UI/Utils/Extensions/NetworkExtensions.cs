using System;
using System.Collections.Generic;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Extensions on the network stuff
    /// </summary>
    public static class NetworkExtensions
    {
        #region Private Members

        /// <summary>
        /// The list of error i have to restart the application
        /// </summary>
        private static readonly List<int> s_restartErrors;

        /// <summary>
        /// The list of error group i have to restart the application
        /// </summary>
        private static readonly List<int> s_restartGroups;

        #endregion

        #region Constructor

        /// <summary>
        /// Both lookup lists are built once, on first use of the type.
        /// </summary>
        static NetworkExtensions()
        {
            s_restartErrors = new List<int>
			{
				(int)ErrorCode.STATICS_VERSION_OUTDATED,
				(int)ErrorCode.SESSION_OTHER_SESSION_EXISTS
			};

            s_restartGroups = new List<int>
			{
				(int)ErrorCode.PROTOBUF_VERSION_NOT_MAPPED
			};
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Check if we should remove the email where the call back came from
        /// used syntax sugar, to remove the cast below.
        /// </summary>
        /// <param name="_asyncResult"></param>
        /// <returns></returns>
        public static bool ShouldRemoveMail(this IAsyncResult _asyncResult)
        {
            // Only an AsyncErrorResult carries an error, so any other result never removes the
            // mail.
            AsyncErrorResult errRes = _asyncResult as AsyncErrorResult;
            if (errRes != null)
            {
                return errRes.ShouldRemoveMail();
            }

            return false;
        }

        /// <summary>
        /// Check if we should remove the email where the call back came from
        /// </summary>
        /// <param name="_asyncResult"></param>
        /// <returns></returns>
        public static bool ShouldRemoveMail(this AsyncErrorResult _asyncResult)
        {
            if (_asyncResult.Exception != null)
            {
                // Exceptions that are not AcierErrorException never remove the mail.
                AcierErrorException exc = _asyncResult.Exception as AcierErrorException;

                if (exc != null)
                {
                    return exc.ShouldRemoveMail();
                }
            }
            return false;
        }

        /// <summary>
        /// Check if we should remove the email where the call back came from
        /// </summary>
        /// <param name="_ex"></param>
        /// <returns></returns>
        public static bool ShouldRemoveMail(this AcierErrorException _ex)
        {
            // Only these three profile errors remove the mail, and every other code keeps it.
            switch (_ex.Error.ErrorCode)
            {
                case ErrorCode.MAIL_HEADER_NOT_FOUND:
                case ErrorCode.MAIL_HAS_NO_ATTACHMENT:
                case ErrorCode.MAIL_SENDER_ALREADY_CANCELED_REQUEST:
                {
                    return true;
                }
                default:
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True only for an AsyncErrorResult that holds an exception of any type.
        /// </summary>
        public static bool IsError(this IAsyncResult _asyncResult)
        {
            AsyncErrorResult errRes = _asyncResult as AsyncErrorResult;
            return (errRes != null && errRes.Exception != null);
        }

        public static bool RestartRequired(this AcierErrorException _error)
        {
            if (_error != null)
            {
                // A restart needs both the code in s_restartErrors and the category in
                // s_restartGroups. Example: EC_NEED_RELOGIN under another category gives false.
                return s_restartErrors.Contains((int)_error.Error.ErrorCode) && s_restartGroups.Contains((int)_error.Error.ErrorCategory);
            }

            return false;
        }

        /// <summary>
        /// Null when the result is not an AsyncErrorResult or its exception is not an
        /// AcierErrorException.
        /// </summary>
        public static AcierErrorException GetException(this IAsyncResult _asyncResult)
        {
            AsyncErrorResult errRes = _asyncResult as AsyncErrorResult;

            if (errRes != null)
            {
                return errRes.Exception as AcierErrorException;
            }

            return null;
        }

        #endregion
    }
}
