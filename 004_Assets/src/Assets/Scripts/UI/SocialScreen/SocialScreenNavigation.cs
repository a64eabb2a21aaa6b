/*
 * Runs a social-account screen. When its owning screen activates, it slides the 3D UI camera in
 * and shows the player card. It also shows or hides the Facebook, Weibo, Uplay and Google Play
 * areas by availability, then either asks the player to link another network or starts auto-login.
 * Each Facebook and Weibo area has three exclusive containers (not linked, linked but not logged
 * in, logged in), which the Refresh methods switch from the static manager state. Login, logout,
 * change-user and popup flows all end by calling those Refresh methods. Screen events are hooked
 * in OnScreenInit and removed in OnScreenDestroy. Google Play sign-in and sign-out handlers are
 * attached per click and detached by their callbacks once the state matches.
 */
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;
using SolraDor.Utils.Extensions;
using AcierProtocol;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.VallaraPlayground;

namespace Assets.Scripts.UI.SocialScreen
{
    /// <summary>
    /// Relies on the base class for m_screen and for calling OnScreenInit and OnScreenDestroy.
    /// </summary>
    public class SocialScreenNavigation : UIScreenChild
    {
        #region fields

        /// <summary>
        /// Only its ScreenElements count is read here, to delay the camera slide until the other
        /// screen elements have animated.
        /// </summary>
        [SerializeField, CheckAssigned]        TweenManager m_tweenManager;
        /// <summary>
        /// Shown on each activation when FacebookManager.IsAvailable; the separate tab below
        /// follows Main.Instance.FacebookEnabled and is set only once, at init.
        /// </summary>
        [SerializeField, CheckAssigned]        UIWidget m_facebookAreaContainer;
        /// <summary>
        /// These three Facebook containers are kept mutually exclusive by RefreshFacebookElements.
        /// </summary>
        [SerializeField, CheckAssigned]        UIWidget m_facebookNotLinkedContainer;
        [SerializeField, CheckAssigned]        UIWidget m_facebookLinkedNotLoggedInContainer;
        [SerializeField, CheckAssigned]        UIWidget m_facebookLoggedInContainer;
        [SerializeField, CheckAssigned]        UIWidget m_facebookTab;

        /// <summary>
        /// The login area follows Google Play availability, and the logout area is further limited
        /// to the signed-in state.
        /// </summary>
        [SerializeField, CheckAssigned]        UIWidget m_googlePlayLogoutAreaContainer;
        [SerializeField, CheckAssigned]        UIWidget m_googlePlayLoginAreaContainer;
        [SerializeField, CheckAssigned]        UIWidget m_googlePlayNotLoggedInContainer;
        [SerializeField, CheckAssigned]        UIWidget m_googlePlayLoggedInContainer;

        /// <summary>
        /// The Weibo area and its three exclusive containers are driven by WeiboManager in
        /// RefreshWeiboElements.
        /// </summary>
        [SerializeField, CheckAssigned]        UIWidget m_weiboAreaContainer;
        [SerializeField, CheckAssigned]        UIWidget m_weiboNotLinkedContainer;
        [SerializeField, CheckAssigned]        UIWidget m_weiboLinkedNotLoggedInContainer;
        [SerializeField, CheckAssigned]        UIWidget m_weiboLoggedInContainer;


        /// <summary>
        /// OnActivate hides this area on every activation, whatever the Uplay link state.
        /// </summary>
        [SerializeField, CheckAssigned]        UIWidget m_uplayAreaContainer;
        [SerializeField, CheckAssigned]        UIWidget m_uplayNotLinkedContainer;
        [SerializeField, CheckAssigned]        UIWidget m_uplayLinkedNotLoggedInContainer;
        [SerializeField, CheckAssigned]        UIWidget m_uplayLoggedInContainer;
        [SerializeField, CheckAssigned]        BoxCollider m_uplayLoggedinCollider;

