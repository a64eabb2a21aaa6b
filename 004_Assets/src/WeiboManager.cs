/*
 * Runs the game's Weibo sign-in, profile linking, logout and achievement-share flows, and keeps
 * their state in two places: PlayerPrefs keys that survive restarts (login flag, user ids, token,
 * linked game user hash, display name) and static Current properties that last only for the
 * session. Login and AutoLogin check availability and link state, then pass a result to
 * CompleteLoginFlow. That method is the central dispatcher: some results start server status
 * queries that lead, through popups, to linking, recovering, overriding or resetting a profile,
 * and those steps report back into it again. The instance methods at the end take string messages
 * and feed them into the same completion methods, with the static events as callbacks. Every entry
 * point is gated by IsWeiboAvailable.
 */
using SolraDor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using MiniJSON;
using SharedBaseLib.Core;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Network = Assets.Scripts.UI.Network;
using Localization = Assets.Scripts.UI.Localization;
using Screens = Assets.Scripts.UI.Screens;
using Database = Assets.Scripts.Database;
using Mail = Assets.Scripts.UI.Mail;
using Achievements = Assets.Scripts.Achievements;

/// <summary>
/// Most members are static. The component instance exists so that the message handlers at the
/// bottom (OnAuthenticationSuccessful, OnLogoutSuccessful and the rest) have an object to be called
/// on.
/// </summary>
public class WeiboManager : MonoBehaviour
{
    /// <summary>
    /// Outcomes of a login flow. Besides being reported to callbacks, the value selects the branch
    /// in CompleteLoginFlow. LoginSuccessful and AlreadyLoggedIn start server queries,
    /// LoggedInSameAccount and ResetAccount are only reported, and every other value falls to the
    /// default branch, which persists or drops the link depending on the success flag.
    /// </summary>
    public enum EWeiboLoginResult
    {
        LoginSuccessful,
        AlreadyLoggedIn,
        LinkedToNewProfile,
        LoggedInSameAccount,
        RecoveredAccount,
        ResetAccount,
        OldProfileOverriden,
        FailedOrCancelled,
        NotInitialized,
        EmptyUserData,
        NotLoggedIn,
        ProfileNotLinked,
        NotAvailable
    }

    /// <summary>
    /// Outcomes of a logout flow. CompleteLogoutFlow clears the persisted login only when the
    /// success flag is true, so AlreadyLoggedOut, which is sent with true, also clears it.
    /// </summary>
    public enum EWeiboLogoutResult
    {
        Successful,
        AlreadyLoggedOut,
        NoAccessToken,
        Failed,
        NotAvailable,
        NotInitialized
    }

    /// <summary>
    /// Outcomes of an achievement share, passed with a separate success flag to
    /// CompleteShareItemFlow.
    /// </summary>
    public enum EWeiboShareItemFlowResult
    {
        Unavailable,
        NotInitialized,
        NotLoggedIn,
        FailedOrCancelled,
        Succeeded
    }

    /// <summary>
    /// The success flag is not derived from the result. For example, Login reports AlreadyLoggedIn
    /// with success true before the server has confirmed anything.
    /// </summary>
    public delegate void WeiboLoginFlowCallback(
        bool _success,
        EWeiboLoginResult _result);
    
    public delegate void WeiboLogoutFlowCallback(
        bool _success,
        EWeiboLogoutResult _result);

    public delegate void WeiboShareItemFlowCallback(
        bool _success,
        EWeiboShareItemFlowResult _result);

    /// <summary>
    /// Used by the status queries. hasProfile is true only when the server status is
    /// E_FB_STATUS_HAS_PROFILE, and userProfile may be null, which every caller checks before
    /// reading it.
    /// </summary>
    public delegate void WeiboAccountStatusCallback(
        bool hasProfile,
        AcierProtocol.UserProfile userProfile);

    /// <summary>
    /// Receives login results from flows started by the message handlers.
    /// OnAuthenticationSuccessful and OnAuthenticationFailed pass this event, not any callback
    /// given to Login, into CompleteLoginFlow.
    /// </summary>
    public static event WeiboLoginFlowCallback OnWeiboLoginFlowCallback;
    /// <summary>
    /// Receives logout results from OnLogoutSuccessful and OnLogoutFailed, including logouts
    /// started through Logout and LogoutSilently.
    /// </summary>
    public static event WeiboLogoutFlowCallback OnWeiboLogoutFlowCallback;

    /// <summary>
    /// Set to true by OnInitializeResponse when it receives its message.
    /// </summary>
    public static bool IsInitialized { get; set; }
    /// <summary>
    /// Session-only login state, not persisted. CompleteLoginFlow overwrites it with the success
    /// flag on every completion, so any failure or cancel sets it back to false.
    /// </summary>
    private static bool _isLoggedIn;
    public static bool IsLoggedIn
    {
        get { return _isLoggedIn; }
        private set { _isLoggedIn = value; }
    }
    /// <summary>
    /// AutoLogin sets this to true as its first step, before any check can end the flow.
    /// </summary>
    public static bool IsAutoLoginInProgress { get; set; }

    /// <summary>
    /// ShareAchievement applies the same two conditions one at a time so that it can report which
    /// one failed.
    /// </summary>
    public static bool CanShareAchievements { get { return IsWeiboAvailable && IsLoggedIn; } }
    
    /// <summary>
    /// When true, IsWeiboAvailable returns IsEnabledForTesting instead of running its normal
    /// checks.
    /// </summary>
    public static bool OverrideIsWeiboAvailable { get; set; }
    public static bool IsEnabledForTesting { get; set; }
    /// <summary>
    /// With OverrideIsWeiboAvailable off, both remaining branches return false. This property is
    /// therefore true only when the override is on and IsEnabledForTesting is true.
    /// </summary>
    public static bool IsWeiboAvailable
    {
        get
        {
            // Checking the override first means Main.Instance is never read while the override is
            // on.
            if (OverrideIsWeiboAvailable)
            {
                return IsEnabledForTesting;
            }
           
            if(!Main.Instance.WeiboEnabled)
            {
                return false;
            }
            
            return false;
        }
    }

    /// <summary>
    /// True when the game user hash stored at link time equals the current profile's userIdHash. If
    /// no profile is loaded, the hash side is null and the comparison fails. Login and AutoLogin
    /// use this property to choose between a fresh login and re-verifying an existing link.
    /// </summary>
    public static bool IsProfileLinkedToWeibo
    {
        get
        {
            // Reads the profile on every access, so the result follows profile switches made by
            // recovery or reset.
            AcierProtocol.UserProfile userProfile = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.Profile;
            string gUserId = LinkedGameUserId;
            string gUserIdHash = userProfile != null ? userProfile.userIdHash : null;
            bool isLinked = (gUserId != null) && (gUserId == gUserIdHash);
            return isLinked;
        }
    }

    /// <summary>
    /// Persisted flag meaning a Weibo login completed with both a user id and a token. It is set in
    /// OnAuthenticationSuccessful and cleared by the logout paths.
    /// </summary>
    public static bool HasLoggedIntoWeiboKey
    {
        get { return PlayerPrefsExtension.GetBool("HasLoggedIntoWeiboKey"); }
        set { PlayerPrefsExtension.SetBool("HasLoggedIntoWeiboKey", value); }
    }

