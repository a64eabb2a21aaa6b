/*
 * Drives the account creation screen, where a new player either types a profile name or signs in
 * through Facebook or Weibo and then confirms the resulting player card. SetShowType is the
 * central switch: it sets collider toggles, the title key, player card visibility and which
 * exclusive sub-screen the camera moves to, and every button handler and callback routes through
 * it. The native on-screen keyboard is polled in Update, which truncates the typed text and passes
 * the final text to OnScreenKeyboardDone. That method sends a blocking profile-name request whose
 * callback either advances to Confirm or, through the error popup, returns to name entry. Social
 * logins fill m_userName first, so the keyboard opens with a suggested name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Native;
using Assets.Scripts.UI.Network;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens
{
    public class AccountCreationScreen : MonoBehaviour
    {
        /// <summary>
        /// Serialized starting show type; it is also overwritten at the end of every SetShowType,
        /// so the inspector context menu replays the current state.
        /// </summary>
        [SerializeField]
        private EShowType m_showType = EShowType.FacebookCreateOrLogin;
        [SerializeField]
        private UIToggle m_createOrLoginColliderToggle;
        [SerializeField]
        private UIToggle m_createColliderToggle;
        [SerializeField]
        private UIToggle m_loginColliderToggle;
        [SerializeField]
        private UIToggle m_createConfirmColliderToggle;
        [SerializeField]
        private UIToggle m_facebookCreateOrLoginColliderToggle;
        [SerializeField]
        private GameObject m_backButton;
        [SerializeField]
        private UIWidget m_textContainerWidget;
        [SerializeField]
        private UIWidget m_onFakeOnScreenKeyboard;
        [SerializeField]
        private UIAlignmentBox m_createProfileUsingContainer;
        [SerializeField]
        private UIAlignmentBox m_thirdPartyAlignmentBox;
        [SerializeField]
        private GameObject m_loginFacebookGameObject;
        [SerializeField]
        private GameObject m_loginWeiboGameObject;
        [SerializeField]
        private GameObject m_loginUplayGameObject;
        [SerializeField]
        private UILabel m_thirdPartyLoginPromptLabel;

        [SerializeField]
        private SubScreen m_subScreenCreateOrLogin;
        [SerializeField]
        private SubScreen m_subScreenCreate;
        [SerializeField]
        private SubScreen m_subScreenLogin;
        [SerializeField]
        private SubScreen m_subScreenFacebookCreateOrLogin;
        [SerializeField]
        private SubScreen m_subScreenTypeName;
        [SerializeField]
        private SubScreen m_subScreenConfirm;
        [SerializeField]
        private UIExtendedLabel m_lblTypeName;
        [SerializeField]
        private UILocalization m_lblTitle;
        [SerializeField]
        private UIWidget m_headerWidget;
        [SerializeField]
        private UIExtendedButton m_facebookCreateContainerButton;
        [SerializeField]
        private UIButtonProxy m_facebookCreateButtonProxy;
        [SerializeField]
        private UIExtendedButton m_facebookLoginContainerButton;
        [SerializeField]
        private UIButtonProxy m_facebookLoginButtonProxy;

        /// <summary>
        /// Filled in Start from the proxies' Button, so OnDestroy expects Start to have run before
        /// it unsubscribes.
        /// </summary>
        private UIExtendedButton m_facebookCreateButton;
        private UIExtendedButton m_facebookLoginButton;

        /// <summary>
        /// Text the name keyboard opens with. It is empty for a typed account and set from a
        /// shortened social profile name after a Facebook or Weibo login.
        /// </summary>
        private string m_userName = string.Empty;

        /// <summary>
        /// Default means the player typed a name. Facebook is set after both Facebook and Weibo
        /// logins, so it decides whether the profile container shows and whether a Facebook access
        /// token goes with the name request.
        /// </summary>
        private ELoginCreateType m_loginCreateType;
        private bool m_facebookFailed;
        /// <summary>
        /// Active native keyboard, polled every frame in Update; null while no name entry is in
        /// progress.
        /// </summary>
        private TouchScreenKeyboard m_keyboard;
        /// <summary>
        /// Last text seen from the keyboard after truncation. Update compares against it to detect
        /// edits, and it becomes the submitted or canceled text.
        /// </summary>
        private string m_oldKeyboardText;

        private readonly ExclusiveSubScreenManager m_subScreenMgr = new ExclusiveSubScreenManager();

        /// <summary>
        /// Created on the first name submission and reused afterwards; closing its error popup
        /// sends the player back to name entry.
        /// </summary>
        private DefaultHandler m_errorhandler;

        public string PrivacyPolicyUrl
        {
            // Resolved through localization on every read, so the link follows the current
            // language.
            get { return LocalizationManager.Instance.Get(StringId.ContactConstantSupportURLPrivacypolicy); }
        }

        enum EAccountIntent
        {
            Create, Login
        }

        enum EShowType
        {
            /// <summary>
            /// Create and Login share value 1 with CreateOrLogin, so switches on them take the
            /// CreateOrLogin branch and the sub-screen manager receives the same index for all
            /// three.
            /// </summary>
            CreateOrLogin = 1,
            Create = 1,
            Login = 1,
            FacebookCreateOrLogin = 3,
            TypeName = 4,
            Confirm = 5
        }

        private enum ELoginCreateType
        {
            /// <summary>
            /// Facebook also stands for Weibo; see LoginWithWeibo.
            /// </summary>
            Default,
            Facebook
        }

        private EShowType GetMainScreenType()
        {
            // Social entry is the main screen when either Facebook or Weibo is available; with
            // neither, the player goes straight to typing a name.
            return FacebookManager.IsAvailable || WeiboManager.IsWeiboAvailable ? EShowType.FacebookCreateOrLogin : EShowType.TypeName;
        }

        private void Awake()
        {
            // Registers the six sub-screens in Awake so the manager is filled before OnEnable or
            // any handler calls Show.
            m_subScreenMgr.Set( new List<SubScreen> { m_subScreenCreateOrLogin, m_subScreenCreate, m_subScreenLogin, m_subScreenFacebookCreateOrLogin, m_subScreenTypeName, m_subScreenConfirm } );
        }

        void Start()
        {
            // Ends any leftover Weibo session without user interaction, so each visit starts
            // signed out.
            if ( WeiboManager.IsWeiboAvailable && WeiboManager.HasLoggedIntoWeiboKey )
            {
                WeiboManager.LogoutSilently();
            }
            m_facebookCreateButton = m_facebookCreateButtonProxy.Button;
            m_facebookLoginButton = m_facebookLoginButtonProxy.Button;

            if ( WeiboManager.IsWeiboAvailable )
            {
                m_thirdPartyLoginPromptLabel.text = LocalizationManager.Instance.Get( StringId.ScreensAccountCreationLoginWeiboPrompt );
            }
            else
            {
                m_thirdPartyLoginPromptLabel.text = LocalizationManager.Instance.Get( StringId.ScreensAccountCreationLoginFacebookPrompt );
            }
            // The Weibo object is only changed when Facebook is unavailable; with Facebook present
            // it keeps its serialized active state.
            m_loginFacebookGameObject.gameObject.SetActive( FacebookManager.IsAvailable );

            if ( !FacebookManager.IsAvailable )
            {
                m_loginWeiboGameObject.gameObject.SetActive( WeiboManager.IsWeiboAvailable );
            }
            m_loginUplayGameObject.gameObject.SetActive( false );
            // Asks the alignment box to lay out again, because the enabled third-party buttons
            // were just changed.
            m_thirdPartyAlignmentBox.RepositionNow = true;

            // Each login path has two clickable targets, a container and an inner proxied button,
            // and both trigger the same handler.
            EventDelegate.Add( m_facebookCreateContainerButton.onClick, OnCreateAccountFacebookClick );
            EventDelegate.Add( m_facebookCreateButton.onClick, OnCreateAccountFacebookClick );
            EventDelegate.Add( m_facebookLoginContainerButton.onClick, OnLoginFacebookClick );
            EventDelegate.Add( m_facebookLoginButton.onClick, OnLoginFacebookClick );
        }

        private void OnDestroy()
        {
            // Mirrors the subscriptions made in Start, so all four handlers are detached before
            // the screen goes away.
            EventDelegate.Remove( m_facebookCreateContainerButton.onClick, OnCreateAccountFacebookClick );
            EventDelegate.Remove( m_facebookCreateButton.onClick, OnCreateAccountFacebookClick );
            EventDelegate.Remove( m_facebookLoginContainerButton.onClick, OnLoginFacebookClick );
            EventDelegate.Remove( m_facebookLoginButton.onClick, OnLoginFacebookClick );
            m_facebookFailed = false;
        }

        void OnEnable()
        {

			// Jumps straight to the main sub-screen, snapping the camera, only during the intro
			// mission tutorial at flow step 1; otherwise the sub-screen stays as it was.
			var tutorialCategory = UiMain.Instance.TutorialManager.CurrentCategory.Category;
			if (tutorialCategory == ETutorialCategory.TutCatIntroMission) {
				var startingLocationCategory = UiMain.Instance
					.TutorialManager.GetCategory (tutorialCategory);
				if (startingLocationCategory.CurrentFlowId == 1) {
                    SetShowType(GetMainScreenType(), true);
				}
			}
        }

        void OnDisable()
        {
            // Hides the shared player card when leaving, since SetShowType may have shown it for
            // Confirm.
            if ( Singleton<UIScreenManager>.Instance != null && Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.PlayerCard != null )
            {
                Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.SetVisibility( false );
            }
        }

        void Update()
        {
            if ( m_keyboard != null )
            {
                // Any change is cut to the profile name cap and written back, so the native field
                // can never hold more than the cap.
                if ( m_oldKeyboardText != m_keyboard.text )
                {
                    m_keyboard.text = ValidateUserName( m_keyboard.text );
                    m_oldKeyboardText = m_keyboard.text;
                }
                if ( m_keyboard.done )
                {
                    // m_keyboard is cleared before each handler runs because both handlers can
                    // reach SetShowType(TypeName), which opens a new keyboard; clearing afterwards
                    // would discard that new keyboard.
                    if ( m_keyboard.wasCanceled )
                    {
                        m_keyboard = null;
                        OnScreenKeyboardCanceled( m_oldKeyboardText );
                    }
                    else
                    {
                        m_keyboard = null;
                        OnScreenKeyboardDone( m_oldKeyboardText );
                    }
                }
                else if ( !m_keyboard.active )
                {
                    m_keyboard.active = true;
                    m_keyboard.text = m_oldKeyboardText;
                }
            }

            // Per-frame work for the social login mode; only the Facebook mode has a branch.
            switch ( m_loginCreateType )
            {
                case ELoginCreateType.Facebook:
                    UpdateFacebook();
                    break;
            }
        }
        
        [ContextMenu( "SetShowType" )]
        void SetShowTypeFromInspector()
        {
            SetShowType( m_showType );
        }

        void SetShowType( EShowType _showType )
        {
            SetShowType( _showType, false );
        }
        /// <summary>
        /// _instantCamera snaps the camera to the target sub-screen instead of tweening; OnEnable
        /// uses it for the first display.
        /// </summary>
        void SetShowType( EShowType _showType, bool _instantCamera )
        {
            //toggle adaptions
            m_createOrLoginColliderToggle.value = false;
            // Clears four of the collider toggles so only the one chosen below ends up on; the
            // Facebook toggle is only ever set here, never cleared.
            m_createColliderToggle.value = false;
            m_loginColliderToggle.value = false;
            m_createConfirmColliderToggle.value = false;

            // The player card is hidden for every show type, and only the Confirm case shows it
            // again.
            if ( Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.PlayerCard != null )
            {
                Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.SetVisibility( false );
            }

            switch ( _showType )
            {
                case EShowType.CreateOrLogin:
                    // Facebook buttons and their containers are disabled while m_facebookFailed is
                    // set.
                    m_createColliderToggle.value = true;
                    m_lblTitle.Key = StringId.ScreensAccountCreationTitel;
                    m_facebookCreateButtonProxy.isEnabled = !m_facebookFailed;
                    m_facebookLoginButtonProxy.isEnabled = !m_facebookFailed;
                    m_facebookCreateContainerButton.isEnabled = !m_facebookFailed;
                    m_facebookLoginContainerButton.isEnabled = !m_facebookFailed;
                    break;
                case EShowType.FacebookCreateOrLogin:
                    m_facebookCreateOrLoginColliderToggle.value = true;
                    m_lblTitle.Key = StringId.ScreensAccountCreationTitel;
                    break;
                case EShowType.TypeName:
                    m_lblTitle.Key = StringId.ScreensAccountCreationNamesLabel;
                    // Opens the native keyboard prefilled with m_userName, which is empty for a
                    // typed account or the shortened social name.
                    OpenKeyboard(m_userName);
                    m_createProfileUsingContainer.gameObject.SetActive(m_loginCreateType != ELoginCreateType.Default);
                    m_createProfileUsingContainer.RepositionNow = true;
                    break;
                case EShowType.Confirm:
                    m_lblTitle.Key = StringId.ScreensAccountCreationConfirmationTxt;
                    m_createConfirmColliderToggle.value = true;
                    if ( Singleton<UIScreenManager>.Instance != null && Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.PlayerCard != null )
                    {
                        Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.SetVisibility( true );
                        // Slides the card in from off screen right to the accept position.
                        Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.Tween( UIPlayerCard.EPositionType.OffScreenRight, UIPlayerCard.EPositionType.CreateAccountAccept );
                    }
                    break;
            }

            // The enum's integer value selects the sub-screen and camera target in the exclusive
            // manager.
            m_subScreenMgr.Show((int) _showType);
            if ( _instantCamera )
            {
                m_subScreenMgr.InstantCamera((int)_showType);
            }
            else {
                m_subScreenMgr.TweenCamera( (int)_showType );
            }

            SetBackButtonVisibilityAccordingToShowType( _showType );

            // Set again for every show type, not only TypeName, so the container matches the
            // current login mode after any transition.
            m_createProfileUsingContainer.gameObject.SetActive( m_loginCreateType != ELoginCreateType.Default );
            m_onFakeOnScreenKeyboard.gameObject.SetActive( false );

            // Recorded last so the field reflects the state that was actually applied.
            m_showType = _showType;
        }

        void SetBackButtonVisibilityAccordingToShowType( EShowType _showType )
        {
            // Only a default branch exists, so the back button is hidden for every show type.
            switch ( _showType )
            {
                default:
                    m_backButton.SetActive(false);
                    break;
            }
        }

        void ShowConfirmPlayerCardDialog()
        {
			SetShowType( EShowType.Confirm );
        }

        void OnScreenKeyboardDone( string _text )
        {
            // Whitespace-only input trims to empty and brings up the invalid-name popup instead of
            // a request.
            var trimmedText = _text.Trim();
            if( String.IsNullOrEmpty(trimmedText) )
            {
                ShowInvalidProfileNamePpup(trimmedText);
                return;
            }

            AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_menu_global_accept);
            if ( Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.PlayerCard != null )
            {
                // The card shows the trimmed name right away; EndSetPlayerName later resets it
                // from the stored profile.
                Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.Card.SetUserName(trimmedText);
            }
            if (m_errorhandler == null)
            {
                m_errorhandler = new DefaultHandler(OnModifyPlayerErrorPopupClosed);
            }

            // The access token is read whenever the mode is Facebook, which also covers a Weibo
            // login.
            string fbAccessToken = m_loginCreateType == ELoginCreateType.Facebook ? FacebookManager.AccessToken : null;

            // Blocks the UI while the profile rename runs; failures go to m_errorhandler and
            // completion goes to EndSetPlayerName.
            UINetworkAdaptor.BlockedNetworkRequest(( _asyncResult ) => 
            {
                Singleton<StateManager>.Instance.ProfileManager.ModifyPlayerProfileName( trimmedText, ESocialNetwork.Valdemex, fbAccessToken, EModuleOrigin.Unknown10, false, _asyncResult );
            }, m_errorhandler, EndSetPlayerName);
        }

        void OnScreenKeyboardCanceled( string _enteredText )
        {
            if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.PlayerCard != null)
            {
                // Puts the stored profile name back on the card and returns to the main screen.
                Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.Card.SetUserName(Singleton<StateManager>.Instance.ProfileManager.Profile.userName);
            }
            SetShowType( GetMainScreenType() );
        }

        void EndSetPlayerName( IAsyncResult _result )
        {
            // Confirm is shown only when the request succeeded. The card name is then reloaded
            // from the profile in either case, which undoes the typed preview after a failure.
            if( !_result.IsError() )
            {
                ShowConfirmPlayerCardDialog();
            }
            if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.PlayerCard != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.Card.SetUserName(Singleton<StateManager>.Instance.ProfileManager.Profile.userName);
            }
        }

		string ValidateUserName( string _name )
		{
		    // Keeps at most PROFILE_NAME_CHARACTER_CAP characters; shorter names are returned
		    // unchanged.
		    return _name.Substring( 0, _name.Length > UIConstants.PROFILE_NAME_CHARACTER_CAP ? UIConstants.PROFILE_NAME_CHARACTER_CAP : _name.Length );
		}

        void OnModifyPlayerErrorPopupClosed()
        {
            // Returns to name entry, where the keyboard reopens with m_userName.
            OnRetypeFaultyNameClicked(m_userName);
        }

        void ShowInvalidProfileNamePpup( string _name )
        {
            var configuration = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.INVALID_PROFILENAME, ErrorCategory.SERVER_USERPROFILE);
            configuration.Aligntarget = UIPopup.EContentAlignTarget.CloseButton;
            configuration.ShowCloseButton = true;
            // The close button and the OK button both lead back to name entry.
            configuration.OnCloseButtonClicked = () => OnRetypeFaultyNameClicked(_name);
            configuration.Buttons = new[]
            {
                new PopUpButtonConfiguration
                {
                    Label = LocalizationManager.Instance.Get(StringId.CommonOk),
                    OnButtonPressed = OnRetypeFaultyNameClicked,
                    Data = _name
                }
            };
            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(configuration);
        }

        /// <summary>
        /// The argument is ignored; SetShowType(TypeName) reopens the keyboard with m_userName. The
        /// overlay is hidden first.
        /// </summary>
        void OnRetypeFaultyNameClicked(object _name)
        {
            HideLoadingOverlay();
            SetShowType(EShowType.TypeName);
        }

        void HandleLoggedInToExistingAccount()
        {
            // If the intro mission entitlements are not finished, the existing profile's name is
            // shown on the card for confirmation. Otherwise the player leaves this screen for the
            // tutorial flow or the mission screen.
            if (!TutorialHelper.OwningFinishedEntitlements(ETutorialCategory.TutCatIntroMission))
            {
                var profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
                if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.PlayerCard != null)
                {
                    Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.Card.SetUserName(profile.userName);
                }
                SetShowType(EShowType.Confirm);
            }
            else
            {
                UiMain.Instance.FlowHandler.OnEnterAnimusAfterMission();
                // Falls back to the mission screen only when no tutorial step could be started.
                if (!UiMain.Instance.TutorialManager.SetFirstAvailableStep())
                {
                    Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.Mission);
                }
                // The entitlement check is repeated after the flow calls above before the menu
                // bars are shown.
                if (TutorialHelper.OwningFinishedEntitlements(ETutorialCategory.TutCatIntroMission))
                {
                    Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.Show();
                }
            }
        }

        void LoginWithUplay()
        {
        }

        void LoginWithWeibo()
        {
            // Logs out first and then logs in whatever the logout outcome, unlike
            // LoginWithFacebook, which needs the logout to succeed.
            WeiboManager.Logout( (success, result) => 
            {
                WeiboManager.Login( (_success, _result) =>
                                    {
                                        if ( _success )
                                        {
                                            // Only these three login results lead to name entry;
                                            // any other result, or a failed login, leaves the
                                            // screen unchanged.
                                            if ( _result == WeiboManager.EWeiboLoginResult.LinkedToNewProfile || _result == WeiboManager.EWeiboLoginResult.LoggedInSameAccount || _result == WeiboManager.EWeiboLoginResult.OldProfileOverriden )
                                            {
                                                string name = WeiboManager.CurrentLoggedInWeiboPlayerName;
                                                if ( name.Length <= 16 )
                                                {
                                                    m_userName = name;
                                                }
                                                else {
                                                    // Names over 16 characters are cut at the first
                                                    // space but kept to between 4 and 16 characters.
                                                    // Example: with a space at index 6 in a 20-character
                                                    // name, Max(6,4)=6 and Min(6,16)=6, so the first 6
                                                    // characters remain. With no space, IndexOf returns
                                                    // -1 and 4 characters remain.
                                                    m_userName = name.Substring( 0, Math.Min( Math.Max( name.IndexOf( " ", StringComparison.Ordinal ), 4 ), 16 ) );
                                                }
                                                m_lblTypeName.SetLocalizationKey( StringId.ScreensAccountCreationEnterUsername, new StringMapper { { "Social_Type", "Weibo" } } );
                                                m_loginCreateType = ELoginCreateType.Facebook;
                                                SetShowType( EShowType.TypeName );
                                            }                                    
                                        }
                                    } );
            } );

        }

        public void OnShowCreateAccountContainer()
        {
            // Both the create and the login containers lead to the same CreateOrLogin sub-screen.
            SetShowType(EShowType.CreateOrLogin);
        }

        public void OnShowLoginToExistingAccountContainer()
        {
            SetShowType(EShowType.CreateOrLogin);
        }

        public void OnBackClick()
        {
            SetShowType(GetMainScreenType());
        }

        public void OnCreateAccountClick()
        {
            m_loginCreateType = ELoginCreateType.Default;
            SetShowType( EShowType.TypeName );

            // Moves the name box so it is centered in the space the keyboard leaves free. Example:
            // screen 1920, keyboard 800, widget 300 gives (1920-800-300)/2 = 410, applied as -410
            // to the top anchor.
            int height0 = UnityEngine.Screen.height;

            int keyboardHeight = NativeTools.GetKeyboardHeight;
            int widgetHeight = m_textContainerWidget.height;

            // Nothing moves if the keyboard height is unknown (0), fills the whole screen, or
            // leaves less room than the widget needs.
            if (keyboardHeight == 0 || keyboardHeight == height0 || height0 - keyboardHeight < widgetHeight)
            {
                return;
            }

            int offsetY = (height0 - keyboardHeight - widgetHeight)/2;
            
            // The guard above keeps offsetY at zero or more, so any positive value is turned into
            // a downward shift.
            if( offsetY > 0 )
            {
                offsetY *= -1;
            }
            m_textContainerWidget.topAnchor.absolute = offsetY;
            // The anchors are reset and recomputed so the new absolute offset takes effect in the
            // same frame.
            m_textContainerWidget.ResetAnchors();
            m_textContainerWidget.UpdateAnchors();
            m_textContainerWidget.ForceUpdate( true );
        }

        void OpenKeyboard(string _name)
        {
            // Opens a plain single-line keyboard with no autocorrection, secure mode or alert
            // style, prefilled with _name and using the localized name label as the placeholder.
            m_keyboard = TouchScreenKeyboard.Open( _name, TouchScreenKeyboardType.Default, false, false, false, false,
                                                      LocalizationManager.Instance.Get( StringId.ScreensAccountCreationNamesLabel ) );
            m_onFakeOnScreenKeyboard.gameObject.SetActive( false );
        }

        public void OnCreateAccountFacebookClick()
        {
            LoginWithFacebook();
        }

        public void OnLoginFacebookClick()
        {
            LoginWithFacebook();
        }

        public void OnCreateAccountUplayClick()
        {
            LoginWithUplay();
        }

        public void OnLoginUplayClick()
        {
            LoginWithUplay();
        }

        public void OnCreateAccountWeiboClick()
        {
            LoginWithWeibo();
        }

        public void OnLoginWeiboClick()
        {
            LoginWithWeibo();
        }

        public void OnCreateNewConfirmClick()
        {
            if ( Singleton<UIScreenManager>.Instance != null && Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.PlayerCard != null )
            {
                Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.SetVisibility( true );
                // Slides the card from the accept position off screen left before the intro
                // mission category is finished.
                Singleton<UIScreenManager>.Instance.SceneData.PlayerCard.Tween( UIPlayerCard.EPositionType.CreateAccountAccept, UIPlayerCard.EPositionType.OffScreenLeft );
            }

            var manager = UiMain.Instance.TutorialManager;
            manager.FinishCategory(ETutorialCategory.TutCatIntroMission);
        }

        public void OnCreateNewCancelClick()
        {
            SetShowType(GetMainScreenType());
        }   

        public void OnScreenKeyboardFakeDone()
        {
            m_onFakeOnScreenKeyboard.gameObject.SetActive( false );
            // Submits a fixed name through the same path the real keyboard uses.
            OnScreenKeyboardDone( "Ezio_Auditore" );
        }

        public void OnPrivacyPolicyClick()
        {
            // TV devices, or the TV policy flag, show the policy in the native viewer; other
            // devices open the URL externally.
            if ( NativeTools.IsTVDevice || UIDownloadScreenDetails.s_useTvShowPolicy )
            {
                NativeTools.ShowPrivacyPolicy(PrivacyPolicyUrl);
            }
            else
            {
                Application.OpenURL(PrivacyPolicyUrl);
            }
        }

        public void OnBackKey()
        {
            // Returns to name entry, which reopens the keyboard.
            SetShowType(EShowType.TypeName);
        }

        private void ShowLoadingInitOverlay()
        {
            Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
        }

        private void ShowLoadingFetchingUser()
        {
            Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
        }

        private void ShowLoadingFetchingFacebookName()
        {
            Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
        }

        private void HideLoadingOverlay()
        {
            // Hides whatever popup screen is current, so it also closes the invalid-name popup
            // when called from OnRetypeFaultyNameClicked.
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
        }

        void LoginWithFacebook()
        {
            FacebookManager.Logout((logoutSuccess, logoutResult) =>
            {
                if (logoutSuccess)
                {
                    FacebookManager.Login((loginSuccess, loginResult) => 
                    {
                        // Only a new link or the same account proceeds. Any other result,
                        // including a failed login, leaves the screen unchanged.
                        if (loginResult == FacebookManager.EFBLoginFlowResult.LinkedToNewProfile
                            || loginResult == FacebookManager.EFBLoginFlowResult.LoggedInSameAccount)
                        {
                            string name = FacebookManager.Name;

                            // Keeps the first word, at least 4 and at most 16 characters, without
                            // running past the name's end. Example: "Ann Lee" has its space at 3,
                            // so Max(3,4)=4 and Min(16,7)=7, leaving "Ann ", whose trailing space
                            // is trimmed on submit. A two-letter name gives Min(4,2)=2 and stays
                            // whole.
                            m_userName = name.Substring(0, Math.Min(Math.Max(name.IndexOf(" ", StringComparison.Ordinal), 4), Math.Min(16, name.Length)));
                            m_lblTypeName.SetLocalizationKey(StringId.ScreensAccountCreationEnterUsername, new StringMapper { { "Social_Type", "Facebook" } });
                            m_loginCreateType = ELoginCreateType.Facebook;
                            SetShowType(EShowType.TypeName);
                        }
                    });
                }
            });
        }

        void UpdateFacebook()
        {
        }
    }
}