        /// <summary>
        /// Both linked-state labels of a network receive the same linked profile name.
        /// </summary>
        [SerializeField, CheckAssigned]        UIExtendedLabel m_facebookLinkedNotLoggedInUsername;
        [SerializeField, CheckAssigned]        UIExtendedLabel m_facebookLoggedInUsername;
        [SerializeField, CheckAssigned]        UIExtendedLabel m_weiboLinkedNotLoggedInUsername;
        [SerializeField, CheckAssigned]        UIExtendedLabel m_weiboLoggedInUsername;
        [SerializeField, CheckAssigned]        UIExtendedLabel m_uplayLinkedNotLoggedInUsername;
        [SerializeField, CheckAssigned]        UIExtendedLabel m_uplayLoggedInUsername;

        /// <summary>
        /// Repositioned at init and flagged after auto-login starts, so the layout follows the
        /// areas shown or hidden.
        /// </summary>
        [SerializeField, CheckAssigned]        UITable  m_scrollTable;
        #endregion

        #region methods
        private void Awake()
        {

        }

        /// <summary>
        /// Runs once per screen, so the Facebook tab is not re-evaluated on later activations.
        /// </summary>
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, OnActivate);
            EventDelegate.Add(m_screen.onExit, OnExitScreen);
            m_facebookTab.gameObject.SetActive(Main.Instance.FacebookEnabled);
            m_scrollTable.Reposition();
        }

        /// <summary>
        /// Removes exactly the two handlers added in OnScreenInit; the guard skips removal when the
        /// screen reference is already gone.
        /// </summary>
        protected override void OnScreenDestroy()
        {
            if(m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, OnActivate);
                EventDelegate.Remove(m_screen.onExit, OnExitScreen);
            }       
        }

        /// <summary>
        /// Slides the camera along X only, from 2000 to 0, keeping its current Y and a fixed Z of
        /// -1000. The delay waits 0.1 s per tweened screen element plus 0.1 s, e.g. 5 elements give
        /// 0.6 s. After the slide it sets up the player card and social areas.
        /// </summary>
        private void OnActivate()
        {
            UISceneData s = UIScreenManager.Instance.SceneData;
            UIRoot root = s.MainUIRoot;
            Camera ui3DCamera = s.UI3DCamera;
            var tweenPos = ui3DCamera.gameObject.AddComponentIfNotExist<NGUIExtensions.Tweens.BBTweenPosition>();
            tweenPos.from = new Vector3(2000, ui3DCamera.transform.position.y, -1000);
            tweenPos.to = new Vector3(0, ui3DCamera.transform.position.y, -1000);
            tweenPos.duration = 0.4f;
            tweenPos.TweenType = NGUIExtensions.Tweens.BBTweenPosition.ETweenPosition.XAxisOnly;
            tweenPos.delay = 0.1f * m_tweenManager.ScreenElements.Count + 0.1f;
            // Reuses the curve of the TweenPosition on the main UI root, so that root must carry
            // one.
            tweenPos.animationCurve = root.GetComponent<TweenPosition>().animationCurve;
            // One-shot handler that removes the tween component from the camera once the slide
            // ends.
            EventDelegate.Add(tweenPos.onFinished, delegate { NGUITools.Destroy(tweenPos); }, true);
            // Resetting first makes the slide start from x = 2000 even if a tween component was
            // already present.
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();

            var manager = UIScreenManager.Instance;
            // Without a manager or scene data, the player card and all social areas are left
            // untouched.
            if (manager == null || manager.SceneData == null)
                return;
            var playerCard = manager.SceneData.PlayerCard;
            if (playerCard != null)
            {
                playerCard.SetVisibility(true);
                playerCard.SetPosition(UIPlayerCard.EPositionType.Default);
                playerCard.SetRotation(UIPlayerCard.EPositionType.Default);
            }

            // Check social networks availability
            m_facebookAreaContainer.gameObject.SetActive(FacebookManager.IsAvailable);
            m_weiboAreaContainer.gameObject.SetActive(WeiboManager.IsWeiboAvailable);
            m_uplayAreaContainer.gameObject.SetActive(false);

            // Google Play is refreshed before the forced-link check, so it updates whichever path
            // follows.
            RefreshGooglePlayElements();
            bool forcedLink = false;
            // A Uplay-linked profile with an available but unlinked Facebook or Weibo gets the
            // link popup instead of auto-login. For example, Facebook available and unlinked means
            // popup, no auto-login. Because && binds tighter than ||, each network is tested on
            // its own.
            if (VallaraPlaygroundManager.IsProfileLinkedToUplay)
            {
                if (FacebookManager.IsAvailable && !FacebookManager.IsProfileLinkedToFacebook ||
                   WeiboManager.IsWeiboAvailable && !WeiboManager.IsProfileLinkedToWeibo)
                {
                    forcedLink = true;
                    ShowForceLinkProfileToOtherSocialNetwork();
                }
            }

            if (!forcedLink)
                AutoLoginSocialNetworks();// Auto-login
        }

        /// <summary>
        /// Starts auto-login for each available network that has none in progress. Each callback
        /// clears the in-progress flag and refreshes that network's containers, whatever the
        /// result.
        /// </summary>
        private void AutoLoginSocialNetworks()
        {
            if (FacebookManager.IsAvailable && !FacebookManager.IsAutoLoginInProgress)
            {
                FacebookManager.AutoLogin((bool success, FacebookManager.EFBLoginFlowResult result) =>
                    {
                        FacebookManager.IsAutoLoginInProgress = false;
                        RefreshFacebookElements();
                    });
            }

            if (WeiboManager.IsWeiboAvailable && !WeiboManager.IsAutoLoginInProgress)
            {
                // Run through Main.Instance, so the coroutine does not depend on this component's
                // own coroutine host.
                Main.Instance.StartCoroutine(PrepForAutoLoginWeibo());
            }

            // Set right away, before either auto-login callback has reported.
            m_scrollTable.repositionNow = true;
        }

        private System.Collections.IEnumerator PrepForAutoLoginWeibo()
        {
            // Defers the Weibo auto-login call until the end of the current frame.
            yield return new WaitForEndOfFrame();
            WeiboManager.AutoLogin((bool success, WeiboManager.EWeiboLoginResult result) =>
                {
                    WeiboManager.IsAutoLoginInProgress = false;
                    RefreshWeiboElements();
                });

            yield return null;
        }

        /// <summary>
        /// Leaves the containers as they were when Weibo is unavailable. Otherwise the link state
        /// and HasLoggedIntoWeiboKey select exactly one container; both linked states show
        /// NameWeiboProfile.
        /// </summary>
        private void RefreshWeiboElements()
        {
            if (!WeiboManager.IsWeiboAvailable)
                return;

            if (!WeiboManager.IsProfileLinkedToWeibo)
            {
                // To be linked
                m_weiboLinkedNotLoggedInContainer.gameObject.SetActive(false);
                m_weiboLoggedInContainer.gameObject.SetActive(false);
                m_weiboNotLinkedContainer.gameObject.SetActive(true);
            }
            else
            {
                if (!WeiboManager.HasLoggedIntoWeiboKey)
                {
                    // Linked but not logged in
                    m_weiboNotLinkedContainer.gameObject.SetActive(false);
					m_weiboLoggedInContainer.gameObject.SetActive(false);
					m_weiboLinkedNotLoggedInContainer.gameObject.SetActive(true);

                    m_weiboLinkedNotLoggedInUsername.text = WeiboManager.NameWeiboProfile;
                }
                else
                {
                    // logged in
                    m_weiboNotLinkedContainer.gameObject.SetActive(false);
					m_weiboLinkedNotLoggedInContainer.gameObject.SetActive(false);
					m_weiboLoggedInContainer.gameObject.SetActive(true);

                    m_weiboLoggedInUsername.text = WeiboManager.NameWeiboProfile;
                }
            }
        }

        /// <summary>
        /// Leaves the containers as they were when Facebook is unavailable. Otherwise the link
        /// state and IsLoggedIn select exactly one container; both linked states show
        /// LinkedFacebookUserName.
        /// </summary>
        private void RefreshFacebookElements()
        {
            if (!FacebookManager.IsAvailable)
                return;

            if (!FacebookManager.IsProfileLinkedToFacebook)
            {
                // To be linked
                m_facebookLinkedNotLoggedInContainer.gameObject.SetActive(false);
                m_facebookLoggedInContainer.gameObject.SetActive(false);
                m_facebookNotLinkedContainer.gameObject.SetActive(true);
            }
            else
            {
                if(!FacebookManager.IsLoggedIn)
                {
                    // Linked but not logged in
					m_facebookNotLinkedContainer.gameObject.SetActive(false);
					m_facebookLoggedInContainer.gameObject.SetActive(false);
					m_facebookLinkedNotLoggedInContainer.gameObject.SetActive(true);

                    m_facebookLinkedNotLoggedInUsername.text = FacebookManager.LinkedFacebookUserName;
                }
                else
                {
                    // Logged in
					m_facebookNotLinkedContainer.gameObject.SetActive(false);
					m_facebookLinkedNotLoggedInContainer.gameObject.SetActive(false);
					m_facebookLoggedInContainer.gameObject.SetActive(true);

                    m_facebookLoggedInUsername.text = FacebookManager.LinkedFacebookUserName;
                }
            }
        }

        /// <summary>
        /// Sets both areas to availability first, then narrows the logout area to the signed-in
        /// state. For example, available but not signed in shows the login area with its
        /// not-logged-in container and hides the logout area.
        /// </summary>
        private void RefreshGooglePlayElements()
        {
            m_googlePlayLoginAreaContainer.gameObject.SetActive(ClientAchievementsManager.IsGooglePlayAvailable());
            m_googlePlayLogoutAreaContainer.gameObject.SetActive(ClientAchievementsManager.IsGooglePlayAvailable());
            if (!ClientAchievementsManager.IsGooglePlayAvailable())
                return;

            bool gpLoggedIn = ClientAchievementsManager.IsSignedIn();
            m_googlePlayLoggedInContainer.gameObject.SetActive(gpLoggedIn);
            m_googlePlayNotLoggedInContainer.gameObject.SetActive(!gpLoggedIn);

            m_googlePlayLogoutAreaContainer.gameObject.SetActive(gpLoggedIn);
        }

        /// <summary>
        /// Hands player card visibility back to the card's own per-screen rule.
        /// </summary>
        private void OnExitScreen()
        {
            var manager = UIScreenManager.Instance;
            if (manager == null || manager.SceneData == null)
                return;

            var playerCard = manager.SceneData.PlayerCard;
            if (playerCard != null)
                playerCard.SetVisibilityByScreen();
        }

        // Tappable UI elements

        public void OnFacebookLoginClicked()
        {
            // Refreshes whether or not the login succeeded, so the containers match the resulting
            // state.
            FacebookManager.Login((bool success, FacebookManager.EFBLoginFlowResult result) =>
            {
                RefreshFacebookElements();
            });
        }

        public void OnUplayLoginClicked()
        {
        }

        public void OnWeiboLoginClicked()
        {
            WeiboManager.Login((bool success, WeiboManager.EWeiboLoginResult result) =>
                {
                    RefreshWeiboElements();
                });
        }

        

        public void OnGooglePlayLoginClicked()
        {
            // Subscribed before SignIn so the callback is in place when sign-in reports. It stays
            // subscribed through callbacks until one sees the player signed in.
            ClientAchievementsManager.ClientAchievementSignInCallback += this.GooglePlaySignInCallback;
            ClientAchievementsManager.SignIn();
        }

        public void OnGooglePlayLogoutClicked()
        {
            ShowConfirmSignOutFromGooglePlayPopup();
        }

        /// <summary>
        /// Refreshes on every sign-in report and detaches itself only once signed in.
        /// </summary>
        private void GooglePlaySignInCallback()
        {
            RefreshGooglePlayElements();
            if (ClientAchievementsManager.IsSignedIn())
                ClientAchievementsManager.ClientAchievementSignInCallback -= this.GooglePlaySignInCallback;
        }

        /// <summary>
        /// Refreshes on every sign-out report and detaches itself only once signed out.
        /// </summary>
        private void GooglePlaySignOutCallback()
        {
            RefreshGooglePlayElements();
            if (!ClientAchievementsManager.IsSignedIn())
                ClientAchievementsManager.ClientAchievementSignOutCallback -= this.GooglePlaySignOutCallback;
        }

        public void OnGooglePlayShowAchievements()
        {
            ClientAchievementsManager.ShowAchievements();
        }

        public void OnFacebookChangeUserClicked()
        {
            // Each change-user button passes its network and warning text to the shared
            // confirmation popup.
            ChangeUserClicked(ESocialNetwork.FACEBOOK, LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_FacebookChangeUserWarning));
        }

        public void OnUplayChangeUserClicked()
        {
            ChangeUserClicked(ESocialNetwork.VALDEMEX, LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_ValdemexChangeUserWarning));
                
        }

        public void OnWeiboChangeUserClicked()
        {
            ChangeUserClicked(ESocialNetwork.WEIBO, LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_WeiboChangeUserWarning2));
        }

        /// <summary>
        /// Shows a confirmation popup carrying the given description. OK hides it and then logs out
        /// and back in on Facebook or Weibo. Any other network value, such as the one passed for
        /// Uplay, only closes the popup. Cancel and the close button just hide it.
        /// </summary>
        public void ChangeUserClicked(ESocialNetwork socialNetwork, string description)
        {
            PopUpConfiguration popUpConfiguration = new PopUpConfiguration()
			{
				ShowCloseButton = true,
				OnCloseButtonClicked = () => { UIScreenManager.Instance.HideCurrentPopupScreen(); },
				Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
				Heading = LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_ChangeUserClicked),
				Buttons = new[]
				{
					new PopUpButtonConfiguration()
					{
                        Label = LocalizationManager.Instance.Get(StringId.Generic_OK),
						OnButtonPressed = delegate(object _o)
						{
							UIScreenManager.Instance.HideCurrentPopupScreen();
							if(socialNetwork == ESocialNetwork.FACEBOOK)
                            {
                                // Captured before logout so the new login can be compared against
                                // the previous account.
                                string oldUser = FacebookManager.UserId;
                                // The loading overlay stays up through logout and login; it is
                                // hidden on logout failure or when login reports.
                                FacebookManager.ShowLoadingInitOverlay();
                                FacebookManager.Logout((bool logoutSuccess, FacebookManager.EFBLogoutFlowResult logoutResult) =>
                                    {
                                        if (!logoutSuccess)
                                        {
                                            FacebookManager.HideLoadingOverlay();
                                            return;
                                        }

                                        FacebookManager.Login((bool loginSuccess, FacebookManager.EFBLoginFlowResult loginResult) =>
                                            {
                                                FacebookManager.HideLoadingOverlay();
                                                RefreshFacebookElements();
                                                // Warns only on a successful login that lands on the
                                                // same user id as before.
                                                if (loginSuccess && FacebookManager.UserId == oldUser)
                                                    WarnSameAccount(LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_SameAccountWarning));
                                            });
                                    });
                            }                               
                            else if (socialNetwork == ESocialNetwork.WEIBO)
                            {
                                // The Weibo path shows no overlay, and a failed logout simply ends
                                // the flow.
                                string oldUser = WeiboManager.LoggedInWeiboUserId;
                                WeiboManager.Logout((bool logoutSuccess, WeiboManager.EWeiboLogoutResult logoutResult) =>
                                    {
                                        if (logoutSuccess)
                                        {
                                            WeiboManager.Login((bool success, WeiboManager.EWeiboLoginResult result) =>
                                                {
                                                    RefreshWeiboElements();
                                                    // Same-account check, as for Facebook: a successful
                                                    // login with an unchanged user id.
                                                    if (success && WeiboManager.LoggedInWeiboUserId == oldUser)
                                                        WarnSameAccount(LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_SameWeiboAccountWarning));
                                                });
                                        }
                                    }) ;
                            }
						}
					},

					new PopUpButtonConfiguration()
					{
						Label = LocalizationManager.Instance.Get(StringId.Generic_Cancel),
						OnButtonPressed = delegate(object _)
						{
							UIScreenManager.Instance.HideCurrentPopupScreen();
						}
					}
				},
				Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
				{
					Description = description
				}
			};
			UIScreenManager.Instance.ShowPopUpScreen(popUpConfiguration);
        }

        /// <summary>
        /// Single-button notice with no close button, so OK is the only way out; its heading reuses
        /// the change-user heading.
        /// </summary>
        private void WarnSameAccount(string description)
		{
			var popUpConfiguration = new PopUpConfiguration()
			{
				ShowCloseButton = false,
				OnCloseButtonClicked = () => { },
				Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
				Heading = LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_ChangeUserClicked),
				Buttons = new[]
				{
					new PopUpButtonConfiguration()
					{
						Label = LocalizationManager.Instance.Get(StringId.Generic_OK),
						OnButtonPressed = delegate(object _o)
						{
							UIScreenManager.Instance.HideCurrentPopupScreen();
						}
					}
				},
				Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
				{
					Description = description
				}
			};
			UIScreenManager.Instance.ShowPopUpScreen(popUpConfiguration);
		}


        /// <summary>
        /// Asks for confirmation before a Google Play sign-out. Confirming attaches the sign-out
        /// callback before SignOut, so the refresh runs when the result arrives; then the popup is
        /// hidden.
        /// </summary>
        private void ShowConfirmSignOutFromGooglePlayPopup()
        {
            PopUpConfiguration popUpConfiguration = new PopUpConfiguration()
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () => { UIScreenManager.Instance.HideCurrentPopupScreen(); },
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_GPSignOutHeading),
                Buttons = new[]
				{
					new PopUpButtonConfiguration()
					{
						Label = LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_ConfirmSignOutGP),
						OnButtonPressed = delegate(object _o)
						{
                            ClientAchievementsManager.ClientAchievementSignOutCallback += this.GooglePlaySignOutCallback;
							ClientAchievementsManager.SignOut();
							UIScreenManager.Instance.HideCurrentPopupScreen();
						}
					},

					new PopUpButtonConfiguration()
					{
						Label = LocalizationManager.Instance.Get(StringId.Generic_Cancel),
						OnButtonPressed = delegate(object _)
						{
							UIScreenManager.Instance.HideCurrentPopupScreen();
						}
					}
				},
                Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
                {
                    Description = LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_GPSignOutDescription)
                }
            };
            UIScreenManager.Instance.ShowPopUpScreen(popUpConfiguration);
        }

        /// <summary>
        /// Popup with no cancel button, only the close button and one link button.
        /// </summary>
        private void ShowForceLinkProfileToOtherSocialNetwork()
		{
            // Heading uses the Facebook text whenever Facebook is available, and the Weibo text
            // otherwise.
            string heading = LocalizationManager.Instance.Get((FacebookManager.IsAvailable) ? StringId.Community_FacebookForceLinkHeading : StringId.Community_WeiboForceLinkHeading);
            PopUpConfiguration popUpConfiguration = new PopUpConfiguration()
			{
				ShowCloseButton = true,
				OnCloseButtonClicked = () => { UIScreenManager.Instance.HideCurrentPopupScreen(); },
				Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
				Heading = heading,
				Buttons = new[]
				{
					new PopUpButtonConfiguration()
					{
						Label = LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_ForceLinkButton),
						OnButtonPressed = delegate(object _o)
						{
							UIScreenManager.Instance.HideCurrentPopupScreen();
							// The button prefers Weibo whenever Weibo is available. For example,
							// with both networks available the heading names Facebook but the
							// Weibo login starts.
							if (WeiboManager.IsWeiboAvailable)
							{
                                this.OnWeiboLoginClicked();
							}
							else
							{
								this.OnFacebookLoginClicked();
							}
						}
					},
				},
				Data = new Screens.Popup.ErrorPopup.ErrorContent.ErrorData()
				{
					Description = LocalizationManager.Instance.Get(StringId.Community_SocialScreenNavigation_ForceLinkOtherSocialNetwork)
				}
			};
			UIScreenManager.Instance.ShowPopUpScreen(popUpConfiguration);
		}

        #endregion


    }
}