    /// <summary>
    /// Weibo user id from the latest authentication. OnAuthenticationSuccessful blanks it before
    /// copying the new id, and a successful logout completion clears it.
    /// </summary>
    public static string LoggedInWeiboUserId
    {
        get { return PlayerPrefs.GetString("LoggedInWeiboUserId", string.Empty); }
        set { PlayerPrefs.SetString("LoggedInWeiboUserId", value); }
    }

    /// <summary>
    /// Weibo user id recorded when a profile was linked (default branch of CompleteLoginFlow).
    /// AlreadyLoggedIn queries the server with it, and it is compared with
    /// CurrentLoggedInWeiboUserId to detect a login with the same account.
    /// </summary>
    public static string LinkedWeiboUserId
    {
        get { return PlayerPrefs.GetString("LinkedWeiboUserId", string.Empty); }
        set { PlayerPrefs.SetString("LinkedWeiboUserId", value); }
    }

    /// <summary>
    /// Game user hash recorded at link time, stored under a key that differs from the property
    /// name. IsProfileLinkedToWeibo and the same-account checks compare it with profile userIdHash
    /// values.
    /// </summary>
    public static string LinkedGameUserId
    {
        get { return PlayerPrefs.GetString("LinkedWeiboGameUserId", string.Empty); }
        set { PlayerPrefs.SetString("LinkedWeiboGameUserId", value); }
    }

    /// <summary>
    /// Display name saved with the link. Awake restores it into CurrentLoggedInWeiboPlayerName, and
    /// the AlreadyLoggedIn branch fills it from the server profile when it is empty.
    /// </summary>
    public static string NameWeiboProfile
    {
        get { return PlayerPrefs.GetString("NameWeiboProfile", string.Empty); }
        set { PlayerPrefs.SetString("NameWeiboProfile", value); }
    }
    
    /// <summary>
    /// Persisted access token, stored under the key "WbAT". Logout and LogoutSilently do nothing
    /// further while it is empty.
    /// </summary>
    public static string LoggedInWeiboAT
    {
        get { return PlayerPrefs.GetString("WbAT", string.Empty); }
        set { PlayerPrefs.SetString("WbAT", value); }
    }
    
    /// <summary>
    /// Session copies of the Weibo identity. Awake seeds the id and name from the persisted link
    /// values. The token is set only by OnAuthenticationSuccessful, and the token-based server
    /// calls (status query, profile changes) read it from here.
    /// </summary>
    public static string CurrentLoggedInWeiboUserId 
    { 
        get;
        private set;
    }

    public static string CurrentLoggedInWeiboAccessToken 
    { 
        get;
        private set;
    }

    public static string CurrentLoggedInWeiboPlayerName
    { 
        get;
        private set;
    }
    
    private const string TEST_ONAUTHENTICATIONSUCCESSFUL_DATA = "{\"accessToken\":\"<ACCESS_TOKEN>\",\"userId\":\"1234567890\",\"playerName\":\"未通过审核应用\"}"; // TEST VALUE
    private const string TEST_WEIBO_USER_ID = "1234567890"; // TEST VALUE
    
    /// <summary>
    /// Base for the achievement image path that ShareAchievement builds with String.Format.
    /// </summary>
    private const string AchievementPostCDNUrl = "http://static.cdn.example/0040/fb/";

    /// <summary>
    /// Indexed by rank minus one: rank 1 gives "_bronze", 2 gives "_silver", 3 gives "_gold".
    /// ShareAchievement uses index 2 for achievements that have a single rank.
    /// </summary>
    private static BBList<string> AchievementPostRankMappingSuffix = new BBList<string>{
        "_bronze",
        "_silver",
        "_gold" };

    /// <summary>
    /// Runs when InitializeInstance adds the component. After a restart, the session id therefore
    /// equals the persisted LinkedWeiboUserId, not LoggedInWeiboUserId.
    /// </summary>
    private void Awake()
    {
        CurrentLoggedInWeiboUserId = LinkedWeiboUserId;
        CurrentLoggedInWeiboPlayerName = NameWeiboProfile;
    }

    /// <summary>
    /// Lazily created singleton, written only by InitializeInstance.
    /// </summary>
    private static WeiboManager m_mgrInstance = null;
    /// <summary>
    /// Creates a dedicated GameObject carrying this component. DontDestroyOnLoad keeps it alive
    /// across scene loads, so the message handlers still have a receiver after the scene changes.
    /// </summary>
    private static void InitializeInstance()
    {
        if (m_mgrInstance == null)
        {
            GameObject weiboGO = new GameObject("WeiboGameObject");
            m_mgrInstance = weiboGO.AddComponent<WeiboManager>();
            GameObject.DontDestroyOnLoad(weiboGO);
        }
    }

    /// <summary>
    /// Asking for the instance may create it, but only when IsWeiboAvailable is true. Otherwise
    /// Init returns early and this stays null, which is why Login and Logout test it.
    /// </summary>
    public static WeiboManager Instance
    {
        get
        {
            if (m_mgrInstance == null)
            {
                Init();
            }
            return m_mgrInstance;
        }
    }
    
    /// <summary>
    /// Public entry point that creates the instance only when Weibo is available. It is safe to
    /// call repeatedly because InitializeInstance checks for an existing instance.
    /// </summary>
    public static void Init()
    {
        if (!IsWeiboAvailable)
            return;
        
        InitializeInstance();
    }
    
    /// <summary>
    /// Re-establishes a previous session. The checks run in order (availability, local link,
    /// persisted login flag) and each failure reports its own result. When all pass, Login finds
    /// the flag set and the profile linked, and reports AlreadyLoggedIn, which CompleteLoginFlow
    /// then verifies against the server.
    /// </summary>
    public static void AutoLogin(
        WeiboLoginFlowCallback callback = null)
    {
        // Set before the checks, so it is true even when the flow ends at the first check.
        IsAutoLoginInProgress = true;

        if (!IsWeiboAvailable)
        {
            CompleteLoginFlow(
                false,
                EWeiboLoginResult.NotAvailable,
                callback);
            return;
        }

        if (!IsProfileLinkedToWeibo)
        {
            CompleteLoginFlow(
                false,
                EWeiboLoginResult.ProfileNotLinked,
                callback);
            return;
        }

        if (!HasLoggedIntoWeiboKey)
        {
            CompleteLoginFlow(
                false,
                EWeiboLoginResult.NotLoggedIn,
                callback);
            return;
        }
        
        Login(callback);
    }

    public static void Login(
        WeiboLoginFlowCallback callback = null)
    {
        // Reading Instance here also creates the manager object as a side effect when Weibo is
        // available.
        if (!IsWeiboAvailable || Instance == null)
        {
            CompleteLoginFlow(
                false,
                EWeiboLoginResult.NotAvailable,
                callback);
            return;
        }

        // Reported as success. The AlreadyLoggedIn branch of CompleteLoginFlow then looks the link
        // up by LinkedWeiboUserId and may downgrade the result to a failure or a recovery.
        if (HasLoggedIntoWeiboKey && IsProfileLinkedToWeibo)
        {
            CompleteLoginFlow(
                true,
                EWeiboLoginResult.AlreadyLoggedIn,
                callback);
            return;
        }
        
        // CompleteLoginFlow starts by hiding the overlay again. NotAvailable with false lands in
        // the default branch, which logs out silently if the persisted login flag is set.
        ShowLoadingInitOverlay();
        CompleteLoginFlow(
            false,
            EWeiboLoginResult.NotAvailable,
            callback);
    }
    
