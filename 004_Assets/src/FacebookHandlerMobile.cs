/*
 * Implements the FacebookHandlerBase contract with every status property reporting false and every
 * identity string empty, so code holding the base type sees no available, initialized or logged-in
 * session. Each request method returns at once without doing any work and without calling the
 * supplied FBRequestCallback or result callback. No member changes state, so results do not depend
 * on the order of calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookHandlerMobile : FacebookHandlerBase
{
    bool m_shouldBeLoggedIn = false;

    public FacebookHandlerMobile()
    {
    }

    /// <summary>
    /// Stays false even after FBInit or FBLogin, since neither method changes anything here.
    /// </summary>
    public override bool IsAvailable
    {
        get { return false; }
    }

    public override bool IsInitialized
    {
        get { return false; }
    }

    public override bool IsLoggedIn
    {
        get { return false; }
    }

    public override string AccessToken
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Returns an empty string rather than null, so callers can compare or concatenate it without a
    /// null check.
    /// </summary>
    public override string UserId
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Returns without invoking _callback, so any continuation placed in that callback does not
    /// run.
    /// </summary>
    public override void FBInit(FBRequestCallback _callback = null)
    {
    }

    public override void FBLogin(FBRequestCallback _callback = null)
    {
    }

    public override void FBLogout(FBRequestCallback _callback = null)
    {
    }
    
    IEnumerator OnProcessingLogout(FBRequestCallback _callback = null)
    {
        yield break;
    }

    /// <summary>
    /// The userId and size values are ignored, nothing is fetched, and neither callback runs.
    /// </summary>
    public override void FBGetPicture(string userId = "me", float size = 256, FBRequestCallback _callback = null, FBPictureCallback _pictureCallback = null)
    {
    }

    public override void FBGetName(string userId = "me", FBRequestCallback _callback = null, FBNameCallback _nameCallback = null)
    {
    }

    public override void FBGetAppRequests(FBRequestCallback _callback = null, FBAppRequestCallback _appRequestCallback = null)
    {
    }
    
    public override void FBDeleteAppRequest(FBAppRequestInfo _request, FBRequestCallback _callback = null)
    {
    }

    public override void FBEnsurePermissions(IList<string> _permissions, bool _askIfNeeded = true, FBRequestCallback _callback = null)
    {
    }
    
    public override void FBGetPermissions(FBRequestCallback _callback = null, FBPermissionCallback _permissionCallback = null)
    {
    }

    public override void FBInviteFriends(FBRequestCallback _callback = null, FBFriendCallback _friendCallback = null)
    {
    }
    
    public override void FBGetFriends(FBRequestCallback _callback = null, FBFriendCallback _friendCallback = null)
    {
    }

    public override void FBShareItem(FBShareItemInfo _itemInfo, FBRequestCallback _callback = null)
    {
    }
}
