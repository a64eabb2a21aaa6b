/*
 * Writes an assassin's stats into the summary view: power as an integer, and health, damage and
 * armour as localized decimals. Show and Hide also switch the GameObject on and off.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Assassin
{
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.MVC.UIView.Assassin;
    using Assets.Scripts.UI.Utils.Development;
    using Assets.Scripts.UI.Utils.Extensions;
    using UnityEngine;

    /// <summary>
    /// Display the assassin skill summary
    /// </summary>
    public class UIAssassinSkillSummeryController : UIControllerBase
    {
        /// <summary>
        /// The skill summery view
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private UIAssassinSkillSummeryView m_skillSummeryView;

        /// <summary>
        /// Updates the summery.
        /// </summary>
        /// <param name="_summery">The summery.</param>
        public virtual void UpdateSummery(AssassinSummary _summery)
        {
            // A null summary leaves the labels as they were, but the panel is still shown.
            if (_summery != null)
            {
                m_skillSummeryView.PowerLabel = LocalizationManager.Instance.GetInteger(_summery.Power);
                m_skillSummeryView.HealthLabel = LocalizationManager.Instance.GetDecimal(_summery.Health);
                // The weapon label is filled from the summary's Damage value.
                m_skillSummeryView.WeaponLabel = LocalizationManager.Instance.GetDecimal(_summery.Damage);
                m_skillSummeryView.ArmourLabel = LocalizationManager.Instance.GetDecimal(_summery.Armour);
            }

            this.Show();
        }

        /// <summary>
        /// Enables the gameobject
        /// </summary>
        public override void Show()
        {
            // The base Show runs first, then the GameObject is activated so the panel becomes
            // visible; Hide mirrors this order.
            base.Show();
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Disables the gameobject
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            this.gameObject.SetActive(false);
        }
    }
}