    /// <summary>
    /// Checks run in order (availability, login flag, stored token). When they pass, the logout is
    /// completed locally through OnLogoutSuccessful, which reports to OnWeiboLogoutFlowCallback
    /// instead of the callback argument.
    /// </summary>
    public static void Logout(
        WeiboLogoutFlowCallback callback = null)
    {
        if (!IsWeiboAvailable || Instance == null)
        {
            CompleteLogoutFlow(
                false,
                EWeiboLogoutResult.NotAvailable,
                callback);
            return;
        }

        // Reported as success, so CompleteLogoutFlow clears the flag and LoggedInWeiboUserId again
        // even though they are already cleared.
        if (!HasLoggedIntoWeiboKey)
        {
            CompleteLogoutFlow(
                true,
                EWeiboLogoutResult.AlreadyLoggedOut,
                callback);
            return;
        }

        // Fails without touching any stored state, so the login flag stays set.
        if(String.IsNullOrEmpty(LoggedInWeiboAT))
        {
            CompleteLogoutFlow(
                false,
                EWeiboLogoutResult.NoAccessToken,
                callback);
            return;
        }
        
        if(Instance != null)
        {
            Instance.OnLogoutSuccessful("TEST driven");
        }
    }

    /// <summary>
    /// Used on cancel and failure paths. It folds Logout's three checks into one and returns
    /// without reporting anything when any of them fails. When they pass, the result still reaches
    /// OnWeiboLogoutFlowCallback through OnLogoutSuccessful.
    /// </summary>
    public static void LogoutSilently(
        WeiboLogoutFlowCallback callback = null)
    {
        if (!IsWeiboAvailable || !HasLoggedIntoWeiboKey || String.IsNullOrEmpty(LoggedInWeiboAT))
        {
            return;
        }
        
        if(Instance != null)
        {
            Instance.OnLogoutSuccessful("TEST driven");
        }
    }
    
    /// <summary>
    /// Asks the server, with the session access token, whether this Weibo account already owns a
    /// game profile. The request lambda, the DefaultHandler action and the response lambda are the
    /// three routes. The handler action and an error response both end the login as
    /// FailedOrCancelled and show the generic internal-error popup. On a good response the login
    /// flow continues only through registeredCallback.
    /// </summary>
    private static void FetchWeiboAccountStatus(
        WeiboAccountStatusCallback registeredCallback,
        WeiboLoginFlowCallback callback)
    {
        UINetworkAdaptor.BlockedNetworkRequest(
            (AsyncCallback asyncResult) =>
            {
                Singleton<StateManager>.Instance.ProfileManager.QueryFbStatus(
                    CurrentLoggedInWeiboAccessToken,
                    AcierProtocol.ESocialNetwork.E_NETWORK_SINA_WEIBO,
                    asyncResult);
            },
            new Network.DefaultHandler(() =>
            {
                CompleteLoginFlow(
                    false,
                    EWeiboLoginResult.FailedOrCancelled,
                    callback);
                    
                PopUpConfiguration popUpConfiguration =
                Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
            }),
            (IAsyncResult response) =>
            {
                if (response.IsError())
                {
                    CompleteLoginFlow(
                        false,
                        EWeiboLoginResult.FailedOrCancelled,
                        callback);
                    
                    PopUpConfiguration popUpConfiguration =
                        Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
                    return;
                }
                
                // The result type matches the QueryFbStatus request issued above.
                AcierProtocol.FBStatusResponse statusResponse =
                    (response as AsyncDataResult<AcierProtocol.FBStatusResponse>).Result();
                    
                AcierProtocol.EFBStatus fbStatus = statusResponse.status;
                AcierProtocol.UserProfile userProfile = statusResponse.userProfile;

                // Any status other than E_FB_STATUS_HAS_PROFILE is treated as an account with no
                // profile.
                bool hasProfile = (fbStatus == AcierProtocol.EFBStatus.E_FB_STATUS_HAS_PROFILE);

                if (registeredCallback != null)
                {
                    registeredCallback(hasProfile, userProfile);
                }
            });
    }
    
    /// <summary>
    /// Same query keyed by a Weibo user id instead of a token. The AlreadyLoggedIn branch uses it
    /// with the persisted LinkedWeiboUserId because no token is set in the session until
    /// OnAuthenticationSuccessful runs.
    /// </summary>
    private static void FetchWeiboAccountStatusById(
        string userId,
        WeiboAccountStatusCallback registeredCallback,
        WeiboLoginFlowCallback callback)
    {
        UINetworkAdaptor.BlockedNetworkRequest(
            (AsyncCallback _asyncResult) =>
            {
                Singleton<StateManager>.Instance.ProfileManager.QueryFbStatusById(
                    userId,
                    AcierProtocol.ESocialNetwork.E_NETWORK_SINA_WEIBO,
                    _asyncResult);
            },
            new Network.DefaultHandler(() =>
            {
                CompleteLoginFlow(
                    false,
                    EWeiboLoginResult.FailedOrCancelled,
                    callback);
                    
                PopUpConfiguration popUpConfiguration =
                Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
            }),
            (IAsyncResult _response) =>
            {
                if (_response.IsError())
                {
                    CompleteLoginFlow(
                        false,
                        EWeiboLoginResult.FailedOrCancelled,
                        callback);
                    
                    PopUpConfiguration popUpConfiguration =
                        Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
                    return;
                }
                
                // The result type matches the QueryFbStatusById request issued above.
                AcierProtocol.FBStatusByIdResponse statusResponse =
                    (_response as AsyncDataResult<AcierProtocol.FBStatusByIdResponse>).Result();
                    
                AcierProtocol.EFBStatus fbStatus = statusResponse.status;
                AcierProtocol.UserProfile userProfile = statusResponse.userProfile;

                bool hasProfile = (fbStatus == AcierProtocol.EFBStatus.E_FB_STATUS_HAS_PROFILE);

                if(registeredCallback != null)
                {
                    registeredCallback(hasProfile, userProfile);
                }
            });
    }
    
