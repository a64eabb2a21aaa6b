/*
 * Enables a skill tree button and its optional extra collider only when the profile holds the
 * skill tree entitlement, checked each time the component is enabled.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
   class UISkillTreeButtonUnlock : MonoBehaviour
    {
        [SerializeField]
        private Utils.UIButtonProxy m_button;
        [SerializeField]
        private BoxCollider m_secondaryCollider;

        bool ShouldEnable
        {
            get
            {
                return State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SkillTreeEntitlementGUID);
            }
        }
        private void Awake()
        {

        }

        private void OnEnable()
        {
            if(m_button != null)
            {
                // The entitlement is queried again for each assignment and is not checked again
                // until the next OnEnable.
                m_button.AllowDisabledClick = ShouldEnable;
                m_button.isEnabled = ShouldEnable;
            }
            if (m_secondaryCollider != null)
                m_secondaryCollider.enabled = ShouldEnable;

        }
    }
}
