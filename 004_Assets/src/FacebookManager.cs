/*
 * Wraps a Facebook handler behind static login, logout, invite and achievement-share flows, and
 * records in PlayerPrefs which Facebook user and game profile are linked on this device. Each
 * public flow first checks that the handler is available, initialized and, where needed, logged
 * in. It then chains asynchronous handler calls and blocked network requests, whose callbacks
 * start the next step. Most paths end in one of the Complete*Flow methods, which hide the loading
 * overlay and invoke the caller's callback; CompleteLoginFlow is also where the link keys read by
 * IsProfileLinkedToFacebook are written. Name, OnBackKey and the lazily created handler are static
 * state shared by every flow, and AutoInit has to run before the flows can pass their
 * initialization check.
 */
using SolraDor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor;

using AcierProtocol;

using Assets;
using Assets.Scripts;
using Assets.Scripts.Achievements;
using Assets.Scripts.Database;
using Assets.Scripts.Native;
using Assets.Scripts.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.Screens.Popup.FacebookInvitePopup;
using Assets.Scripts.UI.Screens.Popup.ThirdPartyAccountPopup;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;


/// <summary>
/// All members are static, so the only state that survives between launches is what the PlayerPrefs
/// keys below hold.
/// </summary>
public static class FacebookManager
{

	private const string OfficialBundleIdentifier = "com.valdemex.assassinscreed.identity";

	private const string AchievementPostFacebookPageUrl = "https://www.facebook.com/ExampleGame";
	private const string AchievementPostCDNUrl = "http://static.cdn.example/0040/fb/";
	private const string AchievementPostTrackingReference = "PostAchievement";

	/// <summary>
	/// Picture suffixes indexed by rank minus one, so ShareAchievement accepts rank indices 1 to 3
	/// only; a mapping with a single rank always uses the last entry.
	/// </summary>
	private static BBList<string> AchievementPostRankMappingSuffix = new BBList<string>() {"_bronze", "_silver", "_gold"};

	/// <summary>
	/// PlayerPrefs keys. The game-id key holds the userIdHash of the profile that was current when
	/// a login flow last succeeded. The logged-in key is 1 after a successful login flow, and 0
	/// after a failed one or after any CompleteLogoutFlow.
	/// </summary>
	private const string FacebookGameIdKey = "FacebookGameId";
	private const string FacebookProfileIdKey = "FacebookUserId";
	private const string FacebookProfileNameKey = "FacebookUserName";
	private const string FacebookLoggedInKey = "FacebookLoggedIn";
	/// <summary>
	/// Set to 1 by RegisterAppInstall after the first successful initialization and not deleted by
	/// ResetProfile.
	/// </summary>
	private const string FacebookRegisteredKey = "FacebookRegistered";

	/// <summary>
	/// True only when a stored game id exists and equals the current profile's userIdHash. For
	/// example, a stored hash matching the profile gives true, while no loaded profile (gameID
	/// null) or no stored key (default null) gives false. The stored Facebook user id plays no part
	/// in this check.
	/// </summary>
	public static bool IsProfileLinkedToFacebook
	{
		get
		{
			UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
			string facebookGameID = PlayerPrefs.GetString(FacebookGameIdKey, null);
			string gameID = profile == null ? null : profile.userIdHash;

			bool isFacebookIdSet = (facebookGameID != null && facebookGameID == gameID);

			return isFacebookIdSet;
		}
	}

	/// <summary>
	/// The three Linked* getters return the stored values only while the link check passes and an
	/// empty string otherwise, so keys left over from another profile read as empty.
	/// </summary>
	public static string LinkedFacebookUserName
	{
		get
		{
			return IsProfileLinkedToFacebook ? PlayerPrefs.GetString(FacebookProfileNameKey) : string.Empty;
		}
	}

	public static string LinkedFacebookUserId
	{
		get
		{
			return IsProfileLinkedToFacebook ? PlayerPrefs.GetString(FacebookProfileIdKey) : string.Empty;
		}
	}

	public static string LinkedFacebookGameId
	{
		get
		{
			return IsProfileLinkedToFacebook ? PlayerPrefs.GetString(FacebookGameIdKey) : string.Empty;
		}
	}

	/// <summary>
	/// Set true by AutoLogin and false by AutoInit; this class only writes it.
	/// </summary>
	public static bool IsAutoLoginInProgress { get; set; }

	public static bool OverrideIsFacebookAvailable { get; set; }

	public static bool IsEnabledForTesting { get; set; }

	/// <summary>
	/// True only when both OverrideIsFacebookAvailable and IsEnabledForTesting are set. It gates
	/// CanShareAchievements but not the flows below, which check FacebookHandler.IsAvailable
	/// instead.
	/// </summary>
	public static bool IsAvailable
	{
		get
		{
			return OverrideIsFacebookAvailable && IsEnabledForTesting;
		}
	}

	public static bool IsInitialized
	{
		get
		{
			return FacebookHandler.IsInitialized;
		}
	}

	public static bool IsLoggedIn
	{
		get
		{
			return FacebookHandler.IsLoggedIn;
		}
	}

	public static bool CanShareAchievements
	{
		get
		{
			return IsAvailable && IsLoggedIn;
		}
	}

	public static string AccessToken
	{
		get
		{
			return FacebookHandler.AccessToken;
		}
	}

	public static string UserId
	{
		get
		{
			return FacebookHandler.UserId;
		}
	}

	/// <summary>
	/// Display name of the logged-in Facebook user. It is filled by FetchFacebookName, or from
	/// PlayerPrefs on the already-logged-in path, cleared by CompleteLogoutFlow, and inserted into
	/// several popup texts.
	/// </summary>
	public static string Name { get; private set; }

	/// <summary>
	/// Created on first access and reused afterwards, so every call in this class goes to the same
	/// FacebookHandlerMobile instance.
	/// </summary>
	public static FacebookHandlerBase FacebookHandler
	{
		get
		{
			if (m_facebookHandler == null)
			{
				m_facebookHandler = new FacebookHandlerMobile();
			}
			return m_facebookHandler;
		}
	}

	private static FacebookHandlerBase m_facebookHandler;
	private static FBLoginFlowCallback m_FBLoginFlowCallback;
	private static bool m_isFacebookReachable = true;

	/// <summary>
	/// Returns at once when the handler reports Facebook unavailable; otherwise it starts TryInit
	/// on the Main instance, which keeps retrying until initialization succeeds.
	/// </summary>
	public static void AutoInit()
	{
		if (!FacebookHandler.IsAvailable)
		{
			return;
		}

		IsAutoLoginInProgress = false;

		Main.Instance.StartCoroutine(TryInit());
	}

