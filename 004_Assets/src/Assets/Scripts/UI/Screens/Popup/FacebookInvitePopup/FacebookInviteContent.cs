/*
 * Fills a Facebook invite result popup from an invite status and then lays it out. Render writes
 * the player's name and an optional count of sent invites. It also builds two separator-joined
 * lists of friend names: one for friends who do not have the game, and one that merges three kinds
 * of unsuccessful invites. UpdateLayout then runs a chain of repositions: first the
 * don't-have-game box, then the failed box, then the outer vertical box. Each step waits for the
 * previous box's OnReposition callback or skips a hidden box, and the chain ends by firing
 * onLayoutFinished. Render must run before UpdateLayout, because it sets which boxes are active.
 */
using UnityEngine;
using System.Collections.Generic;
using HandlerBase = FacebookHandlerBase;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using AcierProtocol;
using SharedBaseLib.Core;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.Popup.FacebookInvitePopup
{
    public class FacebookInviteContent : PopUpContentView<FacebookInviteContent.FacebookInviteData>
    {
        #region Inner Types

        public class FacebookInviteData : PopUpContentData
        {
            public override UIPopup.EContentType Type
            {
                get { return UIPopup.EContentType.FacebookInvite; }
            }

            public string FacebookName;
            public FacebookManager.InviteStatus Status;
        }

        #endregion

        /// <summary>
        /// Reflects the outer vertical box as of its last reposition in UpdateVBox.
        /// </summary>
        public override Vector2 Size
        {
            get
            {
                return m_vBox.Size;
            }
        }

        [SerializeField]
        UIExtendedLabel m_nameLabel;

        [SerializeField]
        UIExtendedLabel m_invitedLabel;

        [SerializeField]
        UIAlignmentBox m_dontHaveGameBox;

        [SerializeField]
        UIExtendedLabel m_dontHaveGameData;

        [SerializeField]
        UIAlignmentBox m_failedBox;

        [SerializeField]
        UIExtendedLabel m_failedData;

        [SerializeField]
        UIAlignmentBox m_vBox;

        void Awake()
        {
        }

        protected override void Render(FacebookInviteData _data)
        {
            m_nameLabel.text = _data.FacebookName;

            // The sent-invites line appears only when at least one invite went out; with zero, the
            // label's GameObject is deactivated rather than showing a zero count.
            int invited = _data.Status.Invited.Count;
            if (invited > 0)
            {
                m_invitedLabel.text = LocalizationManager.Instance.Get(StringId.INVITE_FRIENDS_INVITES_SENDED, new StringMapper
                {
                    { "friendCount", _data.Status.Invited.Count }
                });
            }
            else
            {
                m_invitedLabel.gameObject.SetActive(false);
            }

            // Both separators are fetched once per render: the regular one goes after every name
            // except the last, and the last one follows the final name.
            string separator = LocalizationManager.Instance.Get(StringId.FB_FRIEND_SEPARATOR, null);
            string lastSeparator = LocalizationManager.Instance.Get(StringId.FB_FRIEND_LAST_SEPARATOR, null);

            string inviteData = string.Empty;
            IList<HandlerBase.FBFriendInfo> dontHaveGame = _data.Status.DontHaveGame;
            // An empty list hides the box, which also makes UpdateDontHaveGameBox skip its
            // reposition.
            m_dontHaveGameBox.gameObject.SetActive(dontHaveGame.Count > 0);
            for (int i = 0; i < dontHaveGame.Count; i++)
            {
                HandlerBase.FBFriendInfo info = dontHaveGame[i];
                // Example: names A, B, C give A+separator+B+separator+C+lastSeparator, so
                // lastSeparator closes the list instead of preceding the last name.
                inviteData += info.Name + (i < dontHaveGame.Count - 1 ? separator : lastSeparator);
            }
            m_dontHaveGameData.text = inviteData;

            string failedData = string.Empty;
            // Failed, AlreadyFriends and FriendListFull are concatenated in that order, so all
            // three share one box and one joined string.
            BBList<HandlerBase.FBFriendInfo> failedList = new BBList<HandlerBase.FBFriendInfo>();
            failedList.AddRange(_data.Status.Failed);
            failedList.AddRange(_data.Status.AlreadyFriends);
            failedList.AddRange(_data.Status.FriendListFull);

            m_failedBox.gameObject.SetActive(failedList.Count > 0);
            for (int i = 0; i < failedList.Count; i++)
            {
                HandlerBase.FBFriendInfo info = failedList[i];
                failedData += info.Name + (i < failedList.Count - 1 ? separator : lastSeparator);
            }
            m_failedData.text = failedData;
        }

        /// <summary>
        /// Starts the chain; onLayoutFinished is raised only from the outer box's reposition at its
        /// end.
        /// </summary>
        public override void UpdateLayout()
        {
            UpdateDontHaveGameBox();
        }

        private void UpdateDontHaveGameBox()
        {
            // A hidden box is not repositioned; the chain moves straight on to the failed box.
            if (!m_dontHaveGameBox.gameObject.activeSelf)
            {
                UpdateFailedBox();
                return;
            }

            // The trailing true registers the callback as one-shot, so repeated layout passes do
            // not stack extra callbacks on the box.
            EventDelegate.Add(m_dontHaveGameBox.OnReposition, UpdateFailedBox, true);
            // Requests the reposition; UpdateFailedBox then runs from OnReposition once it
            // completes.
            m_dontHaveGameBox.RepositionNow = true;
        }

        private void UpdateFailedBox()
        {
            if (!m_failedBox.gameObject.activeSelf)
            {
                UpdateVBox();
                return;
            }

            EventDelegate.Add(m_failedBox.OnReposition, UpdateVBox, true);
            m_failedBox.RepositionNow = true;
        }

        private void UpdateVBox()
        {
            // The outer box is repositioned after both inner boxes, and its OnReposition is what
            // finally raises onLayoutFinished.
            EventDelegate.Add(m_vBox.OnReposition, () =>
            {
                EventDelegate.Execute(onLayoutFinished);
            }, true);
            m_vBox.RepositionNow = true;
        }
    }
}