    /// <summary>
    /// Links the current game profile to the Weibo account by calling ModifyPlayerProfileName with
    /// a null name, the Weibo network, the session token and a final flag of false. On a good
    /// response it shows a confirmation popup, and its OK button completes the flow as
    /// LinkedToNewProfile.
    /// </summary>
    private static void LinkCurrentProfileToWeibo(WeiboLoginFlowCallback callback)
    {
        UINetworkAdaptor.BlockedNetworkRequest(
            (AsyncCallback asyncResult) =>
            {
                Singleton<StateManager>.Instance.ProfileManager.ModifyPlayerProfileName(
                    null,
                    AcierProtocol.ESocialNetwork.E_NETWORK_SINA_WEIBO,
                    CurrentLoggedInWeiboAccessToken,
                    AcierProtocol.EModuleOrigin.E_WIRELESS_MOD_WIRELESSADDONS_SERVER_NETWORK_SERVICECONTROLLERMODULE_FBWAL_C_INCLUDES_PROTO_CONTROLLERS_PROFILECONTROLLER_HPP,
                    false,
                    asyncResult);
            },
            new Network.DefaultHandler(() =>
            {
                CompleteLoginFlow(
                    false,
                    EWeiboLoginResult.FailedOrCancelled,
                    callback);
                    
                PopUpConfiguration popUpConfiguration =
                Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
            }),
            (IAsyncResult response) =>
            {
                if (response.IsError())
                {
                    return;
                }
                
                PopUpConfiguration popUpConfiguration =
                    new PopUpConfiguration()
                    {
                        ShowCloseButton = false,
                        Aligntarget = UIPopup.EContentAlignTarget.Heading,
                        Heading =
                            Localization.LocalizationManager.Instance.Get(Localization.StringId.FB_POPUP_TITLE_PROFILE_LINKED),
                        Buttons = new PopUpButtonConfiguration[] {
                            new PopUpButtonConfiguration
                            {
                                Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.COMP_PU_OK),
                                OnButtonPressed = (object _o) =>
                                {
                                    HideLoadingOverlay();
                                    // LinkedToNewProfile with success true reaches the default
                                    // branch, which stores the current profile hash, the session
                                    // Weibo id and the name as the new link.
                                    CompleteLoginFlow(
                                        true,
                                        EWeiboLoginResult.LinkedToNewProfile,
                                        callback);
                                }
                            }
                        },
                        Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
                        {
                            Description =
                                Localization.LocalizationManager.Instance.Get(
                                    Localization.StringId.FB_POPUP_CONFIRM_PROFILE_LINKED,
                                    new Localization.StringMapper()
                                    {
                                        {"name", CurrentLoggedInWeiboPlayerName},
                                    }),
                        }
                    };

                Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
            });
    }
    
    /// <summary>
    /// Shown when the Weibo account already owns a different profile and the current profile is
    /// linked to Facebook. Only Cancel or Load is offered. Close and Cancel both log out silently
    /// and report a cancel, and Load recovers the Weibo account's profile.
    /// </summary>
    private static void ShowLoadProfilePopup(
        AcierProtocol.UserProfile userProfile,
        WeiboLoginFlowCallback callback)
    {
        PopUpConfiguration popUpConfiguration =
            new PopUpConfiguration()
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () =>
                {
                    HideLoadingOverlay();
                    LogoutSilently(
                        null);
                    SilentCancel(callback);
                },
                Aligntarget = UIPopup.EContentAlignTarget.Top,
                Heading = Localization.LocalizationManager.Instance.Get(Localization.StringId.WEIBO_POPUP_TITLE_PROFILE_LINKED),
                Buttons = new PopUpButtonConfiguration[] {
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.CANCEL),
                        ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            LogoutSilently(
                                null);
                            SilentCancel(callback);
                        }
                    },
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.LOAD),
                        ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            // Passes the server profile's hash, or an empty string if none was
                            // returned, so that RecoverProfile can check which profile it ended up
                            // on.
                            RecoverProfile(
                                callback,
                                userProfile != null ? userProfile.userIdHash : String.Empty);
                        }
                    }
                },
                Data = new Screens.Popup.ThirdPartyAccountPopup.ThirdPartyAccountContent.ThirdPartyAccountData()
                {
                    ShowOnlyLoadProfile = true,
                    ThirdPartyType = Screens.Popup.ThirdPartyAccountPopup.ThirdPartyAccountContent.ThirdPartyAccountData.EThirdPartyType.Weibo,
                    ThirdPartyName = CurrentLoggedInWeiboPlayerName,
                    CurrentProfile = Singleton<StateManager>.Instance.ProfileManager.Profile,
                    ThirdPartyProfile = userProfile,
                }
            };

        Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
    }

    /// <summary>
    /// Shown when the Weibo account owns a different profile and there is no Facebook link. The
    /// user can keep the current profile (leading to OverrideOldProfile) or load the Weibo one
    /// (leading to RecoverProfile), and each choice goes through a warning popup first. Closing
    /// logs out silently and cancels.
    /// </summary>
    private static void ShowKeepCurrentAndLoadProfilePopup(
        AcierProtocol.UserProfile userProfile,
        WeiboLoginFlowCallback _callback)
    {
        PopUpConfiguration popUpConfiguration =
            new PopUpConfiguration()
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () =>
                {
                    HideLoadingOverlay();
                    LogoutSilently(
                        null);
                    SilentCancel(_callback);
                },
                Aligntarget = UIPopup.EContentAlignTarget.Top,
                Heading = Localization.LocalizationManager.Instance.Get(Localization.StringId.WEIBO_POPUP_TITLE_PROFILE_LINKED),
                Buttons = new PopUpButtonConfiguration[] {
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.WEIBO_IGNORE_TO_LINK_USE_CURRENT),
                        ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            WarnOverrideOldProfile(
                                _callback,
                                userProfile != null ? userProfile.userIdHash : String.Empty);
                        }
                    },
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.LOAD),
                        ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            WarnRecoverProfile(
                                _callback,
                                userProfile != null ? userProfile.userIdHash : String.Empty);
                        }
                    },
                },
                Data = new Screens.Popup.ThirdPartyAccountPopup.ThirdPartyAccountContent.ThirdPartyAccountData()
                {
                    ShowOnlyLoadProfile = false,
                    ThirdPartyType = Screens.Popup.ThirdPartyAccountPopup.ThirdPartyAccountContent.ThirdPartyAccountData.EThirdPartyType.Weibo,
                    ThirdPartyName = CurrentLoggedInWeiboPlayerName,
                    CurrentProfile = Singleton<StateManager>.Instance.ProfileManager.Profile,
                    ThirdPartyProfile = userProfile,
                }
            };

        Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
    }

    /// <summary>
    /// Confirmation step before linking the Weibo account to the current profile in place of its
    /// old one. OK continues to OverrideOldProfile with the hash it was given. Close and Cancel log
    /// out silently and report FailedOrCancelled.
    /// </summary>
    private static void WarnOverrideOldProfile(
        WeiboLoginFlowCallback callback,
        string requestedIdHash)
    {
        PopUpConfiguration popUpConfiguration =
            new PopUpConfiguration()
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () =>
                {
                    HideLoadingOverlay();
                    LogoutSilently(
                        null);
                    SilentCancel(callback);
                },
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = Localization.LocalizationManager.Instance.Get(Localization.StringId.WEIBO_POPUP_TITLE_LINK_PROFILE_CHANGES),
                Buttons = new PopUpButtonConfiguration[] {
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.OK),
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            OverrideOldProfile(
                                callback,
                                requestedIdHash);
                        }
                    },
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.CANCEL),
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            LogoutSilently(
                                null);
                            SilentCancel(callback);
                        }
                    }
                },
                Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
                {
                    Description =
                        Localization.LocalizationManager.Instance.Get(Localization.StringId.WEIBO_POPUP_MESSAGE_LINK_PROFILE_CHANGES),
                }
            };

        Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
    }

    /// <summary>
    /// Confirmation step before switching to the Weibo account's profile. OK continues to
    /// RecoverProfile with the hash it was given, and the other buttons cancel the same way as in
    /// WarnOverrideOldProfile.
    /// </summary>
    private static void WarnRecoverProfile(
        WeiboLoginFlowCallback callback,
        string requestedIdHash)
    {
        PopUpConfiguration popUpConfiguration =
            new PopUpConfiguration()
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () =>
                {
                    HideLoadingOverlay();
                    LogoutSilently(
                        null);
                    SilentCancel(callback);
                },
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = Localization.LocalizationManager.Instance.Get(Localization.StringId.LOAD_CONFIRMATION_TITLE),
                Buttons = new PopUpButtonConfiguration[] {
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.OK),
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            RecoverProfile(
                                callback,
                                requestedIdHash);
                        }
                    },
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.CANCEL),
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            LogoutSilently(
                                null);
                            SilentCancel(callback);
                        }
                    }
                },
                Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
                {
                    Description =
                        Localization.LocalizationManager.Instance.Get(Localization.StringId.LOAD_CONFIRMATION_BODY),
                }
            };

        Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
    }

    /// <summary>
    /// Switches to the profile the Weibo account owns by sending the same profile request as
    /// linking, with the final flag false. It then checks that the loaded profile is the one
    /// requested, and finally offers a congratulation popup whose OK persists the link and quits
    /// the application.
    /// </summary>
    private static void RecoverProfile(
        WeiboLoginFlowCallback callback,
        string requestedIdHash)
    {
        UINetworkAdaptor.BlockedNetworkRequest(
            (AsyncCallback asyncResult) =>
            {
                Singleton<StateManager>.Instance.ProfileManager.ModifyPlayerProfileName(
                    null,
                    AcierProtocol.ESocialNetwork.E_NETWORK_SINA_WEIBO,
                    CurrentLoggedInWeiboAccessToken,
                    AcierProtocol.EModuleOrigin.E_WIRELESS_MOD_WIRELESSADDONS_SERVER_NETWORK_SERVICECONTROLLERMODULE_FBWAL_C_INCLUDES_PROTO_CONTROLLERS_PROFILECONTROLLER_HPP,
                    false,
                    asyncResult);
            },
            new Network.DefaultHandler(() =>
            {
                CompleteLoginFlow(
                    false,
                    EWeiboLoginResult.FailedOrCancelled,
                    callback);
                    
                PopUpConfiguration popUpConfiguration =
                Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
            }),
            (IAsyncResult response) =>
            {
                if (response.IsError())
                {
                    return;
                }

                // Checks the outcome by hash. For example, requested "h1" with profile now "h2"
                // ends as FailedOrCancelled with the generic error popup. An empty requested hash
                // passes only if the loaded profile's hash is also empty.
                if (Singleton<StateManager>.Instance.ProfileManager.Profile.userIdHash != requestedIdHash)
                {
                    CompleteLoginFlow(
                        false,
                        EWeiboLoginResult.FailedOrCancelled,
                        callback);
                        
                    PopUpConfiguration defaultPopUpConfiguration =
                        Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
                        Singleton<UIScreenManager>.Instance.ShowPopUpScreen(defaultPopUpConfiguration);
                        return;
                }

				// When Facebook is available and linked to the profile, logs it out silently and
				// ignores the result before the recovery is confirmed.
				if (FacebookManager.IsAvailable && FacebookManager.IsProfileLinkedToFacebook)
					FacebookManager.LogoutSilently((bool success, FacebookManager.EFBLogoutFlowResult result) => {});

				Singleton<UIScreenManager>.Instance.ShowPopUpScreen(
                    new PopUpConfiguration()
                    {
                        Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
                        {
                            Description =
                                Localization.LocalizationManager.Instance.Get(
                                    Localization.StringId.WEIBO_POPUP_TITLE_PROFILE_RECOVERED,
                                    new Localization.StringMapper()
                                    {
                                        {"name", CurrentLoggedInWeiboPlayerName},
                                    }),
                        },
                        Heading =
                            Localization.LocalizationManager.Instance.Get(Localization.StringId.COMP_PU_CONGRATULATIONS),
                        Buttons = new PopUpButtonConfiguration[] {
                            new PopUpButtonConfiguration
                            {
                                Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.COMP_PU_OK),
                                OnButtonPressed = (object _o) =>
                                {
                                    HideLoadingOverlay();
                                    // RecoveredAccount with true goes to the default branch, which
                                    // writes the link keys from the now-loaded profile before
                                    // QuitApplication runs.
                                    CompleteLoginFlow(
                                        true,
                                        EWeiboLoginResult.RecoveredAccount,
                                        callback);
                                        
                                    UIUtil.QuitApplication();
                                }
                            }
                        }
                    });
            });
    }
    
    /// <summary>
    /// Clears the persisted Weibo ids and name (but not the login flag or the token), local storage
    /// and the mail cache, then abandons the user profile. On success it shows a popup whose OK
    /// reports ResetAccount and quits the application. Because the ResetAccount case only invokes
    /// the callback, no new link is stored.
    /// </summary>
    private static void ResetProfile(
        WeiboLoginFlowCallback callback = null)
    {
        LoggedInWeiboUserId = String.Empty;
        LinkedWeiboUserId = String.Empty;
        LinkedGameUserId = String.Empty;
        NameWeiboProfile = String.Empty;
        SolraDor.Utils.Singleton<Assets.Scripts.Database.LocalStorage>.Instance.Clear();
        Mail.MailCache.Clear();
        
        // All clearing above happens first, so it stays in place even when abandoning the profile
        // fails and the flow reports FailedOrCancelled.
        if (!Singleton<StateManager>.Instance.ProfileManager.AbandonUserProfile())
        {
            PopUpConfiguration defaultPopUpConfiguration =
                Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(defaultPopUpConfiguration);
            CompleteLoginFlow(
                false,
                EWeiboLoginResult.FailedOrCancelled,
                callback);
                return;
        }
        
        Singleton<UIScreenManager>.Instance.ShowPopUpScreen(
            new PopUpConfiguration()
            {
                Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
                {
                    Description = Localization.LocalizationManager.Instance.Get(Localization.StringId.FB_POPUP_TITLE_RESET),
                },
                Heading = Localization.LocalizationManager.Instance.Get(Localization.StringId.FB_POPUP_HEADING_RESET),
                Buttons = new PopUpButtonConfiguration[] {
                    new PopUpButtonConfiguration
                    {
                        Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.COMP_PU_OK),
                        OnButtonPressed = (object _o) =>
                        {
                            HideLoadingOverlay();
                            CompleteLoginFlow(
                                true,
                                EWeiboLoginResult.ResetAccount,
                                callback);
                                
                            UIUtil.QuitApplication();
                        }
                    }
                }
            });
    }
    
    /// <summary>
    /// Links the Weibo account to the current profile in place of the profile it owned before. It
    /// sends the same request as linking but with the final flag true, and the confirmation OK
    /// reports OldProfileOverriden, which the default branch persists as the new link.
    /// </summary>
    private static void OverrideOldProfile(
        WeiboLoginFlowCallback callback,
        string requestedIdHash)
    {
        UINetworkAdaptor.BlockedNetworkRequest(
            (AsyncCallback asyncResult) =>
            {
                Singleton<StateManager>.Instance.ProfileManager.ModifyPlayerProfileName(
                    null,
                    AcierProtocol.ESocialNetwork.E_NETWORK_SINA_WEIBO,
                    CurrentLoggedInWeiboAccessToken,
                    AcierProtocol.EModuleOrigin.E_WIRELESS_MOD_WIRELESSADDONS_SERVER_NETWORK_SERVICECONTROLLERMODULE_FBWAL_C_INCLUDES_PROTO_CONTROLLERS_PROFILECONTROLLER_HPP,
                    true,
                    asyncResult);
            },
            new Network.DefaultHandler(() =>
            {
                CompleteLoginFlow(
                    false,
                    EWeiboLoginResult.FailedOrCancelled,
                    callback);
                        
                PopUpConfiguration popUpConfiguration =
                Network.UIErrorHelper.GetDefaultPopUpConfiguration(AcierProtocol.ErrorCode.INTERNAL_ERROR, AcierProtocol.ErrorCategory.GeneralCategory);
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
            }),
            (IAsyncResult response) =>
            {
                if (response.IsError())
                {
                    return;
                }
                
                PopUpConfiguration popUpConfiguration =
                    new PopUpConfiguration()
                    {
                        ShowCloseButton = false,
                        Aligntarget = UIPopup.EContentAlignTarget.Heading,
                        Heading =
                            Localization.LocalizationManager.Instance.Get(Localization.StringId.WEIBO_POPUP_TITLE_PROFILE_LINKED),
                        Buttons = new PopUpButtonConfiguration[] {
                            new PopUpButtonConfiguration
                            {
                                Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.COMP_PU_OK),
                                OnButtonPressed = (object _o) =>
                                {
                                    HideLoadingOverlay();
                                    CompleteLoginFlow(
                                        true,
                                        EWeiboLoginResult.OldProfileOverriden,
                                        callback);
                                }
                            }
                        },
                        Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
                        {
                            Description =
                                Localization.LocalizationManager.Instance.Get(
                                    Localization.StringId.FB_POPUP_CONFIRM_PROFILE_LINKED,
                                    new Localization.StringMapper()
                                    {
                                        {"name", CurrentLoggedInWeiboPlayerName},
                                    }),
                        }
                    };

                Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
            });
    }
    
    /// <summary>
    /// Every login path ends here, sometimes more than once per flow, because the branches below
    /// start follow-up steps that call back in with a different result. Only the results that reach
    /// the LoggedInSameAccount/ResetAccount case or the default branch invoke the caller's
    /// callback.
    /// </summary>
    private static void CompleteLoginFlow(
        bool success,
        EWeiboLoginResult result,
        WeiboLoginFlowCallback callback)
    {
        // Runs before any branch, so each follow-up step starts with the previous popup or overlay
        // hidden.
        HideLoadingOverlay();

        // Applied even for intermediate results such as LoginSuccessful, and overwritten again
        // when the follow-up step completes.
        IsLoggedIn = success;
        
        switch (result)
        {
            case EWeiboLoginResult.LoginSuccessful:
                // No local link yet, so the server decides. If the Weibo account has no profile,
                // the current profile is linked. If it owns the current profile (same id), the
                // link is renewed. If it owns another profile, the user chooses between profiles
                // in a popup.
                if (!IsProfileLinkedToWeibo)
                {
                    FetchWeiboAccountStatus(
                        (bool registered, AcierProtocol.UserProfile userProfile) =>
                        {
                            if (String.IsNullOrEmpty(CurrentLoggedInWeiboPlayerName))
                            {
                                // Fallback order for the display name: the session name, then the
                                // server profile's userName, then the Weibo user id.
                                CurrentLoggedInWeiboPlayerName = userProfile != null ? userProfile.userName : CurrentLoggedInWeiboUserId;
                            }

                            if (!registered)
                            {
                                LinkCurrentProfileToWeibo(callback);
                                return;
                            }

                            bool savedProfileMatches = false;
                            AcierProtocol.UserProfile currentProfile = Singleton<StateManager>.Instance.ProfileManager.Profile;

                            // Compares the profile id field rather than userIdHash, and treats a
                            // missing profile on either side as a mismatch.
                            if (currentProfile != null && userProfile != null && currentProfile.id == userProfile.id)
                                savedProfileMatches = true;

                            if (savedProfileMatches)
                            {
                                LinkCurrentProfileToWeibo(callback);
                                return;
                            }

							// With a Facebook link present, only loading the Weibo profile is
							// offered. Otherwise the user can also keep the current profile.
							if(FacebookManager.IsAvailable && FacebookManager.IsProfileLinkedToFacebook)
                            {
								ShowLoadProfilePopup(userProfile, callback);
							}
							else
							{
                                ShowKeepCurrentAndLoadProfilePopup(userProfile, callback);
							}
                        },
                        callback);
                }
                else
                {
                    FetchWeiboAccountStatus(
                        (bool registered, AcierProtocol.UserProfile userProfile) =>
                        {
                            // Same account requires both persisted link values to match: for
                            // example LinkedWeiboUserId "W1" equal to the session id "W1", and
                            // LinkedGameUserId "h1" equal to the server profile hash "h1". If the
                            // session id is "W2" instead, the check fails and a registered account
                            // is recovered.
                            bool loggedInSameAccount =
                                (LinkedWeiboUserId == CurrentLoggedInWeiboUserId) &&
                                (userProfile != null) && (LinkedGameUserId == userProfile.userIdHash);

                            if (String.IsNullOrEmpty(CurrentLoggedInWeiboPlayerName))
                            {
                                CurrentLoggedInWeiboPlayerName = userProfile != null ? userProfile.userName : CurrentLoggedInWeiboUserId;
                            }

                            if (loggedInSameAccount)
                            {
                                CompleteLoginFlow(
                                    true,
                                    EWeiboLoginResult.LoggedInSameAccount,
                                    callback);
                                return;
                            }
                            
                            if (registered)
                            {
                                RecoverProfile(callback, userProfile != null ? userProfile.userIdHash : String.Empty);
                                return;
                            }
                            
                            // The local profile is linked, but this Weibo account has no profile
                            // on the server. The popup offers a reset of local data or a cancel.
                            PopUpConfiguration popUpConfiguration =
                                new PopUpConfiguration()
                                {
                                    ShowCloseButton = true,
                                    OnCloseButtonClicked = () =>
                                    {
                                        // Closing only reports a cancel. Unlike the Cancel button
                                        // below, it does not log out.
                                        HideLoadingOverlay();
                                        SilentCancel(callback);
                                    },
                                    Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                                    Heading = Localization.LocalizationManager.Instance.Get(Localization.StringId.WEIBO_POPUP_TITLE_PROFILE_LINKED),
                                    Buttons = new PopUpButtonConfiguration[] {
                                        new PopUpButtonConfiguration
                                        {
                                            Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.WEIBO_WARN_RESET_BUTTON),
                                            OnButtonPressed = (object _o) =>
                                            {
                                                HideLoadingOverlay();
                                                ResetProfile(callback);
                                            }
                                        },
                                        new PopUpButtonConfiguration
                                        {
                                            Label = Localization.LocalizationManager.Instance.Get(Localization.StringId.CANCEL),
                                            OnButtonPressed = (object _o) =>
                                            {
                                                HideLoadingOverlay();
                                                // Uses the full Logout, whose result is reported to
                                                // OnWeiboLogoutFlowCallback, before reporting the
                                                // login as cancelled.
                                                Logout(
                                                    null);
                                                SilentCancel(callback);
                                            }
                                        }
                                    },
                                    Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
                                    {
                                        Description =
                                            Localization.LocalizationManager.Instance.Get(
                                                Localization.StringId.WEIBO_POPUP_DESCRIPTION_ACCOUNT_MISSING,
                                                new Localization.StringMapper()
                                                {
                                                    {"name", CurrentLoggedInWeiboPlayerName},
                                                }),
                                    }
                                };

                            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
                        },
                        callback);
                }
                break;
                
            case EWeiboLoginResult.AlreadyLoggedIn:
                // Verifies a remembered login against the server by the persisted Weibo id. A
                // match with the stored game hash completes as LoggedInSameAccount. A different
                // profile owned by the account is recovered, and no profile at all completes as
                // failed.
                FetchWeiboAccountStatusById(
                    LinkedWeiboUserId,
                    (bool hasProfile, AcierProtocol.UserProfile userProfile) =>
                    {
                        bool profileExists =
                            (userProfile != null) && (LinkedGameUserId == userProfile.userIdHash);

                        if (profileExists)
                        {
                            // Fills the persisted name only when it is empty, so an existing name
                            // is never replaced by the server name.
                            if (String.IsNullOrEmpty(NameWeiboProfile))
                            {
                                NameWeiboProfile = userProfile.userName;
                            }

                            CompleteLoginFlow(
                                true,
                                EWeiboLoginResult.LoggedInSameAccount,
                                callback);
                            return;
                        }
                        
                        if (hasProfile)
                        {
                            RecoverProfile(callback, userProfile != null ? userProfile.userIdHash : String.Empty);
                            return;
                        }

                        CompleteLoginFlow(
                            false,
                            EWeiboLoginResult.FailedOrCancelled,
                            callback);
                    },
                    callback);
                break;
                
            // Terminal results that only report. No link data is written, and IsLoggedIn has
            // already been set from the success flag.
            case EWeiboLoginResult.LoggedInSameAccount:
            case EWeiboLoginResult.ResetAccount:
                if (callback != null)
                {
                    callback(true, result);
                }
                break;
                
            default:
                // Persists the link for successful terminal results (for example
                // LinkedToNewProfile, RecoveredAccount, OldProfileOverriden or
                // AlreadyLoggedIn-free results reaching here).
                if (success)
                {
                    AcierProtocol.UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;

                    LinkedGameUserId = profile != null ? profile.userIdHash : String.Empty;
                    LinkedWeiboUserId = CurrentLoggedInWeiboUserId;
                    // Name fallback: the session player name, else the profile hash, else empty.
                    // For example, an empty session name with profile hash "h1" stores "h1".
                    NameWeiboProfile = !String.IsNullOrEmpty(CurrentLoggedInWeiboPlayerName) ? CurrentLoggedInWeiboPlayerName : profile != null ? profile.userIdHash : String.Empty;
                }
                else
                {
                    // On failure, a remembered login is dropped through LogoutSilently, which also
                    // needs a stored token before it does anything.
                    if (HasLoggedIntoWeiboKey)
                    {
                        LogoutSilently(null);
                    }
                }
                if (callback != null)
                {
                    callback(success, result);
                }
                break;
        }
    }
    
    /// <summary>
    /// A successful completion clears only the login flag and LoggedInWeiboUserId. The link keys
    /// and the stored token remain, so IsProfileLinkedToWeibo can still be true after a logout.
    /// </summary>
    private static void CompleteLogoutFlow(
        bool success,
        EWeiboLogoutResult result,
        WeiboLogoutFlowCallback callback)
    {
        if (success)
        {
            HasLoggedIntoWeiboKey = false;
            LoggedInWeiboUserId = String.Empty;
        }

        if (callback != null)
        {
            callback(success, result);
        }
    }

    /// <summary>
    /// Hides the overlay before reporting, matching CompleteLoginFlow.
    /// </summary>
    private static void CompleteShareItemFlow(
        bool _success,
        EWeiboShareItemFlowResult _result,
        WeiboShareItemFlowCallback _callback)
    {
        HideLoadingOverlay();

        if (_callback != null)
        {
            _callback(_success, _result);
        }
    }
    
    /// <summary>
    /// Reports a cancel as a plain failure. Because that reaches the default branch, it also logs
    /// out silently when a login is remembered.
    /// </summary>
    private static void SilentCancel(WeiboLoginFlowCallback callback)
    {
        CompleteLoginFlow(false, EWeiboLoginResult.FailedOrCancelled, callback);
    }
    
    /// <summary>
    /// Shows the default loading overlay.
    /// </summary>
    public static void ShowLoadingInitOverlay()
    {
        Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
    }

    /// <summary>
    /// Hides whatever popup screen is current, not specifically the loading overlay. Each popup
    /// button handler here calls it before its next step.
    /// </summary>
    public static void HideLoadingOverlay()
    {
        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
    }

    /// <summary>
    /// Validates the achievement, then builds an image path and post text from its rank. Each
    /// failed check logs an error and reports FailedOrCancelled. After building these values, the
    /// method reports Unavailable with success false.
    /// </summary>
    public static void ShareAchievement(
        AcierProtocol.AchievementMapping.Definition _achievementMapping,
        int _rankIndex,
        WeiboShareItemFlowCallback _callback = null)
    {
        if (!IsWeiboAvailable)
        {
            CompleteShareItemFlow(
                false,
                EWeiboShareItemFlowResult.Unavailable,
                _callback);
            return;
        }

        if (!IsLoggedIn)
        {
            CompleteShareItemFlow(
                false,
                EWeiboShareItemFlowResult.NotLoggedIn,
                _callback);
            return;
        }

        Achievements.AchievementsManager achievementsMgr = Singleton<StateManager>.Instance.AchievementsManager;
        AcierProtocol.Achievement achievement = null;
        Achievements.AchievementCategoryData categoryData = achievementsMgr.GetAchievementCategoryData(_achievementMapping.categoryId);
        // Looks the achievement up by mapping id inside its category's dictionary. If the id is
        // missing, the share fails.
        if (!categoryData.IdToAchievements.TryGetValue(_achievementMapping.id, out achievement))
        {
            UnityEngine.Debug.LogError("Could not find achievement for mapping ID " + _achievementMapping.id);
            CompleteShareItemFlow(
                false,
                EWeiboShareItemFlowResult.FailedOrCancelled,
                _callback);
            return;
        }

        // Valid ranks are 1 to the suffix count (3). For example, 0 and 4 are both rejected before
        // the rank is used as an index.
        if (_rankIndex <= 0 || _rankIndex > AchievementPostRankMappingSuffix.Count)
        {
            UnityEngine.Debug.LogError("Achievement rank is incorrect for mapping ID " + _achievementMapping.id);
            CompleteShareItemFlow(
                false,
                EWeiboShareItemFlowResult.FailedOrCancelled,
                _callback);
            return;
        }

        Assets.Scripts.Database.AchievementDefinition definition = achievementsMgr.GetAchievementDefinition(_achievementMapping);
        if (definition == null)
        {
            UnityEngine.Debug.LogError("Achievement definition not found for mapping ID " + _achievementMapping.id);
            CompleteShareItemFlow(
                false,
                EWeiboShareItemFlowResult.FailedOrCancelled,
                _callback);
            return;
        }

        AcierProtocol.AchievementMapping.RankDefinition rankDefinition = _achievementMapping.GetRankDefinitionByIdx(_rankIndex);
        if (rankDefinition == null)
        {
            UnityEngine.Debug.LogError("Achievement rank definition not found for mapping ID " + _achievementMapping.id);
            CompleteShareItemFlow(
                false,
                EWeiboShareItemFlowResult.FailedOrCancelled,
                _callback);
            return;
        }

        // Defaults used when the rank has no conditions. Only the first condition supplies the
        // goal and counter type.
        long goalParam = 1;
        AcierProtocol.ECounterType counterType = AcierProtocol.ECounterType.InvalidCounter;
        
        if (rankDefinition.conditions.Length > 0)
        {
            AcierProtocol.AchievementMapping.Condition rankCondition = rankDefinition.conditions[0];
            goalParam = rankCondition.goal;
            counterType = rankCondition.counterType;
        }

        // The definition's localisation keys are cast directly to StringId values. The description
        // receives the goal through the "goal" placeholder.
        string rankName = Localization.LocalizationManager.Instance.Get((Localization.StringId)definition.NameLocaKey.Key);
        UIAchievementGoal uiGoal = new UIAchievementGoal(goalParam, counterType);
        string rankCondition2 = Localization.LocalizationManager.Instance.Get(
            (Localization.StringId)definition.DescriptionLocaKey.Key,
            new Localization.StringMapper()
            {
                {"goal", uiGoal}
            });

        string rankSuffix = AchievementPostRankMappingSuffix[_rankIndex - 1];
        // A single-rank achievement always uses the gold suffix. For example, rank 1 of 1 gives
        // "_gold", not "_bronze".
        if (_achievementMapping.ranks.Length == 1)
        {
            rankSuffix = AchievementPostRankMappingSuffix[2];
        }

        // Path shape is base + "/achievement_" + GUID as uint + suffix + ".png".
        string achievementImage = String.Format(
            "{0}/achievement_{1}{2}.png",
            AchievementPostCDNUrl,
            (uint)definition.GameID.Guid,
            rankSuffix);

        string postContent = Localization.LocalizationManager.Instance.Get(Localization.StringId.COMP_FB_SHARE_YOUR_ACHIEVEMENT) + " " + rankName + ": " + rankCondition2;

        CompleteShareItemFlow(
            false,
            EWeiboShareItemFlowResult.Unavailable,
            _callback);
    }
    
    /// <summary>
    /// Message handler. The message text is ignored; receiving the message is enough.
    /// </summary>
    public void OnInitializeResponse(string message)
    {
        IsInitialized = true;
    }

    /// <summary>
    /// Message handler for a successful login. The message is parsed with MiniJSON into a
    /// dictionary. The session name and the persisted id and token are blanked first, so keys
    /// missing from the message leave those values empty rather than stale. Results go to
    /// OnWeiboLoginFlowCallback.
    /// </summary>
    public void OnAuthenticationSuccessful(string message)
    {
        IDictionary loginData = Json.Deserialize(message) as IDictionary;

        string data = String.Empty;
        CurrentLoggedInWeiboPlayerName = data;
        LoggedInWeiboAT = data;
        LoggedInWeiboUserId = data;

        if (loginData.Contains("userId"))
        {
            data = loginData["userId"] as string;
            CurrentLoggedInWeiboUserId = data;
            LoggedInWeiboUserId = data;
        }
        
        if (loginData.Contains("accessToken"))
        {
            data = loginData["accessToken"] as string;
            CurrentLoggedInWeiboAccessToken = data;
            LoggedInWeiboAT = data;
        }
        
        if(loginData.Contains("playerName"))
        {
            CurrentLoggedInWeiboPlayerName = loginData["playerName"] as string;
        }
        
        // Both the id and the token must be non-empty. For example,
        // {"userId":"42","accessToken":""} reports EmptyUserData and leaves the login flag
        // unchanged.
        if (LoggedInWeiboUserId != String.Empty && LoggedInWeiboAT != String.Empty)
        {
            // Set before CompleteLoginFlow, so the LoginSuccessful branch and any silent logout it
            // triggers see the login as remembered.
            HasLoggedIntoWeiboKey = true;
            
            CompleteLoginFlow(
                true,
                EWeiboLoginResult.LoginSuccessful,
                OnWeiboLoginFlowCallback);
        }
        else
        {
            CompleteLoginFlow(
                false,
                EWeiboLoginResult.EmptyUserData,
                OnWeiboLoginFlowCallback);
        }
    }

    /// <summary>
    /// Message handler for a failed login. The failure reaches the default branch, which logs out
    /// silently if a login was remembered.
    /// </summary>
    public void OnAuthenticationFailed(string message)
    {
        CompleteLoginFlow(
            false,
            EWeiboLoginResult.FailedOrCancelled,
            OnWeiboLoginFlowCallback);
    }

    /// <summary>
    /// Message handler for a completed logout, also called directly by Logout and LogoutSilently.
    /// It clears the flag and the session identity, and CompleteLogoutFlow then clears
    /// LoggedInWeiboUserId as well.
    /// </summary>
    public void OnLogoutSuccessful(string message)
    {
        HasLoggedIntoWeiboKey = false;

        string data = String.Empty;
        CurrentLoggedInWeiboPlayerName = data;
        CurrentLoggedInWeiboAccessToken = data;
        CurrentLoggedInWeiboUserId = data;

        CompleteLogoutFlow(
            true,
            EWeiboLogoutResult.Successful,
            OnWeiboLogoutFlowCallback);
    }

    /// <summary>
    /// Message handler for a failed logout. No state is cleared, so the login remains remembered.
    /// </summary>
    public void OnLogoutFailed(string message)
    {
        CompleteLogoutFlow(
            false,
            EWeiboLogoutResult.Failed,
            OnWeiboLogoutFlowCallback);
    }
    
    /// <summary>
    /// The message must equal "SUCCESSFUL" exactly; any other text counts as a failure. No callback
    /// is passed, so this only hides the overlay.
    /// </summary>
    public void OnShareAchievementCallback(string message)
    {
        if (message.Equals("SUCCESSFUL"))
        {
            CompleteShareItemFlow(true, EWeiboShareItemFlowResult.Succeeded, null);
        }
        else
        {
            CompleteShareItemFlow(false, EWeiboShareItemFlowResult.FailedOrCancelled, null);
        }
    }
}
