/*
 * Assassin stat summary view. Four string properties read and write the health, weapon, armour and
 * power labels directly, so each getter returns whatever text the label shows. It keeps no state
 * of its own, and the caller formats the values.
 */
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Assassin
{
    public class UIAssassinSkillSummeryView : UIViewPresenterBase
    {
        /// <summary>
        /// These labels are assigned in the prefab, and CheckAssigned marks them as required.
        /// </summary>
        [CheckAssigned] [SerializeField]  private UIExtendedLabel m_healthLabel;
        [CheckAssigned] [SerializeField]  private UIExtendedLabel m_weaponLabel;
        [CheckAssigned] [SerializeField]  private UIExtendedLabel m_armourLabel;
        [CheckAssigned] [SerializeField]  private UIExtendedLabel m_powerLabel;

        public string HealthLabel
        {
            get { return m_healthLabel.text; }
            set { m_healthLabel.text = value; }
        }

        public string WeaponLabel
        {
            get { return m_weaponLabel.text; }
            set { m_weaponLabel.text = value; }
        }

        public string ArmourLabel
        {
            get { return m_armourLabel.text; }
            set { m_armourLabel.text = value; }
        }

        public string PowerLabel
        {
            get { return m_powerLabel.text; }
            set { m_powerLabel.text = value; }
        }
    }
}