	/// <summary>
	/// Shows the loading overlay, then resolves through CompleteLogoutFlow on every branch, which
	/// hides the overlay again. Not being logged in already counts as a successful logout.
	/// </summary>
	public static void Logout(FBLogoutFlowCallback _callback = null)
	{
		ShowLoadingInitOverlay();

		if (!FacebookHandler.IsAvailable)
		{
			// The flow is completed before the error popup is shown, so the popup-hiding step
			// inside CompleteLogoutFlow runs first and does not close the error.
			CompleteLogoutFlow(false, EFBLogoutFlowResult.FacebookUnavailable, _callback);
			ShowFacebookUnavailableError();
		}
		else if (!FacebookHandler.IsInitialized)
		{
			CompleteLogoutFlow(false, EFBLogoutFlowResult.FacebookNotInitialized, _callback);
			ShowFacebookNotInitializedError();
		}
		else if (!FacebookHandler.IsLoggedIn)
		{
			CompleteLogoutFlow(true, EFBLogoutFlowResult.Succeeded, _callback);
		}
		else
		{
			FacebookHandler.FBLogout((bool logoutSuccess, FacebookHandlerBase.EFBRequestType logoutRequestType, FacebookHandlerBase.EFBReturnCode logoutResultCode) =>
			{
				if (!logoutSuccess)
				{
					CompleteLogoutFlow(false, EFBLogoutFlowResult.Failed, _callback);
				}
				else
				{
					CompleteLogoutFlow(true, EFBLogoutFlowResult.Succeeded, _callback);
				}
			});
		}
	}

	/// <summary>
	/// Unlike Logout, shows no overlay or popup and leaves PlayerPrefs and Name untouched. It
	/// reports Failed whenever there is nothing to log out, including the plain not-logged-in case.
	/// </summary>
	public static void LogoutSilently(FBLogoutFlowCallback _callback = null)
	{
		if (!FacebookHandler.IsAvailable || !FacebookHandler.IsInitialized || !FacebookHandler.IsLoggedIn)
		{
			if (_callback != null)
			{
				_callback(false, EFBLogoutFlowResult.Failed);
			}
		}
		else
		{
			FacebookHandler.FBLogout((bool logoutSuccess, FacebookHandlerBase.EFBRequestType logoutRequestType, FacebookHandlerBase.EFBReturnCode logoutResultCode) =>
			{
				if (_callback != null)
				{
					_callback(logoutSuccess, logoutSuccess ? EFBLogoutFlowResult.Succeeded : EFBLogoutFlowResult.Failed);
				}
			});
		}
	}

	/// <summary>
	/// Only attempts a login when this device recorded a link to the current profile and the
	/// logged-in key is present and non-zero. For example, a key value of 0 left by a failed flow
	/// ends with NotLoggedIn through CompleteLoginFlow, which writes 0 again.
	/// </summary>
	public static void AutoLogin(FBLoginFlowCallback _callback = null)
	{
		IsAutoLoginInProgress = true;

		if (!IsProfileLinkedToFacebook || !PlayerPrefs.HasKey(FacebookLoggedInKey) || PlayerPrefs.GetInt(FacebookLoggedInKey) == 0)
		{
			CompleteLoginFlow(false, EFBLoginFlowResult.NotLoggedIn, _callback);
		}
		else
			Login(_callback);
	}

