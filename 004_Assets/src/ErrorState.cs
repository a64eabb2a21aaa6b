/*
 * Classifies a failed connection attempt into an ErrorCode and an ErrorCategory, which callers
 * read from the two properties afterwards. DetermineReachabilityError is written as a coroutine
 * but never yields a value, so it finishes on its first step.
 */
using UnityEngine;

using FensaZa;
using FensaZa.Communication;
using FensaZa.Provider;

using AcierProtocol;

using Assets.Scripts.Network.Error;

using SharedBaseLib.Core;
using System.Collections;

public class ErrorState
{
    public ErrorState()
    {
    }

    public ErrorCode ErrorCode { get; set; }

    public ErrorCategory ErrorGroup { get; set; }

    public IEnumerator DetermineReachabilityError(AcierErrorException acierErrorException = null)
    {
        // An exception that does not flag a possible connection issue leaves both properties as
        // they were; a null exception goes on to the checks below.
        if (!ReferenceEquals(acierErrorException, null) && acierErrorException.PotentialConnectionIssue == false)
        {
            yield break;
        }

        NetworkReachability accessType = Application.internetReachability;
        if (accessType == NetworkReachability.NotReachable)
        {
            ErrorCode = ErrorCode.NoNetworkConnection;
            ErrorGroup = ErrorCategory.Reachability;
            yield break;
        }

        // The device-limit code wins over NoInternetAccess, but only when the device reports some
        // network access.
        if (!ReferenceEquals(acierErrorException, null))
        {
            if (acierErrorException.Error.ErrorCode == ErrorCode.LoginFailed_DeviceLimitReached)
            {
                ErrorCode = ErrorCode.LoginFailed_DeviceLimitReached;
                ErrorGroup = ErrorCategory.Reachability;
                yield break;
            }
        }

        ErrorCode = ErrorCode.NoInternetAccess;
        ErrorGroup = ErrorCategory.Reachability;
        yield break;
    }
}
