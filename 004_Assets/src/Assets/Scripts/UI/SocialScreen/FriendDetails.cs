/*
 * Fills the friend detail panel from a FriendProfile (ID, name, level, a portrait of the highest
 * item power assassin, relation and activity) and passes the profile on to FriendAssassinDetails.
 * The copy ID button acts on whether the profile is the local player's own. For another player it
 * copies the ID at once; for the player it opens a popup offering clipboard, email and, except on
 * TV devices, text message. The click handler ignores a null Friend, so UpdateData must run first.
 * A StringMapper built once and refreshed on each UpdateData supplies the name and ID placeholders
 * for the invite texts.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Native;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.AppRatingPopup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.SocialScreen
{
    public class FriendDetails : MonoBehaviour
    {
        #region Members

        #region Editor

        [SerializeField]
        UIExtendedLabel m_idLabel = null;

        [SerializeField]
        UIExtendedLabel m_nameLabel = null;

        [SerializeField]
        UIExtendedLabel m_levelLabel = null;

        [SerializeField]
        UIHeroicPortraitTexture m_heroicPortrait = null;

        [SerializeField]
        UIExtendedLabel m_activityLabel = null;

        [SerializeField]
        UIExtendedLabel m_relationLabel = null;

        [SerializeField]
        UISprite m_relationSprite = null;

        [SerializeField]
        UIButton m_copyIdButton = null;

        [SerializeField]
        UIExtendedLabel m_copyIdButtonlabel = null;

        [SerializeField]
        FriendAssassinDetails m_assassins = null;

        #endregion Editor

        /// <summary>
        /// Keeps the last popup built by CreatePopupConfiguration.
        /// </summary>
        PopUpConfiguration m_popupConfiguration;

        /// <summary>
        /// Name and readable hash of the profile on show; UpdateStringMapper copies them into
        /// m_stringMapper.
        /// </summary>
        string m_userName = null;

        string m_userHash = null;

        string m_linkToAppStore = null;

        string m_linkToGoogleStore = null;

        /// <summary>
        /// Placeholder values for the invite templates, created on the first UpdateStringMapper
        /// call and kept afterwards.
        /// </summary>
        StringMapper m_stringMapper = null;

        public FriendProfile Friend
        {
            private get;
            set;
        }

        /// <summary>
        /// True when the profile is the local player's own; this hides relation and activity and
        /// switches the copy button to the share popup.
        /// </summary>
        public bool IsPlayer
        {
            private get;
            set;
        }

        #endregion Members

        #region Unity Events

        private void Awake()
        {
            // Subscribed here and removed in OnDestroy, so the button stops calling into a
            // destroyed component.
            EventDelegate.Add(m_copyIdButton.onClick, OnCopyIdClick);
        }

        private void OnDestroy()
        {
            EventDelegate.Remove(m_copyIdButton.onClick, OnCopyIdClick);
        }

        public void Start()
        {
            // Single spaces blank the labels until data arrives.
            m_idLabel.text = " ";
            m_nameLabel.text = " ";

            // If this runs before the first UpdateData, the mapper is built with a null name and
            // ID, and the next UpdateData overwrites both.
            UpdateStringMapper();
        }
        #endregion Unity Events

        #region Public

        public void UpdateData(FriendProfile _friend, bool _isPlayer)
        {
            // A null profile leaves the panel as it was.
            if (_friend == null)
                return;

            Friend = _friend;
            IsPlayer = _isPlayer;
            m_copyIdButtonlabel.text = IsPlayer? Localization.LocalizationManager.Instance.Get(StringId.FRIENDS_MY_ID_COPY) : Localization.LocalizationManager.Instance.Get(StringId.FRIENDS_BUTTON_COPY_CLIPBOARD);



            UIDataMapper dataMapper = SolraDor.Utils.Singleton<UIDataMapper>.Instance;

            // Converted once to readable form and reused for the ID label and the invite
            // placeholders.
            m_userHash = FriendUtil.ToHumanReadableUserHash(Friend.userIdHash);
            m_userName = Friend.userName;
            // Must follow the two assignments above so the mapper picks up the new name and ID.
            UpdateStringMapper();

            // Fills the player_id placeholder of the ID label's localized text.
            m_idLabel.SetLocalizationKey(StringId.FRIENDS_ID, new StringMapper()
            {
		        {"player_id", m_userHash}
            });

            m_nameLabel.text = m_userName;

            m_levelLabel.text = Friend.level.ToString();

            FriendAssassin[] friendAssassins = Friend.friendAssassin;
            // Sorts the profile's array in place with the highest item power first, so index 0 is
            // the strongest assassin; FriendAssassinDetails later sorts the same array the same
            // way.
            System.Array.Sort(friendAssassins, (FriendAssassin _ass1, FriendAssassin _ass2) => {
                                           return _ass2.itemPower.CompareTo(_ass1.itemPower);
                                       });

            // An empty list passes null to the portrait update.
            FriendAssassin assassin = friendAssassins.Length > 0 ? friendAssassins[0] : null;
            UIPortraitUtil.UpdateHeroicPortraitByFriendAssassin(assassin, Friend.maxRankIdx, m_heroicPortrait);

            m_relationLabel.gameObject.SetActive(!IsPlayer);
            m_relationSprite.gameObject.SetActive(!IsPlayer);

            if (!IsPlayer)
            {
                EFriendType relationType = Friend.friendType;
                // Standard friends get the regular relation label; every other friend type gets
                // the online label.
                StringId relationKeyId = (relationType == EFriendType.EFriendType_Standard? StringId.FRIEND_RELATION_REGULAR : StringId.FRIEND_RELATION_ONLINE );

                m_relationLabel.SetLocalizationKey(relationKeyId);
                // The sprite table is indexed by the enum's integer value.
                m_relationSprite.spriteName = dataMapper.FriendRelationSprite[(int)relationType];
            }

            UpdateActivity();


            // Hands the same sorted profile to the assassin panel, which hides itself when the
            // list is empty.
            m_assassins.UpdateData(Friend);
		}

        /// <summary>
        /// Can be called on its own to refresh the activity text without a full UpdateData; the
        /// label stays hidden for the player's own profile.
        /// </summary>
        public void UpdateActivity()
        {
            m_activityLabel.gameObject.SetActive(!IsPlayer);
            if (!IsPlayer)
                FriendUtil.SetActivityLabel(m_activityLabel, Friend.lastActivity);
        }

        #endregion Public

        #region Private

        private void UpdateStringMapper()
        {
            // Store link texts are looked up only on the first call; later calls replace just the
            // name and ID entries.
            if (m_stringMapper == null)
            {
                m_linkToAppStore = LocalizationManager.Instance.Get(StringId.FRIEND_RATING_APP_LINK_TEXT_ANDROID);
                m_linkToGoogleStore = LocalizationManager.Instance.Get(StringId.FRIEND_RATING_APP_LINK_TEXT_IOS);

                m_stringMapper = new StringMapper()
                {
                    { "playerName", m_userName }, { "playerID", m_userHash }, { "link_store_IOS", m_linkToAppStore }, { "link_store_GOOGLE", m_linkToGoogleStore }
                };
            }
            else
            {
                m_stringMapper["playerName"] = m_userName;
                m_stringMapper["playerID"] = m_userHash;
            }
        }
        #endregion Private

        #region Events

        private void OnCopyIdClick()
        {
            if (Friend == null)
                return;

            // The player's own ID opens the share popup, while another player's ID is copied
            // straight away.
            if (IsPlayer)
                Singleton<UIScreenManager>.Instance.ShowPopUpScreen(CreatePopupConfiguration());
            else
            {
                CopyId();
            }
        }

        /// <summary>
        /// Builds clipboard and email buttons, plus a text message button when not on a TV device,
        /// so the popup has two or three buttons; each button's action closes the popup when it is
        /// done.
        /// </summary>
        private PopUpConfiguration CreatePopupConfiguration()
        {
            List<PopUpButtonConfiguration> buttons = new List<PopUpButtonConfiguration>();

            //Copy to clipboard
            buttons.Add(new PopUpButtonConfiguration
            {
                Data = true,
                Label = LocalizationManager.Instance.Get(StringId.FRIENDS_BUTTON_COPY_CLIPBOARD),
                ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                OnButtonPressed = (object _) => { CopyId(); },
                SoundIntent = Behaviours.Buttons.EButtonIntent.Buy
            });

            //Send via Email
            buttons.Add(new PopUpButtonConfiguration
            {
                Data = true,
                Label = LocalizationManager.Instance.Get(StringId.FRIENDS_BUTTON_USE_EMAIL),
                ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                OnButtonPressed = (object _) => { UseEmail(); },
                SoundIntent = Behaviours.Buttons.EButtonIntent.Buy
            });
            if (!NativeTools.IsTVDevice)
            {
                //Send via ShortMessage
                buttons.Add(new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.FRIENDS_BUTTON_USE_TEXTMSG),
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    OnButtonPressed = (object _) => { UseShortMessage(); },
                    SoundIntent = Behaviours.Buttons.EButtonIntent.Buy
                });
            }

            // The description and heading are localized when the popup is built, and the close
            // button calls ClosePopup.
            m_popupConfiguration = new PopUpConfiguration()
            {
                Data = new AppRatingContent.AppRatingData()
                {
                    Description = LocalizationManager.Instance.Get(StringId.FRIENDS_COPYID_NOTIFICATION_SUBHEADER)
                },

                ShowCloseButton = true,
                OnCloseButtonClicked = ClosePopup,
                Heading = LocalizationManager.Instance.Get(StringId.FRIENDS_COPYID_NOTIFICATION_HEADING),
                Buttons = buttons.ToArray(),
            };          
            return m_popupConfiguration;
        }

        private void ClosePopup()
        {
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
        }

        private void CopyId()
        {
            // Reads the hash from Friend again rather than from m_userHash; the conversion yields
            // the same readable form.
            string userInfo = Friend.userIdHash;
            userInfo = FriendUtil.ToHumanReadableUserHash(userInfo);

            // Sends the readable ID through the clipboard message path and also copies it with the
            // native clipboard call.
            SendMessageManager.SendMessage.SendMessageThroughClipboard(userInfo, SendMessageManager.MessageType.FriendInvite);

            NativeTools.CopyToClipboard(userInfo);
            ClosePopup();
            // Confirms the copy with an on-screen message.
            Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.FRIENDS_COPYID_NOTIFICATION_ONDONE));
        }

        private void UseEmail()
        {
            StringId strId = StringId.FRIENDS_SEND_TEXT_INVITE;
            string emailSubject = LocalizationManager.Instance.Get(StringId.FRIENDS_INVITE_MAIL_TITLE);
            // The body is filled from m_stringMapper, so it carries the name and ID from the last
            // UpdateData.
            string emailBody = LocalizationManager.Instance.Get(strId, m_stringMapper);

            SendMessageManager.SendMessage.SendEmail(string.Empty, emailSubject, emailBody, SendMessageManager.MessageType.FriendInvite);

            ClosePopup();
        }

        private void UseShortMessage()
        {
            StringId strId = StringId.FRIENDS_SEND_SMS_INVITE;
            // Fills the message from the same placeholders as the email body.
            string shortMessage = LocalizationManager.Instance.Get( strId, m_stringMapper);

            SendMessageManager.SendMessage.SendSMS(string.Empty, shortMessage, SendMessageManager.MessageType.FriendInvite);

            ClosePopup();
        }

        #endregion Events
    }
}
