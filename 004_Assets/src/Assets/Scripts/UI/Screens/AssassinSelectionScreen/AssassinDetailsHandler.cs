/*
 * Enables or disables the skill tree, inventory and statistics buttons together, and shows or
 * hides the handler's own GameObject. Any button left unassigned is skipped.
 */
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.AssassinSelectionScreen
{
    public class AssassinDetailsHandler : MonoBehaviour
    {
        #region Member Fields
        [SerializeField]
        private UIButton skillTreeButton;
        [SerializeField]
        private UIButton inventoryButton;
        [SerializeField]
        private UIButton statisticsButton;
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {        
        }
        #endregion

        #region Methods
        public void EnableHandler(bool _enable)
        {
            if (skillTreeButton != null)
            {
                skillTreeButton.isEnabled = _enable;
            }
            if (inventoryButton != null)
            {
                inventoryButton.isEnabled = _enable;
            }
            if (statisticsButton != null)
            {
                statisticsButton.isEnabled = _enable;
            }
        }
        /// <summary>
        /// Hiding deactivates the whole GameObject, buttons included.
        /// </summary>
        public void HideHandler( bool _hide )
        {
            gameObject.SetActive(!_hide);
        }
        #endregion
    }
}
