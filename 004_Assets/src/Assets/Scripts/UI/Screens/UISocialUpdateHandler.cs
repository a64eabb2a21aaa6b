/*
 * Toggles a notification icon according to whether the chosen target has something pending.
 * Profile updates and mail list changes both run the same check. Enabling the component runs it
 * too, so the icon is right when it appears. Only mail can light the icon, because the friends and
 * achievements checks return false; as a result, All behaves like Mail.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MailManager;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Screens
{
    /// <summary>
    /// This class handles the notifications for Mail, FriendList and Achievements.
    /// Note: Currently only mail notification is supported as other features are not implemented
    /// </summary>
    public class UISocialUpdateHandler : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_icon;

        public enum ETarget
        {
            All,
            Mail,
            Friends,
            Achievements
        }

        [SerializeField]
        private ETarget m_target;

        private void Awake()
        {
            // The subscriptions last from Awake to OnDestroy, so the icon keeps updating while the
            // object is disabled.
            Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate.Add(OnProfileUpdate);
            Singleton<StateManager>.Instance.MailManager.OnMailsChanged += OnMailsChanged;
        }

        private void OnEnable()
        {
            OnProfileUpdate();
        }

        private void OnDestroy()
        {
            Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate.Remove(OnProfileUpdate);
            Singleton<StateManager>.Instance.MailManager.OnMailsChanged -= OnMailsChanged;
        }

        private void OnMailsChanged(List<MailHeader> _headers)
        {
            OnProfileUpdate();
        }

        private void OnProfileUpdate(params object[] _params)
        {
            // An m_target value outside the enum throws instead of leaving the icon as it was.
            switch (m_target)
            {
                case ETarget.All:
                    m_icon.gameObject.SetActive(UpdateAll());
                    break;
                case ETarget.Mail:
                    m_icon.gameObject.SetActive(UpdateMail());
                    break;
                case ETarget.Friends:
                    m_icon.gameObject.SetActive(UpdateFriends());
                    break;
                case ETarget.Achievements:
                    m_icon.gameObject.SetActive(UpdateAchievements());
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private bool UpdateAll()
        {
            // The |= operator runs every check rather than stopping at the first true one.
            bool isActive = UpdateMail();
            isActive |= UpdateFriends();
            isActive |= UpdateAchievements();
            return isActive;
        }

        private bool UpdateMail()
        {
            // Until the profile manager exists and holds a profile, the icon is hidden.
            if (!Singleton<StateManager>.Instance.IsProfileManagerInitialized)
            {
                return false;
            }
            
            if (Singleton<StateManager>.Instance.ProfileManager.Profile == null)
            {
                return false;
            }
            
            // The icon shows when the profile's Mail dirty bit is set or when the mail manager
            // counts any unread mail.
            bool hasDirtyMail = Singleton<StateManager>.Instance.ProfileManager.Profile.dirtyFlags.IsBitSet(System.Convert.ToInt32(EDirtyFlag.Mail));

            hasDirtyMail |= Singleton<StateManager>.Instance.MailManager.UnreadMails > 0;
            
            return hasDirtyMail;
        }

        private bool UpdateFriends()
        {
            // Not implemented
            return false;
        }

        private bool UpdateAchievements()
        {
            // Not implemented
            return false;
        }
    }
}
