/*
 * Enables or disables a social-menu button according to the player's entitlements. When the object
 * is enabled, IsSocialTabUnlocked maps the configured button type to its entitlement ID and asks
 * the profile's entitlement manager through StateManager. The answer then switches the button
 * proxy and, if one is assigned, an extra BoxCollider.
 */
namespace Assets.Scripts.UI.Behaviours
{
    #region using

    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils;
    using UnityEngine;

    #endregion

    /// <summary>
    /// Attach this script to Buttons to disable them while their social Tab is still locked.
    /// Should there be a BoxCollider it is going to be disabled as well.
    /// </summary>
    internal class UISocialButtonUnlock : MonoBehaviour
    {
        public enum ESocialButtons
        {
            Achievements,
            Facebook,
            Friends,
            Mail,
            Twitter,
            Leaderboard,
        }

        [SerializeField]
        private ESocialButtons m_type = ESocialButtons.Achievements;
        [SerializeField]
        private UIButtonProxy m_button;
        [SerializeField]
        private BoxCollider m_secondaryCollider;

        private void Awake()
        {
        }

        private void OnEnable()
        {
            // The check runs only on enable, so an entitlement granted while the button is showing
            // takes effect the next time the object is enabled.
            bool isUnlocked = IsSocialTabUnlocked();

            if (m_button != null)
            {
                // Both flags follow the same result, so a locked button is disabled and also does
                // not accept disabled clicks; an unlocked one gets both set to true.
                m_button.AllowDisabledClick = isUnlocked;
                m_button.isEnabled = isUnlocked;
            }

            // The secondary collider is optional, so a null one is skipped; when assigned, turning
            // it off stops it receiving hits while the tab is locked.
            if (m_secondaryCollider != null)
            {
                m_secondaryCollider.enabled = isUnlocked;
            }
        }

        private bool IsSocialTabUnlocked()
        {
            // Each of the six named types reads its own entitlement ID. The default branch treats
            // any other value, such as an integer cast to the enum, as unlocked.
            switch (m_type)
            {
                case ESocialButtons.Achievements:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabAchievementsGUID);
                case ESocialButtons.Facebook:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabFacebookGUID);
                case ESocialButtons.Friends:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabFriendsGUID);
                case ESocialButtons.Mail:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabMailGUID);
                case ESocialButtons.Twitter:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabTwitterGUID);
                case ESocialButtons.Leaderboard:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabLeaderboardGUID);
                default:
                    return true;
            }
        }
    }
}
