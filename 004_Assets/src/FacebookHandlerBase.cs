/*
 * Defines the Facebook request and result types, plus a base handler in which every request method
 * is a virtual no-op and every status property reports false or an empty string. CompleteRequest
 * is the shared reporting path: it raises OnFBRequestCompleted and then the per-call callback,
 * passing both the same success flag, request type and return code. DrawDebugMenu is an
 * immediate-mode GUI panel that calls both FacebookManager and this handler's own request methods.
 * It caches each result in the protected last-value fields and shows them on later GUI passes.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.State;
using UnityEngine;
using SolraDor.Utils;

public class FacebookHandlerBase
{
	#region DATA_TYPES

	/// <summary>
	/// Values are explicit and start at 1, and they reach listeners as the request type in every
	/// completion callback.
	/// </summary>
	public enum EFBRequestType
	{
		Init = 1,
		Login = 2,
		Logout = 3,
		GetPicture = 4,
		GetName = 5,
		GetFriends = 6,
		GetPermissions = 7,
		InviteFriends = 8,
		EnsurePermissions = 9,
		GetAppRequests = 10,
		DeleteAppRequest = 11,
		PostAchievement = 12,
	}
	
	/// <summary>
	/// Ok is 1, zero means the platform is unsupported and negative values are errors. Success is
	/// still passed separately as a bool, so CompleteRequest does not derive it from this code.
	/// </summary>
	public enum EFBReturnCode
	{
		ErrorReadingJson = -2,
		Error = -1,
		PlatformNotSupported = 0,
		Ok = 1,
		NotInitialized = 2,
		NotLoggedIn = 3,
		AlreadyInitialized = 4,
		AlreadyLoggedIn = 5,
		AlreadyLoggedOut = 6,
		UserDeniedPermission = 7,
		UserCancelled = 8,
		NameHasUnsupportedGlyphs = 9 // Not managed on iOS
	}
	
	public class FBFriendInfo
	{
		public string Id;
		public string Name;
	}

	public class FBAppRequestInfo
	{
		public string Id;
		public string Time;
		public string FromId;
		public string FromName;
	}
	
	/// <summary>
	/// String fields default to empty rather than null and reference defaults to ShareItem; the
	/// link and picture Uris stay null unless they are set.
	/// </summary>
	public class FBShareItemInfo
	{
		public string toId = string.Empty;
		public Uri link;
		public Uri picture;
		public string linkName = string.Empty;
		public string linkCaption = string.Empty;
		public string linkDescription = string.Empty;
		public string mediaUrl = string.Empty;
		public string reference = "ShareItem";
	}

	#region Delegates
	
	public delegate void FBRequestCallback(bool _success, EFBRequestType _requestType, EFBReturnCode _returnCode);
	public delegate void FBNameCallback(string _name);
	public delegate void FBPictureCallback(Texture2D _picture);
	public delegate void FBFriendCallback(IList<FBFriendInfo> _friends);
	public delegate void FBAppRequestCallback(IList<FBAppRequestInfo> _friends);
	public delegate void FBPermissionCallback(IDictionary<string, bool> _permissions);
	#endregion
	
    public static string FBPageURL = @"https://www.facebook.com/SampleGamePage";

	#endregion
	#region INFO

	public virtual bool IsAvailable
	{
		get
		{
			return false;
		}
	}
	
	public virtual bool IsInitialized
	{
		get
		{
			return false;
		}
	}
	
	public virtual bool IsLoggedIn
	{
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// Last results are kept only for DrawDebugMenu to display, and each stays null until the
	/// matching debug button's callback fires.
	/// </summary>
	protected IList<FBFriendInfo> m_lastSelectedFriends;
    protected IList<FBFriendInfo> m_lastUserFriends;
    protected IDictionary<string, bool> m_lastUserPermissions;
	protected Texture2D m_lastPicture;
	protected string m_lastStatus = string.Empty;
	protected IDictionary<string, object>	m_purchaseToLog = new Dictionary<string, object>();

    public virtual string AccessToken
    {
        get { return string.Empty; }
    }

    public virtual string UserId
    {
        get { return string.Empty; }
    }
	#endregion
	#region CALLBACKS

	public event FBRequestCallback OnFBRequestCompleted;

	#endregion
	#region PUBLIC_FUNCTIONS

	/// <summary>
	/// Each request method here does nothing, so no callback or event fires from the base class.
	/// </summary>
	public virtual void FBInit(FBRequestCallback _callback = null)
	{
	}
	
	public virtual void FBLogin(FBRequestCallback _callback = null)
	{
	}
	
	public virtual void FBLogout(FBRequestCallback _callback = null)
	{
	}
	
	/// <summary>
	/// By default it asks for the current user (me) at size 256.
	/// </summary>
	public virtual void FBGetPicture(string userId = "me", float size = 256.0f, FBRequestCallback _callback = null, FBPictureCallback _pictureCallback = null)
	{
	}
	
	public virtual void FBGetName(string userId = "me", FBRequestCallback _callback = null, FBNameCallback _nameCallback = null)
	{
	}
	
	public virtual void FBGetAppRequests(FBRequestCallback _callback = null, FBAppRequestCallback _appRequestCallback = null)
	{
	}
	
	public virtual void FBDeleteAppRequest(FBAppRequestInfo _request, FBRequestCallback _callback = null)
	{
	}
	
	public virtual void FBGetPermissions(FBRequestCallback _callback = null, FBPermissionCallback _permissionCallback = null)
	{
	}
	
	public virtual void FBEnsurePermissions(IList<string> _permissions, bool _askIfNeeded = true, FBRequestCallback _callback = null)
	{
	}

    public virtual void FBInviteFriends(FBRequestCallback _callback = null, FBFriendCallback _friendCallback = null)
	{
	}
	
	public virtual void FBGetFriends(FBRequestCallback _callback = null, FBFriendCallback _friendCallback = null)
	{
	}
	
	public virtual void FBShareItem(FBShareItemInfo _itemInfo, FBRequestCallback _callback = null)
	{
	}

	#endregion
	#region INTERNAL

	/// <summary>
	/// The global event fires before the per-call callback, and each is skipped when null, so a
	/// request with no listeners completes silently.
	/// </summary>
	protected void CompleteRequest(bool _success, EFBRequestType _requestType, EFBReturnCode _returnCode, FBRequestCallback _callback = null)
	{
		if (OnFBRequestCompleted != null)
		{
			OnFBRequestCompleted(_success, _requestType, _returnCode);						
		}		
		
		if (_callback != null)
		{
			_callback(_success, _requestType, _returnCode);						
		}
	}

	#endregion

	#region DEBUG

	/// <summary>
	/// Must run inside OnGUI, because GUILayout only works there. The panel is drawn again on every
	/// GUI pass, and every Begin call must stay paired with its End call; the outer box opened here
	/// is closed at the end of the method.
	/// </summary>
	public void DrawDebugMenu()
	{
		// Subscribes DisplayStatus only while the event has no subscriber at all, which keeps it
		// from being added again on each pass. If another handler is already attached, the status
		// line is never updated.
		if (OnFBRequestCompleted == null)
		{
			OnFBRequestCompleted += DisplayStatus;
		}
		
		GUILayout.BeginVertical("box");
		GUILayout.Label("Facebook flow:");
		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button("AutoLogin"))
		{
			FacebookManager.AutoLogin();
		}
		
		if (GUILayout.Button("Login"))
		{
			FacebookManager.Login();
		}
		
		if (GUILayout.Button("Logout"))
		{
			FacebookManager.Logout();
		}

        if (GUILayout.Button("Invite"))
        {
            FacebookManager.Invite();
        }

        if (GUILayout.Button("Reset"))
        {
            FacebookManager.ResetProfile();
        }
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button("Get permissions"))
		{
			FBGetPermissions(null, (permissions) => { m_lastUserPermissions = permissions; });			
		}
		
		if (GUILayout.Button("Get picture"))
		{
            FBGetPicture("me", 256.0f, null, (picture) => { m_lastPicture = picture; });			
		}
		
		// Shares a fixed sample item with no callback, so its outcome appears only through
		// OnFBRequestCompleted and the status line.
		if (GUILayout.Button("Post achievement"))
		{
            var shareInfo = new FBShareItemInfo();

            shareInfo.linkName = "Wall Post Title";
            shareInfo.linkDescription = "Wall post description";
            shareInfo.linkCaption = "Wall post caption";
            shareInfo.picture = new Uri("https://static.cdn.example/v1/AUTH_PLACEHOLDER/acier/achievement_922255906_silver.png");
            shareInfo.reference = "TestPostAchievement";
            FBShareItem(shareInfo);
		}
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button("Invite friends"))
		{
			// Stores the invited list first, then asks for each friend's name. Because friend is
			// declared inside the loop, each name callback writes to its own entry, and the names
			// appear on later GUI passes as the callbacks arrive.
			FBInviteFriends(null, (friends) =>
			                      {
				m_lastSelectedFriends = friends;
				
				if (friends == null)
				{
					return;
				}
				
				for (var friendIndex = 0; friendIndex < friends.Count; friendIndex++)
				{
					var friend = friends[friendIndex];
					
					FBGetName(friend.Id, null, (name) => { friend.Name = name; });
				}
			});
		}
		
		if (GUILayout.Button("Get friends"))
		{
			FBGetFriends(null, (friends) => { m_lastUserFriends = friends; });
		}

		GUILayout.EndHorizontal();
		GUILayout.BeginVertical("box");
		
		GUILayout.Label(m_lastStatus);
		
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical("box");

		if (!FacebookManager.IsProfileLinkedToFacebook)
			GUILayout.Label("Profile is not linked to Facebook");
		else
			GUILayout.Label(string.Format("Linked to Facebook as {0} ({1} - {2})", FacebookManager.LinkedFacebookUserName, FacebookManager.LinkedFacebookUserId, FacebookManager.LinkedFacebookGameId));

		GUILayout.EndVertical();

        GUILayout.Label("Initialized: " + IsInitialized);
        GUILayout.Label("UserId: " + UserId);
        // Shows N/A when no profile is loaded, instead of reading from a null profile.
        GUILayout.Label("GameId: " + (Singleton<StateManager>.Instance.ProfileManager.Profile != null ? Singleton<StateManager>.Instance.ProfileManager.Profile.userIdHash : "N/A"));
        GUILayout.Label("AccessToken: " + AccessToken);
		GUILayout.Label("UserFullName: " + FacebookManager.Name);

	    if (m_lastPicture != null)
		{
			GUILayout.Label(m_lastPicture, GUILayout.MaxWidth(128.0f), GUILayout.MaxHeight(128.0f));
		}
		
		if (m_lastUserPermissions != null)
		{
			// Builds one line with a plus before each granted permission and a minus before each
			// declined one; for example, email granted and user_friends declined give Permissions:
			// +email -user_friends.
			var	permissions = string.Empty;
			
			foreach (var permission in m_lastUserPermissions)
			{
				if (permission.Value)
				{
					permissions = permissions + " +" + permission.Key;
				}
				else
				{
					permissions = permissions + " -" + permission.Key;
				}
			}
			
			GUILayout.Label("Permissions:" + permissions);
		}
		
		if (m_lastUserFriends != null)
		{
			GUILayout.Label("Number of friends in app: " + m_lastUserFriends.Count);
		}
		
		if (m_lastSelectedFriends != null)
		{
			GUILayout.Label("Number of friends invited: " + m_lastSelectedFriends.Count);
			
			for (var selectedFriendIndex = 0; selectedFriendIndex < m_lastSelectedFriends.Count; selectedFriendIndex++)
			{
				GUILayout.Label(m_lastSelectedFriends[selectedFriendIndex].Id + " \t" + m_lastSelectedFriends[selectedFriendIndex].Name);
			}
		}
		
		GUILayout.EndVertical();	
    }
	
	/// <summary>
	/// Formats the status line: for example, true, Login and Ok give [SUCCESS]: Login: Ok, while a
	/// failure gives [FAILURE] Login: Error, with no colon after the tag.
	/// </summary>
	private void DisplayStatus(bool success, EFBRequestType _requestType, EFBReturnCode _returnCode)
	{
		m_lastStatus = (success ? "[SUCCESS]: " : "[FAILURE] ") + _requestType + ": " + _returnCode;
	}
	
	#endregion
}
