/*
 * Builds the account chooser shown after a third-party login. It picks a header, a name label and
 * a login prompt by provider type. It fills a profile info line (name, readable id, level) for the
 * newly logged-in profile. Depending on ShowOnlyLoadProfile, it either asks an overwrite question
 * and hides the current-profile rows, or asks for confirmation and fills the same info line for
 * the current profile. UpdateLayout repositions the vBox and raises onLayoutFinished from its
 * one-shot reposition callback.
 */
namespace Assets.Scripts.UI.Screens.Popup.ThirdPartyAccountPopup
{
    using AcierProtocol;
    using Localization;
    using NGUIExtensions;
    using SocialScreen;
    using UI.Utils;
    using UnityEngine;

    public class ThirdPartyAccountContent : PopUpContentView<ThirdPartyAccountContent.ThirdPartyAccountData>
    {
#pragma warning disable 649
        [SerializeField]
        private GameObject m_facebookHeader;
        [SerializeField]
        private GameObject m_uplayHeader;
        [SerializeField]
        private GameObject m_weiboHeader;
        [SerializeField]
        private GameObject m_padding3GameObject;
        [SerializeField]
        private GameObject m_currentProfilePromptGameObject;
        [SerializeField]
        private GameObject m_currentProfileDataGameObject;
        [SerializeField]
        private UIExtendedLabel m_nameFacebookLabel;
        [SerializeField]
        private UIExtendedLabel m_nameUplayLabel;
        [SerializeField]
        private UIExtendedLabel m_nameWeiboLabel;
        [SerializeField]
        private UIExtendedLabel m_newlyLoggedInProfilePromptLabel;
        [SerializeField]
        private UIExtendedLabel m_newlyLoggedInProfileDataLabel;
        [SerializeField]
        private UIExtendedLabel m_currentProfileDataLabel;
        [SerializeField]
        private UIExtendedLabel m_questionPromptLabel;
        [SerializeField]
        private UIAlignmentBox m_vBox;
#pragma warning restore 649

        private void Awake()
        {
        }

        protected override void Render(ThirdPartyAccountData _data)
        {
            // Each branch activates exactly one of the three headers and deactivates the other
            // two.
            if (_data.ThirdPartyType == ThirdPartyAccountData.EThirdPartyType.Weibo)
            {
                m_newlyLoggedInProfilePromptLabel.text = Localization.LocalizationManager.Instance.Get(Loca.FACEBOOK_POPUP_LOGINPROFILE_WEIBO);
                m_nameWeiboLabel.text = _data.ThirdPartyName;
                m_facebookHeader.gameObject.SetActive(false);
                m_uplayHeader.gameObject.SetActive(false);
                m_weiboHeader.gameObject.SetActive(true);
            }
            else if (_data.ThirdPartyType == ThirdPartyAccountData.EThirdPartyType.Uplay)
            {
                m_newlyLoggedInProfilePromptLabel.text = Localization.LocalizationManager.Instance.Get(Loca.COMMON_POPUP_ACCOUNTLOADER_LOGINPROFILE_UPLAY);
                m_nameUplayLabel.text = _data.ThirdPartyName;
                m_facebookHeader.gameObject.SetActive(false);
                m_uplayHeader.gameObject.SetActive(true);
                m_weiboHeader.gameObject.SetActive(false);
            }
            else
            {
                // Any type other than Weibo or Uplay, which with the enum below means Facebook,
                // takes this branch.
                m_newlyLoggedInProfilePromptLabel.text = Localization.LocalizationManager.Instance.Get(Loca.FACEBOOK_POPUP_LOGINPROFILE_FB);
                m_nameFacebookLabel.text = _data.ThirdPartyName;
                m_facebookHeader.gameObject.SetActive(true);
                m_uplayHeader.gameObject.SetActive(false);
                m_weiboHeader.gameObject.SetActive(false);
            }

            // The localized template receives the placeholders name, id and level. The id is the
            // profile's userIdHash converted by FriendUtil.ToHumanReadableUserHash.
            // ThirdPartyProfile must be set, since it is read in every case.
            m_newlyLoggedInProfileDataLabel.text = LocalizationManager.Instance.Get(Loca.FACEBOOK_POPUP_PROFILEINFO, new StringMapper
            {
                { "name", _data.ThirdPartyProfile.userName },
                { "id", FriendUtil.ToHumanReadableUserHash(_data.ThirdPartyProfile.userIdHash) },
                { "level", _data.ThirdPartyProfile.level }
            });

            // In load-only mode CurrentProfile is never read, so it may be left unset.
            if (_data.ShowOnlyLoadProfile)
            {
                m_questionPromptLabel.text = Localization.LocalizationManager.Instance.Get(Loca.COMMON_POPUP_ACCOUNTLOADER_OVERWRITEQUESTION);
                // The padding row and both current-profile rows are hidden, so the vBox lays out
                // only the new profile and the question.
                m_padding3GameObject.gameObject.SetActive(false);
                m_currentProfilePromptGameObject.gameObject.SetActive(false);
                m_currentProfileDataGameObject.gameObject.SetActive(false);
            }
            else
            {
                // In this branch CurrentProfile must be set, since its name, hash and level are
                // formatted below.
                m_questionPromptLabel.text = Localization.LocalizationManager.Instance.Get(Loca.FACEBOOK_POPUP_CONFIRMLOGINPROFILE);
                m_currentProfileDataLabel.text = LocalizationManager.Instance.Get(Loca.FACEBOOK_POPUP_PROFILEINFO, new StringMapper
                {
                    { "name", _data.CurrentProfile.userName },
                    { "id", FriendUtil.ToHumanReadableUserHash(_data.CurrentProfile.userIdHash) },
                    { "level", _data.CurrentProfile.level }
                });
            }
        }

        /// <summary>
        /// Update alignment. At this point, content should be already 
        /// rendered (see <see cref="PopUpContentView.SetData"/>), thus sizes of 
        /// all parts of the content should be final.
        /// This is usually not done in Render, because
        /// at this point, all text labels are not necessarily positioned
        /// into their final place, thus early alignment may
        /// be erroneous.
        /// </summary>
        public override void UpdateLayout()
        {
            // One-shot registration means each UpdateLayout call yields a single onLayoutFinished
            // notification.
            EventDelegate.Add(m_vBox.OnReposition, () =>
            {
                EventDelegate.Execute(onLayoutFinished);
            }, true);
            m_vBox.RepositionNow = true;
        }

        public class ThirdPartyAccountData : PopUpContentData
        {
            /// <summary>
            /// When true, the content asks only whether to load the new profile and omits the
            /// comparison with the current one.
            /// </summary>
            public bool ShowOnlyLoadProfile;
            public EThirdPartyType ThirdPartyType;
            public string ThirdPartyName;
            public UserProfile ThirdPartyProfile;
            public UserProfile CurrentProfile;

            public override UIPopup.EContentType Type
            {
                get
                {
                    return UIPopup.EContentType.ThirdPartyAccount;
                }
            }

            /// <summary>
            /// Render treats Weibo and Uplay explicitly and falls back to Facebook for everything
            /// else.
            /// </summary>
            public enum EThirdPartyType
            {
                Facebook,
                Uplay,
                Weibo
            }
        }
    }
}