	/// <summary>
	/// Rejects an unavailable or uninitialized handler with a popup, and skips the handler login
	/// when it is already logged in as the Facebook user linked to this profile. Otherwise a
	/// successful handler login continues in FetchFacebookName, which decides between linking,
	/// recovering and resetting.
	/// </summary>
	public static void Login(FBLoginFlowCallback _callback = null)
	{
		ShowLoadingInitOverlay();

		if (!FacebookHandler.IsAvailable)
		{
			CompleteLoginFlow(false, EFBLoginFlowResult.FacebookUnavailable, _callback);
			ShowFacebookUnavailableError();
		}
		else if (!FacebookHandler.IsInitialized)
		{
			CompleteLoginFlow(false, EFBLoginFlowResult.FacebookNotInitialized, _callback);
			ShowFacebookNotInitializedError();
		}
		else if (FacebookHandler.IsLoggedIn && IsProfileLinkedToFacebook && LinkedFacebookUserId == FacebookHandler.UserId)
		{
			// The short path restores Name from PlayerPrefs because FetchFacebookName is not
			// called here.
			Name = LinkedFacebookUserName;
			CompleteLoginFlow(true, EFBLoginFlowResult.AlreadyLoggedIn, _callback);
		}
		else
		{
			FacebookHandler.FBLogin((bool success, FacebookHandlerBase.EFBRequestType requestType, FacebookHandlerBase.EFBReturnCode resultCode) =>
			{
				if (!success)
				{
					CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
					PopUpConfiguration config = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.FACEBOOK_LOGIN_FAILED, ErrorCategory.FACEBOOK, null);
					Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
				}
				else
				{
					FetchFacebookName(_callback);
				}
			});
		}
	}

	/// <summary>
	/// Asks the handler for a friend selection, then walks the chosen friends one at a time through
	/// ProcessInvites; a null selection is reported as Cancelled.
	/// </summary>
	public static void Invite(FBInviteFlowCallback _callback = null)
	{
		if (!FacebookHandler.IsAvailable)
		{
			CompleteInviteFlow(false, EFBInviteFlowResult.FacebookUnavailable, _callback);
			ShowFacebookUnavailableError();
		}
		else if (!FacebookHandler.IsInitialized)
		{
			CompleteInviteFlow(false, EFBInviteFlowResult.FacebookNotInitialized, _callback);
			ShowFacebookNotInitializedError();
		}
		else if (!FacebookHandler.IsLoggedIn)
		{
			CompleteInviteFlow(false, EFBInviteFlowResult.FacebookNotLoggedIn, _callback);
			ShowFacebookNotLoggedInError();
		}
		else
		{
			ShowLoadingInitOverlay();
			FacebookHandler.FBInviteFriends(null, (IList<FacebookHandlerBase.FBFriendInfo> friends) =>
			{
				if (friends == null)
				{
					CompleteInviteFlow(false, EFBInviteFlowResult.Cancelled, _callback);
				}
				else
				{
					// The status object carries the whole walk: ProcessedIndex starts at the first
					// selected friend, and the friend cap comes from the current profile.
					InviteStatus status = new InviteStatus();
					status.ProcessedIndex = 0;
					status.Friends = friends;
					status.AppFriends = Singleton<StateManager>.Instance.ProfileManager.Profile.friends.friendProfiles; // cache them
					status.MaxFriends = Singleton<StateManager>.Instance.ProfileManager.Profile.maxFriends;
					ProcessInvites(_callback, status);
				}
			});
		}
	}

	/// <summary>
	/// Validates the achievement, the rank and the definition, builds the localized link text and
	/// the rank picture URL, then posts through the handler. Every failure path after the login
	/// checks logs an error and completes with FailedOrCancelled.
	/// </summary>
	public static void ShareAchievement(AchievementMapping.Definition _achievementMapping, int _rankIndex, FBShareItemFlowCallback _callback = null)
	{
		if (!FacebookHandler.IsAvailable)
		{
			CompleteShareItemFlow(false, EFBShareItemFlowResult.FacebookUnavailable, _callback);
			ShowFacebookUnavailableError();
		}
		else if (!FacebookHandler.IsInitialized)
		{
			CompleteShareItemFlow(false, EFBShareItemFlowResult.FacebookNotInitialized, _callback);
			ShowFacebookNotInitializedError();
		}
		else if (!FacebookHandler.IsLoggedIn)
		{
			CompleteShareItemFlow(false, EFBShareItemFlowResult.FacebookNotLoggedIn, _callback);
		}
		else
		{
			var achievementsManager = Singleton<StateManager>.Instance.AchievementsManager;

			// Retrieve achievements for user
			AchievementCategoryData achievementCategoryData = achievementsManager.GetAchievementCategoryData(_achievementMapping.categoryId);
			Achievement achievement = null;
			if (!achievementCategoryData.IdToAchievements.TryGetValue(_achievementMapping.id, out achievement))
			{
				Debug.LogError("Could not find achievement for mapping ID " + _achievementMapping.id);
				CompleteShareItemFlow(false, EFBShareItemFlowResult.FailedOrCancelled, _callback);
			}
			else if (_rankIndex <= 0 || _rankIndex > AchievementPostRankMappingSuffix.Count)
			{
				Debug.LogError("Achievement rank is incorrect for mapping ID " + _achievementMapping.id);
				CompleteShareItemFlow(false, EFBShareItemFlowResult.FailedOrCancelled, _callback);
			}
			else
			{
				// Get definition name/description
				Assets.Scripts.Database.AchievementDefinition achievementDefinition = achievementsManager.GetAchievementDefinition(_achievementMapping);
				if (achievementDefinition == null)
				{
					Debug.LogError("Achievement definition not found for mapping ID " + _achievementMapping.id);
					CompleteShareItemFlow(false, EFBShareItemFlowResult.FailedOrCancelled, _callback);
				}
				else
				{
					AchievementMapping.RankDefinition achievementRankDefinition = _achievementMapping.GetRankDefinitionByIdx(_rankIndex);
					if (achievementRankDefinition == null)
					{
						Debug.LogError("Achievement rank definition not found for mapping ID " + _achievementMapping.id);
						CompleteShareItemFlow(false, EFBShareItemFlowResult.FailedOrCancelled, _callback);
					}
					else
					{
						// Only the first condition of the rank feeds the description. With no
						// conditions the goal defaults to 1 and the counter type to
						// InvalidCounter.
						long goal = 1;
						ECounterType counterType = ECounterType.InvalidCounter;
						if (achievementRankDefinition.conditions.Length > 0)
						{
							AchievementMapping.Condition condition = achievementRankDefinition.conditions[0];
							goal = condition.goal;
							counterType = condition.counterType;
						}

						string linkName = LocalizationManager.Instance.Get((StringId)achievementDefinition.NameLocaKey.Key);

						UIAchievementGoal goalDisplay = new UIAchievementGoal(goal, counterType);
						string linkDescription = LocalizationManager.Instance.Get((StringId)achievementDefinition.DescriptionLocaKey.Key,
							new StringMapper() { { "goal", goalDisplay } });

						// The rank index is 1-based here, so rank 2 picks "_silver". A mapping
						// with exactly one rank overrides that with the last suffix, so its rank 1
						// picks "_gold".
						string rankMappingSuffix = AchievementPostRankMappingSuffix[_rankIndex - 1];
						if (_achievementMapping.ranks.Length == 1)
						{
							rankMappingSuffix = AchievementPostRankMappingSuffix[2];
						}
						// The picture name uses the definition's Guid cast to uint. For example,
						// Guid 17 at rank 2 gives achievement_17_silver.png under the CDN base
						// path.
						string picture = string.Format("{0}/achievement_{1}{2}.png", AchievementPostCDNUrl, (uint)achievementDefinition.GameID.Guid, rankMappingSuffix);

						FacebookHandlerBase.FBShareItemInfo shareInfo = new FacebookHandlerBase.FBShareItemInfo();
						shareInfo.linkName = linkName;
						shareInfo.linkDescription = linkDescription;
						shareInfo.linkCaption = LocalizationManager.Instance.Get(StringId.IDS_FACEBOOK_SHARE_ACHIEVEMENT_CAPTION);
						shareInfo.picture = new Uri(picture);
						shareInfo.reference = _achievementMapping.id;

						FacebookHandler.FBShareItem(shareInfo, delegate(bool success, FacebookHandlerBase.EFBRequestType requestType, FacebookHandlerBase.EFBReturnCode resultCode)
						{
							if (!success)
							{
								CompleteShareItemFlow(false, EFBShareItemFlowResult.FailedOrCancelled, _callback);
							}
							else
							{
								CompleteShareItemFlow(true, EFBShareItemFlowResult.Succeeded, _callback);
							}
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Logs out of Facebook without waiting, deletes the four link keys, clears local storage and
	/// the mail cache, and abandons the user profile. If abandoning fails, an error popup is shown
	/// and the login flow fails. Otherwise the OK button of the confirmation completes with
	/// ResetAccount and quits the application.
	/// </summary>
	public static void ResetProfile(FBLoginFlowCallback _callback = null)
	{
		// Logout of facebook
		FacebookHandler.FBLogout(null);

		if (PlayerPrefs.HasKey(FacebookProfileIdKey))
		{
			PlayerPrefs.DeleteKey(FacebookProfileIdKey);
		}
		if (PlayerPrefs.HasKey(FacebookLoggedInKey))
		{
			PlayerPrefs.DeleteKey(FacebookLoggedInKey);
		}
		if (PlayerPrefs.HasKey(FacebookProfileNameKey))
		{
			PlayerPrefs.DeleteKey(FacebookProfileNameKey);
		}
		if (PlayerPrefs.HasKey(FacebookGameIdKey))
		{
			PlayerPrefs.DeleteKey(FacebookGameIdKey);
		}

		// Clear local storage
		SolraDor.Utils.Singleton<LocalStorage>.Instance.Clear();
		MailCache.Clear();

		// Abandon user profile
		bool abandoned = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.AbandonUserProfile();

		if (!abandoned)
		{
			PopUpConfiguration errorPopupConfig = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.UnknownCode, ErrorCategory.UnknownCategory, null);
			Singleton<UIScreenManager>.Instance.ShowPopUpScreen(errorPopupConfig);
			CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
			return;
		}

		PopUpConfiguration resetCompleteConfig = new PopUpConfiguration()
		{
			Data = new ErrorContent.ErrorData()
			{
				Description = LocalizationManager.Instance.Get(StringId.IDS_SOCIAL_POPUP_NEWGAME_DESCRIPTION)
			},
			Heading = LocalizationManager.Instance.Get(StringId.IDS_SOCIAL_POPUP_NEWGAME_TITLE),
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration()
				{
					Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_OK),
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
						CompleteLoginFlow(true, EFBLoginFlowResult.ResetAccount, _callback);
						UIUtil.QuitApplication();
					}
				}
			}
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(resetCompleteConfig);
	}

	/// <summary>
	/// Reached once per friend through callbacks rather than a loop. Each call hides the overlay
	/// and then takes one of three paths: it marks every remaining friend as list-full, starts the
	/// checks for the friend at ProcessedIndex, or summarizes once the index reaches the end. Every
	/// downstream branch increments ProcessedIndex exactly once before calling back here, which is
	/// what moves the walk forward.
	/// </summary>
	private static void ProcessInvites(FBInviteFlowCallback _callback, InviteStatus _inviteStatus)
	{
		HideLoadingOverlay();

		IList<FacebookHandlerBase.FBFriendInfo> friends = _inviteStatus.Friends;

		// friend list is full: mark the remaining friends
		if (_inviteStatus.AppFriends.Count + _inviteStatus.Invited.Count >= _inviteStatus.MaxFriends)
		{
			for (; _inviteStatus.ProcessedIndex < friends.Count; )
			{
				FacebookHandlerBase.FBFriendInfo friend = friends[_inviteStatus.ProcessedIndex];
				_inviteStatus.ProcessedIndex++;
				_inviteStatus.FriendListFull.Add(friend);
			}
			SummarizeInvites(_inviteStatus, _callback);
		}
		// continue
		else if (_inviteStatus.ProcessedIndex < friends.Count)
		{
			FacebookHandlerBase.FBFriendInfo friend = friends[_inviteStatus.ProcessedIndex];

			// The overlay stays up for the name request and the status queries that follow; the
			// next ProcessInvites call hides it.
			ShowLoadingInitOverlay();
			FacebookHandler.FBGetName(friend.Id, null, (string name) =>
			{
				friend.Name = name;

				CheckFriendStatus(friend, _inviteStatus, _callback, ProcessInvites);
			});
		}
		else
		{
			SummarizeInvites(_inviteStatus, _callback);
		}
	}

	/// <summary>
	/// Asks the server whether the friend's Facebook id belongs to a registered player. An error
	/// puts the friend in Failed, and an unregistered id puts it in DontHaveGame. A player whose
	/// userIdHash already appears in AppFriends goes to AlreadyFriends; only the remaining case
	/// sends a friend request.
	/// </summary>
	private static void CheckFriendStatus(FacebookHandlerBase.FBFriendInfo _friend, InviteStatus _inviteStatus, FBInviteFlowCallback _callback, FBProcessInvitesCallback _processCallback)
	{
		UINetworkAdaptor.BlockedNetworkRequest((AsyncCallback _asyncResult) =>
			{
				Singleton<StateManager>.Instance.ProfileManager.QueryFbStatusById(_friend.Id, ESocialNetwork.eFacebook, _asyncResult, null);
			},
			null,
			(IAsyncResult _response) =>
				{
					if (_response.IsError()) 
					{
						_inviteStatus.ProcessedIndex++;
						_inviteStatus.Failed.Add(_friend);
						_processCallback(_callback, _inviteStatus);
						return;
					}

					AcierProtocol.FBStatusByIdResponse response = ((AsyncDataResult<AcierProtocol.FBStatusByIdResponse>)_response).Result();
					EFBStatus fbStatus = response.status;
					UserProfile profile = response.userProfile;

					bool FbAccHasProfile = (fbStatus == EFBStatus.UserRegistered);

					if (!FbAccHasProfile)
					{
						_inviteStatus.ProcessedIndex++;
						_inviteStatus.DontHaveGame.Add(_friend);
						_processCallback(_callback, _inviteStatus);
					}
					else
					{
						string friendUserIdHash = profile.userIdHash;

						for (int i = 0; i < _inviteStatus.AppFriends.Count; ++i)
						{
							FriendProfile friend = _inviteStatus.AppFriends[i];

							if (friend.userIdHash == friendUserIdHash)
							{
								_inviteStatus.ProcessedIndex++;
								_inviteStatus.AlreadyFriends.Add(_friend);
								_processCallback(_callback, _inviteStatus);
								return;
							}
						}

						InviteFriend(_friend, _callback, _inviteStatus, profile, _processCallback);
					}
				});
	}

	/// <summary>
	/// Sends a friend request to the registered player's userIdHash. On success the friend goes
	/// into Invited, which also counts toward the cap checked in ProcessInvites; on error it goes
	/// into Failed.
	/// </summary>
	private static void InviteFriend(FacebookHandlerBase.FBFriendInfo _friend, FBInviteFlowCallback _callback, InviteStatus _inviteStatus, UserProfile _profile, FBProcessInvitesCallback _processCallback)
	{
		UINetworkAdaptor.BlockedNetworkRequest((AsyncCallback _asyncResult) =>
			{
				Singleton<StateManager>.Instance.ProfileManager.SendFriendRequest(_profile.userIdHash, EModuleOrigin.EMOACTION_FROM_FB, _asyncResult, null);
			},
			null,
			(IAsyncResult _response) =>
			{
				if (_response.IsError()) 
				{
					_inviteStatus.ProcessedIndex++;
					_inviteStatus.Failed.Add(_friend);
					_processCallback(_callback, _inviteStatus);
					return;
				}

				AcierProtocol.SendFriendRequestResponse dummy = ((AsyncDataResult<AcierProtocol.SendFriendRequestResponse>)_response).Result();
				_inviteStatus.ProcessedIndex++;
				_inviteStatus.Invited.Add(_friend);
				_processCallback(_callback, _inviteStatus);
			});
	}

	/// <summary>
	/// An empty selection completes at once. Otherwise the popup receives the whole InviteStatus,
	/// and both its OK and close buttons complete the flow as Succeeded, however many friends
	/// failed.
	/// </summary>
	private static void SummarizeInvites(InviteStatus _inviteStatus, FBInviteFlowCallback _callback)
	{
		if (_inviteStatus.Friends.Count == 0)
		{
			CompleteInviteFlow(true, EFBInviteFlowResult.Succeeded, _callback);
		}
		else
		{
			PopUpConfiguration config = new PopUpConfiguration()
			{
				ShowCloseButton = true,
				OnCloseButtonClicked = () =>
				{
					HideLoadingOverlay();
					CompleteInviteFlow(true, EFBInviteFlowResult.Succeeded, _callback);
				},
				Aligntarget = UIPopup.EContentAlignTarget.Top,
				Heading = LocalizationManager.Instance.Get(StringId.IDS_MECHANICAL_DRIVE_FRIENDINVITATION_TITLE),
				Buttons = new PopUpButtonConfiguration[]
					{
						new PopUpButtonConfiguration()
						{
							Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_OK),
							ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
							OnButtonPressed = (a) => 
							{
								HideLoadingOverlay();
								CompleteInviteFlow(true, EFBInviteFlowResult.Succeeded, _callback);
							}
						}
					},
				Data = new FacebookInviteContent.FacebookInviteData()
				{
					FacebookName = Name,
					Status = _inviteStatus
				}
			};
			Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
		}
	}

	/// <summary>
	/// Fetches pending app requests and deletes each one with an empty completion; a null result
	/// ends without action. In this class it is called only from CompleteLoginFlow.
	/// </summary>
	private static void ProcessAppRequests()
	{
		// Check for any app requests

		FacebookHandler.FBGetAppRequests(null, (IList<FacebookHandlerBase.FBAppRequestInfo> requests) =>
		{
			if (requests == null)
			{
				return;
			}

			for (int i = 0; i < requests.Count; ++i)
			{
				FacebookHandlerBase.FBAppRequestInfo request = requests[i];

				FacebookHandler.FBDeleteAppRequest(request, delegate(bool success, FacebookHandlerBase.EFBRequestType requestType, FacebookHandlerBase.EFBReturnCode returnCode)
				{
				});
			}
		});
	}

	/// <summary>
	/// Clears Name, then requests the current user's name; the second callback stores that name,
	/// while the first decides how the flow continues. Without a stored link, the server account
	/// status chooses between linking this profile and showing a choice popup when the Facebook
	/// account belongs to another profile. With a link stored, the status check confirms the same
	/// account, recovers the registered profile, or offers a new game.
	/// </summary>
	private static void FetchFacebookName(FBLoginFlowCallback _callback)
	{
		Name = string.Empty;
		FacebookHandler.FBGetName("me",
			(bool success, FacebookHandlerBase.EFBRequestType requestType, FacebookHandlerBase.EFBReturnCode resultCode) =>
			{
				if (!success)
				{
					CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
					PopUpConfiguration config = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.FACEBOOK_LOGIN_FAILED, ErrorCategory.FACEBOOK, null);
					Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
				}
				else if (!IsProfileLinkedToFacebook)
				{
					// The back key cancels silently while the status request runs;
					// HideLoadingOverlay clears this handler again.
					OnBackKey = () => 
					{
						HideLoadingOverlay();
						SilentCancel(_callback);
					};
					FetchFacebookAccountStatus(delegate(bool registered, UserProfile userProfile)
						{
							if (!registered)
							{
								LinkCurrentProfileToFacebook(_callback);
							}
							else
							{
								bool idsAreSame = false;
								UserProfile currentProfile = Singleton<StateManager>.Instance.ProfileManager.Profile;
								// Linking is also chosen when the Facebook account is registered
								// to the profile that is already loaded, compared by profile id.
								if (currentProfile != null && userProfile != null && currentProfile.id == userProfile.id)
								{
									idsAreSame = true;
								}

								if (idsAreSame)
								{
									LinkCurrentProfileToFacebook(_callback);
								}
								else
								{
									// When a Weibo link is active, only the load option is
									// offered; otherwise the player may keep the current profile
									// or load the other one.
									if (WeiboManager.IsWeiboAvailable && WeiboManager.IsProfileLinkedToWeibo)
									{
										ShowLoadProfilePopup(userProfile, _callback);
									}
									else
									{
										ShowKeepCurrentAndLoadProfilePopup(userProfile, _callback);
									}
								}
							}
						}, _callback);
				}
				else
				{
					FetchFacebookAccountStatus(delegate(bool registered, UserProfile userProfile)
						{
							// The stored link counts only if the stored Facebook user id matches
							// the handler's user and the stored game id matches the profile the
							// server returned. For example, the same Facebook user whose account
							// now belongs to another profile falls through to the branches below.
							bool isProfileLinkedToFacebook = (LinkedFacebookUserId == FacebookHandler.UserId) && userProfile != null && LinkedFacebookGameId == userProfile.userIdHash;
							if (isProfileLinkedToFacebook)
							{
								CompleteLoginFlow(true, EFBLoginFlowResult.LoggedInSameAccount, _callback);
							}
							else
							{
								// A registered account is recovered straight away, with no warning
								// popup. An unregistered one gets the new-game-or-cancel popup,
								// whose new-game button runs ResetProfile.
								if (registered)
								{
									RecoverProfile(_callback, userProfile != null ? userProfile.userIdHash : string.Empty);
								}
								else
								{
								PopUpConfiguration popConfig = new PopUpConfiguration()
								{

									ShowCloseButton = true,
									OnCloseButtonClicked = () =>
									{
										HideLoadingOverlay();
										SilentCancel(_callback);
									},
									Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
									Heading = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_TITLE),
									Buttons = new PopUpButtonConfiguration[]
									{
										new PopUpButtonConfiguration()
										{
											Label = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_NEW_GAME),
											OnButtonPressed = (a) =>
											{
												HideLoadingOverlay();
												ResetProfile(_callback);
											}
										},
										new PopUpButtonConfiguration()
										{
											Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_CANCEL),
											OnButtonPressed = (a) =>
											{
												HideLoadingOverlay();
												SilentCancel(_callback);
											}
										}
									},
									Data = new ErrorContent.ErrorData()
									{
										Description = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_DESCRIPTION, new StringMapper() { { "name", Name } })
									}
								};
								Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popConfig);
								}
							}
						}, _callback);
				}
			},
			(string name) =>
			{
				Name = name;
			});
	}

	/// <summary>
	/// Queries the server with the handler's access token and reports whether the Facebook account
	/// is registered, along with the returned profile. The DefaultHandler fails the login flow with
	/// a generic error popup, and the response callback forwards only non-error results.
	/// </summary>
	private static void FetchFacebookAccountStatus(FBAccountStatusCallback _registeredCallback, FBLoginFlowCallback _callback)
	{
		UINetworkAdaptor.BlockedNetworkRequest((AsyncCallback _asyncResult) =>
			{
				Singleton<StateManager>.Instance.ProfileManager.QueryFbStatus(FacebookHandler.AccessToken, ESocialNetwork.eFacebook, _asyncResult, null);
			},
			new DefaultHandler(() =>
				{
					CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
					PopUpConfiguration errorPopup = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.UnknownCode, ErrorCategory.UnknownCategory, null);
					Singleton<UIScreenManager>.Instance.ShowPopUpScreen(errorPopup);
				}),
			(IAsyncResult _response) =>
				{
					if (_response.IsError()) 
					{
						return;
					}

					AcierProtocol.FBStatusResponse response = ((AsyncDataResult<AcierProtocol.FBStatusResponse>)_response).Result();
					EFBStatus fbStatus = response.status;
					UserProfile profile = response.userProfile;

					bool FbAccHasProfile = (fbStatus == EFBStatus.UserRegistered);
					if (_registeredCallback != null)
					{
						_registeredCallback(FbAccHasProfile, profile);
					}
				});
	}

	/// <summary>
	/// Public form of the status query keyed by a Facebook id; the callback runs only on a
	/// non-error response.
	/// </summary>
	public static void QueryNewFbUserStatusById(string _facebookId, QueryFbStatusByIdCallback _newFbUserCallback)
	{
		UINetworkAdaptor.BlockedNetworkRequest((AsyncCallback _asyncResult) =>
			{
				Singleton<StateManager>.Instance.ProfileManager.QueryFbStatusById(_facebookId, ESocialNetwork.eFacebook, _asyncResult, null);
			},
			null,
			(IAsyncResult _response) =>
			{
				if (_response.IsError()) 
				{
					return;
				}

				AcierProtocol.FBStatusByIdResponse response = ((AsyncDataResult<AcierProtocol.FBStatusByIdResponse>)_response).Result();
				EFBStatus fbStatus = response.status;
				UserProfile profile = response.userProfile;

				bool FbAccHasProfile = (fbStatus == EFBStatus.UserRegistered);
				_newFbUserCallback(FbAccHasProfile, profile);
			});
	}

	/// <summary>
	/// Ends a login flow as FailedOrCancelled without a popup. Through CompleteLoginFlow this also
	/// logs out of Facebook and writes 0 to the logged-in key.
	/// </summary>
	private static void SilentCancel(FBLoginFlowCallback _callback)
	{
		CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
	}

	/// <summary>
	/// Binds the Facebook access token to the current profile, passing false as the fifth argument,
	/// then shows a success popup. Its OK button completes with LinkedToNewProfile, and that
	/// completion writes the link keys for the current profile.
	/// </summary>
	private static void LinkCurrentProfileToFacebook(FBLoginFlowCallback _callback)
	{
		UINetworkAdaptor.BlockedNetworkRequest((AsyncCallback _asyncResult) =>
			{
				Singleton<StateManager>.Instance.ProfileManager.ModifyPlayerProfileName(null, ESocialNetwork.eFacebook, FacebookHandler.AccessToken, EModuleOrigin.EMOBING_FROM_FACEBOOK, false, _asyncResult, null);
			},
			new DefaultHandler(() =>
				{
					CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
					PopUpConfiguration errorPopup = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.UnknownCode, ErrorCategory.UnknownCategory, null);
					Singleton<UIScreenManager>.Instance.ShowPopUpScreen(errorPopup);
				}),
			(IAsyncResult _response) =>
				{
					if (_response.IsError()) 
					{
						return;
					}

					PopUpConfiguration successHandling = new PopUpConfiguration()
					{
						ShowCloseButton = false,
						Aligntarget = UIPopup.EContentAlignTarget.Heading,
						Heading = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_LINK_TITLE),
						Buttons = new PopUpButtonConfiguration[]
						{
							new PopUpButtonConfiguration()
							{
								Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_OK),
								OnButtonPressed = (a) =>
								{
									HideLoadingOverlay();
									CompleteLoginFlow(true, EFBLoginFlowResult.LinkedToNewProfile, _callback);
								}
							}
						},
						Data = new ErrorContent.ErrorData()
						{
							Description = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_LINK_DESCRIPTION_FACEBOOK, new StringMapper() { { "name", Name } })
						}
					};
					Singleton<UIScreenManager>.Instance.ShowPopUpScreen(successHandling);
				});
	}

	/// <summary>
	/// Confirmation step before RecoverProfile; the close button and the cancel button both end the
	/// flow through SilentCancel.
	/// </summary>
	private static void WarnRecoverProfile(FBLoginFlowCallback _callback, string _requestedIdHash)
	{
		PopUpConfiguration confirm = new PopUpConfiguration()
		{
			ShowCloseButton = true,
			OnCloseButtonClicked = () =>
			{
				HideLoadingOverlay();
				SilentCancel(_callback);
			},
			Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
			Heading = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_THIRSPARTY_WARNING_TITLE),
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration()
					{
						Label = LocalizationManager.Instance.Get(StringId.ACTION_CONTINUE),
						OnButtonPressed = (a) =>
						{
							HideLoadingOverlay();
							RecoverProfile(_callback, _requestedIdHash);
						}
					},
				new PopUpButtonConfiguration()
					{
						Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_CANCEL),
						OnButtonPressed = (a) =>
						{
							HideLoadingOverlay();
							SilentCancel(_callback);
						}
					}
			},

			Data = new ErrorContent.ErrorData()
			{
				Description = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_THIRSPARTY_WARNING_DESCRIPTION)
			}
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(confirm);
	}

	/// <summary>
	/// Same confirmation pattern as WarnRecoverProfile, except that continuing runs
	/// OverrideOldProfile.
	/// </summary>
	private static void WarnOverrideOldProfile(FBLoginFlowCallback _callback, string _requestedIdHash)
	{
		PopUpConfiguration confirm = new PopUpConfiguration()
		{
			ShowCloseButton = true,
			OnCloseButtonClicked = () =>
			{
				HideLoadingOverlay();
				SilentCancel(_callback);
			},
			Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
			Heading = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_OVERRIDE_TITLE),
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration()
				{
					Label = LocalizationManager.Instance.Get(StringId.ACTION_CONTINUE),
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
						OverrideOldProfile(_callback, _requestedIdHash);
					}
				},
				new PopUpButtonConfiguration()
				{
					Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_CANCEL),
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
						SilentCancel(_callback);
					}
				}
			},

			Data = new ErrorContent.ErrorData()
			{
				Description = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_OVERRIDE_DESCRIPTION)
			}
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(confirm);
	}

	/// <summary>
	/// Sends the same bind request as LinkCurrentProfileToFacebook, then requires that the profile
	/// now loaded has the requested userIdHash; a mismatch fails the flow with an error popup.
	/// </summary>
	private static void RecoverProfile(FBLoginFlowCallback _callback, string _requestedIdHash)
	{
		UINetworkAdaptor.BlockedNetworkRequest((AsyncCallback _asyncResult) =>
		{
			Singleton<StateManager>.Instance.ProfileManager.ModifyPlayerProfileName(null, ESocialNetwork.eFacebook, FacebookHandler.AccessToken, EModuleOrigin.EMOBING_FROM_FACEBOOK, false, _asyncResult, null);
		},
		new DefaultHandler(() =>
		{
			CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
			PopUpConfiguration errorPopup = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.UnknownCode, ErrorCategory.UnknownCategory, null);
			Singleton<UIScreenManager>.Instance.ShowPopUpScreen(errorPopup);
		}),
		(IAsyncResult _response) =>
		{
			if (_response.IsError()) 
			{
				return;
			}

			if (Singleton<StateManager>.Instance.ProfileManager.Profile.userIdHash != _requestedIdHash)
			{
				CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
				PopUpConfiguration errorPopup = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.UnknownCode, ErrorCategory.UnknownCategory, null);
				Singleton<UIScreenManager>.Instance.ShowPopUpScreen(errorPopup);
				return;
			}

			// Logout Weibo (if available) without login complete callback
            if (WeiboManager.IsWeiboAvailable && WeiboManager.IsProfileLinkedToWeibo)
			{
				WeiboManager.Logout((bool success, WeiboManager.EWeiboLogoutResult result) =>
				{

				});
			}

			// The OK button completes with RecoveredAccount, which does not trigger
			// ProcessAppRequests, and then quits the application.
			PopUpConfiguration successHandling = new PopUpConfiguration()
			{
				Data = new ErrorContent.ErrorData()
				{
					Description = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_RECOVERED_DESCRIPTION, new StringMapper() { { "name", Name } })
				},
				Heading = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_RECOVERED_TITLE),
				Buttons = new PopUpButtonConfiguration[]
				{
					new PopUpButtonConfiguration()
					{
						Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_OK),
						OnButtonPressed = (a) =>
						{
							HideLoadingOverlay();
							CompleteLoginFlow(true, EFBLoginFlowResult.RecoveredAccount, _callback);
							UIUtil.QuitApplication();
						}
					}
				}
			};
			Singleton<UIScreenManager>.Instance.ShowPopUpScreen(successHandling);
		});
	}

	/// <summary>
	/// Differs from LinkCurrentProfileToFacebook only in passing true as the fifth argument and
	/// completing with OldProfileOverriden.
	/// </summary>
	private static void OverrideOldProfile(FBLoginFlowCallback _callback, string _requestedIdHash)
	{
		UINetworkAdaptor.BlockedNetworkRequest((AsyncCallback _asyncResult) =>
			{
				Singleton<StateManager>.Instance.ProfileManager.ModifyPlayerProfileName(null, ESocialNetwork.eFacebook, FacebookHandler.AccessToken, EModuleOrigin.EMOBING_FROM_FACEBOOK, true, _asyncResult, null);
			},
			new DefaultHandler(() =>
				{
					CompleteLoginFlow(false, EFBLoginFlowResult.FailedOrCancelled, _callback);
					PopUpConfiguration errorPopup = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.UnknownCode, ErrorCategory.UnknownCategory, null);
					Singleton<UIScreenManager>.Instance.ShowPopUpScreen(errorPopup);
				}),
			(IAsyncResult _response) =>
				{
					if (_response.IsError()) 
					{
						return;
					}

					PopUpConfiguration successHandling = new PopUpConfiguration()
					{
						ShowCloseButton = false,
						Aligntarget = UIPopup.EContentAlignTarget.Heading,
						Heading = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_LINK_TITLE),
						Buttons = new PopUpButtonConfiguration[]
						{
							new PopUpButtonConfiguration()
							{
								Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_OK),
								OnButtonPressed = (a) =>
								{
									HideLoadingOverlay();
									CompleteLoginFlow(true, EFBLoginFlowResult.OldProfileOverriden, _callback);
								}
							}
						},
						Data = new ErrorContent.ErrorData()
						{
							Description = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_LINK_DESCRIPTION_FACEBOOK, new StringMapper() { { "name", Name } })
						}
					};
					Singleton<UIScreenManager>.Instance.ShowPopUpScreen(successHandling);
				});
	}

	/// <summary>
	/// Central end of the login paths. On success while the handler is logged in, it stores the
	/// Facebook id, Name and the current profile's userIdHash, which is what makes
	/// IsProfileLinkedToFacebook true; with no profile loaded the game-id key is deleted, so the
	/// link check fails. Any other outcome logs out of Facebook and writes 0. The caller's callback
	/// runs last, after PlayerPrefs are updated.
	/// </summary>
	private static void CompleteLoginFlow(bool _success, EFBLoginFlowResult _result, FBLoginFlowCallback _callback)
	{
		HideLoadingOverlay();

		if (_success && FacebookHandler.IsLoggedIn)
		{
			// Store profile details locally
			PlayerPrefs.SetString(FacebookProfileIdKey, FacebookHandler.UserId);
			PlayerPrefs.SetString(FacebookProfileNameKey, Name);
			UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
			if (profile != null)
			{
				PlayerPrefs.SetString(FacebookGameIdKey, profile.userIdHash);
			}
			else
			{
				PlayerPrefs.DeleteKey(FacebookGameIdKey);
			}

			PlayerPrefs.SetInt(FacebookLoggedInKey, 1);
		}
		else
		{
			// Logout Facebook when the login flow did not succeed
			if (FacebookHandler.IsLoggedIn)
			{
				FacebookHandler.FBLogout(null);
			}

			PlayerPrefs.SetInt(FacebookLoggedInKey, 0);
		}

		// Process app requests except for reset account
		if (_success && _result != EFBLoginFlowResult.ResetAccount &&
            _result != EFBLoginFlowResult.AlreadyLoggedIn && _result != EFBLoginFlowResult.RecoveredAccount && _result != EFBLoginFlowResult.OldProfileOverriden)
		{
			ProcessAppRequests();
		}

		if (_callback != null)
		{
			_callback(_success, _result);
		}
	}

	/// <summary>
	/// Runs for every Logout branch, including failures, so the logged-in key becomes 0 and Name is
	/// cleared even when the handler logout failed.
	/// </summary>
	private static void CompleteLogoutFlow(bool _success, EFBLogoutFlowResult _result, FBLogoutFlowCallback _callback)
	{
		HideLoadingOverlay();
		PlayerPrefs.SetInt(FacebookLoggedInKey, 0);
		Name = string.Empty;

		if (_callback != null)
		{
			_callback(_success, _result);
		}
	}

	/// <summary>
	/// Invite and share completions only hide the overlay and notify the caller; they change no
	/// stored state.
	/// </summary>
	private static void CompleteInviteFlow(bool _success, EFBInviteFlowResult _result, FBInviteFlowCallback _callback)
	{
		HideLoadingOverlay();

		if (_callback != null)
		{
			_callback(_success, _result);
		}
	}

	private static void CompleteShareItemFlow(bool _success, EFBShareItemFlowResult _result, FBShareItemFlowCallback _callback)
	{
		HideLoadingOverlay();

		if (_callback != null)
		{
			_callback(_success, _result);
		}
	}

	/// <summary>
	/// Callback types for the public flows; each flow callback receives a success flag and a result
	/// value from the matching enum below.
	/// </summary>
	public delegate void FBLoginFlowCallback(bool _success, EFBLoginFlowResult _result);
	public delegate void FBLogoutFlowCallback(bool _success, EFBLogoutFlowResult _result);
	public delegate void FBAccountStatusCallback(bool _registered, UserProfile _userProfile);
	public delegate void FBInviteFlowCallback(bool _success, EFBInviteFlowResult _result);
	public delegate void FBShareItemFlowCallback(bool _success, EFBShareItemFlowResult _result);
	public delegate void QueryFbStatusByIdCallback(bool _fbHasProfile, UserProfile _newUserProfile);
	/// <summary>
	/// Lets CheckFriendStatus and InviteFriend hand control back to ProcessInvites, which Invite
	/// passes in as this delegate.
	/// </summary>
	private delegate void FBProcessInvitesCallback(FBInviteFlowCallback _callback, InviteStatus _inviteStatus);

	/// <summary>
	/// Results passed to FBLoginFlowCallback. In this class, success is true with AlreadyLoggedIn,
	/// LinkedToNewProfile, LoggedInSameAccount, RecoveredAccount, ResetAccount and
	/// OldProfileOverriden.
	/// </summary>
	public enum EFBLoginFlowResult
	{
		NotLoggedIn,
		FailedOrCancelled,
		FacebookUnavailable,
		FacebookNotInitialized,
		FacebookUnreachable,
		AlreadyLoggedIn,
		LinkedToNewProfile,
		LoggedInSameAccount,
		RecoveredAccount,
		ResetAccount,
		OldProfileOverriden
	}

	public enum EFBLogoutFlowResult
	{
		FacebookUnavailable,
		FacebookNotInitialized,
		Failed,
		Succeeded
	}

	public enum EFBInviteFlowResult
	{
		FacebookUnavailable,
		FacebookNotInitialized,
		FacebookNotLoggedIn,
		Failed,
		Cancelled,
		Succeeded
	}

	public enum EFBShareItemFlowResult
	{
		FacebookUnavailable,
		FacebookNotInitialized,
		FacebookNotLoggedIn,
		FailedOrCancelled,
		Succeeded
	}

	/// <summary>
	/// Mutable state of one invite walk, shared by reference through every callback. ProcessedIndex
	/// points at the next friend in Friends, and each processed friend is added to exactly one of
	/// Invited, AlreadyFriends, DontHaveGame, FriendListFull or Failed.
	/// </summary>
	public class InviteStatus
	{
		public int ProcessedIndex;
		public int MaxFriends;
		public IList<FacebookHandlerBase.FBFriendInfo> Friends = new BBList<FacebookHandlerBase.FBFriendInfo>();
		public IList<FacebookHandlerBase.FBFriendInfo> Invited = new BBList<FacebookHandlerBase.FBFriendInfo>();
		public IList<FacebookHandlerBase.FBFriendInfo> AlreadyFriends = new BBList<FacebookHandlerBase.FBFriendInfo>();
		public IList<FacebookHandlerBase.FBFriendInfo> DontHaveGame = new BBList<FacebookHandlerBase.FBFriendInfo>();
		public IList<FacebookHandlerBase.FBFriendInfo> FriendListFull = new BBList<FacebookHandlerBase.FBFriendInfo>();
		public IList<FacebookHandlerBase.FBFriendInfo> Failed = new BBList<FacebookHandlerBase.FBFriendInfo>();
		/// <summary>
		/// Replaced in Invite by the current profile's friend list; used both for the cap and for
		/// the already-friends match.
		/// </summary>
		public IList<FriendProfile> AppFriends = new BBList<FriendProfile>();
	}

	public delegate void BackKeyHandler();
	/// <summary>
	/// Back-key action for the current popup; FetchFacebookName sets it, and every
	/// HideLoadingOverlay call resets it to null.
	/// </summary>
	public static BackKeyHandler OnBackKey = null;

	/// <summary>
	/// Writes the registered flag the first time; later calls read 1 and return.
	/// </summary>
	private static void RegisterAppInstall()
	{
		// Already registered
		if (PlayerPrefs.GetInt(FacebookRegisteredKey, 0) == 1)
		{
			return;
		}

		PlayerPrefs.SetInt(FacebookRegisteredKey, 1);
	}

	/// <summary>
	/// Calls FBInit on each pass until the handler reports initialized, so a slow attempt may be
	/// followed by further FBInit calls before it finishes. Any successful attempt runs
	/// RegisterAppInstall.
	/// </summary>
	private static IEnumerator TryInit()
	{
		while (!FacebookHandler.IsInitialized)
		{
			FacebookHandler.FBInit((bool success, FacebookHandlerBase.EFBRequestType requestType, FacebookHandlerBase.EFBReturnCode returnCode) =>
				{
					if (success)
					{
						RegisterAppInstall();
					}
				});

			// Retry every 10 seconds if not reachable, 2 seconds otherwise.
			yield return new WaitForSeconds(Application.internetReachability == NetworkReachability.NotReachable ? 10 : 2);
		}
	}

	/// <summary>
	/// Offered when the current profile is Weibo-linked. Cancel also logs out of Facebook silently
	/// before ending the flow, and load recovers the other profile without a warning step.
	/// </summary>
	private static void ShowLoadProfilePopup(UserProfile userProfile, FBLoginFlowCallback _callback)
	{
		PopUpConfiguration config = new PopUpConfiguration()
		{
			ShowCloseButton = true,
			OnCloseButtonClicked = () =>
			{
				HideLoadingOverlay();
				SilentCancel(_callback);
			},
			Aligntarget = UIPopup.EContentAlignTarget.Top,
			Heading = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_TITLE),
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration()
				{
					Label = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_CANCEL),
					ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
						LogoutSilently();
						SilentCancel(_callback);
					}
				},
				new PopUpButtonConfiguration()
				{
					Label = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_LOAD),
					ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
						RecoverProfile(_callback, userProfile != null ? userProfile.userIdHash : string.Empty);
					}
				}
			},
			Data = new ThirdPartyAccountContent.ThirdPartyAccountData()
			{
				ShowOnlyLoadProfile = true,
				ThirdPartyType = ThirdPartyAccountContent.ThirdPartyAccountData.EThirdPartyType.Facebook,
				ThirdPartyName = Name,
				CurrentProfile = Singleton<StateManager>.Instance.ProfileManager.Profile,
				ThirdPartyProfile = userProfile
			}
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
	}

	/// <summary>
	/// Both choices pass through a confirmation popup: keep leads to WarnOverrideOldProfile and
	/// load leads to WarnRecoverProfile. A null server profile becomes an empty requested hash.
	/// </summary>
	private static void ShowKeepCurrentAndLoadProfilePopup(UserProfile userProfile, FBLoginFlowCallback _callback)
	{
		PopUpConfiguration config = new PopUpConfiguration()
		{
			ShowCloseButton = true,
			OnCloseButtonClicked = () =>
			{
				HideLoadingOverlay();
				SilentCancel(_callback);
			},
			Aligntarget = UIPopup.EContentAlignTarget.Top,
			Heading = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_TITLE),
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration()
				{
					Label = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_KEEP),
					ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
						WarnOverrideOldProfile(_callback, userProfile != null ? userProfile.userIdHash : string.Empty);
					}
				},
				new PopUpButtonConfiguration()
				{
					Label = LocalizationManager.Instance.Get(StringId.IDS_ACCOUNT_DIFF_LOAD),
					ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
						WarnRecoverProfile(_callback, userProfile != null ? userProfile.userIdHash : string.Empty);
					}
				}
			},
			Data = new ThirdPartyAccountContent.ThirdPartyAccountData()
			{
				ThirdPartyType = ThirdPartyAccountContent.ThirdPartyAccountData.EThirdPartyType.Facebook,
				ThirdPartyName = Name,
				CurrentProfile = Singleton<StateManager>.Instance.ProfileManager.Profile,
				ThirdPartyProfile = userProfile
			}
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
	}

	/// <summary>
	/// The three error popups share one shape: a heading, a description and an OK button that only
	/// hides the overlay.
	/// </summary>
	private static void ShowFacebookUnavailableError()
	{
		string buttonText = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_OK);

		PopUpConfiguration config = new PopUpConfiguration()
		{
			Heading = LocalizationManager.Instance.Get(StringId.IDS_NO_FACEBOOK_TITLE),
			Data = new ErrorContent.ErrorData()
			{
				Description = LocalizationManager.Instance.Get(StringId.IDS_NO_FACEBOOK_DESCRIPTION)
			},
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration()
				{
					Label = buttonText,
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
					}
				}
			}
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
	}

	private static void ShowFacebookNotInitializedError()
	{
		string buttonText = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_OK);;

		PopUpConfiguration config = new PopUpConfiguration()
		{
			Heading = LocalizationManager.Instance.Get(StringId.MENU_VMALERT_FACEBOOK_NOT_INITIALIZE),
			Data = new ErrorContent.ErrorData()
			{
				Description = LocalizationManager.Instance.Get(StringId.IDS_FACEBOOK_PLEASE_WAIT)
			},
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration()
				{
					Label = buttonText,
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
					}
				}
			}
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
	}

	private static void ShowFacebookNotLoggedInError()
	{
		string buttonText = LocalizationManager.Instance.Get(StringId.IDS_BUTTON_OK);;

		PopUpConfiguration config = new PopUpConfiguration()
		{
			Heading = LocalizationManager.Instance.Get(StringId.IDS_FACEBOOK_NOTLOGGEDIN_TITLE),
			Data = new ErrorContent.ErrorData()
			{
				Description = LocalizationManager.Instance.Get(StringId.IDS_FACEBOOK_NOTLOGGEDIN_DESCRIPTION)
			},
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration()
				{
					Label = buttonText,
					OnButtonPressed = (a) =>
					{
						HideLoadingOverlay();
					}
				}
			}
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
	}

	/// <summary>
	/// Shown at the start of login, logout, invite and each invite step; HideLoadingOverlay is its
	/// counterpart.
	/// </summary>
	public static void ShowLoadingInitOverlay()
	{
		Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
	}

	/// <summary>
	/// Hides whichever popup is current and clears OnBackKey. Completion calls made before an error
	/// popup is shown therefore leave that popup open.
	/// </summary>
	public static void HideLoadingOverlay()
	{
		OnBackKey = null;
		Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
	}

	private const string FACEBOOK_APP_SCHEME = "fb://";

	public static void LogPurchase(float rawPrice, string currency = "USD", Dictionary<string, object> receiptDict = null)
	{
		if (!NativeTools.IsShipping())
			return;

		if (!FacebookManager.IsInitialized)
			return;
	}
}
