/*
 * Shows or hides an assassin slot's portrait and arrow, and swaps in an optional buy button for
 * inactive slots when buying is allowed.
 */
namespace Assets.Scripts.UI.Screens.AssassinInventoryScreen
{
    using Assets.Scripts.UI.Behaviours;
    using AcierProtocol;
    using UnityEngine;
    using Utils;

    public class AssassinSelectionArrowPortraitHandler : MonoBehaviour
    {
        [SerializeField]
        private UIPortraitTexture m_portraitTexture = null;
        [SerializeField]
		private UISprite m_arrowSprite = null;
        [SerializeField]
        private GameObject m_buyButton = null;
        [SerializeField]
        private bool m_allowBuySlot = false;
        /// <summary>
        /// Setting Active shows or hides the portrait and arrow together. The buy button, if
        /// assigned, appears only when buying is allowed and the slot is inactive.
        /// </summary>
        public bool Active
        {
            set
            {
                this.m_portraitTexture.gameObject.SetActive(value);
				this.m_arrowSprite.enabled = value;
                if (m_buyButton != null)
                {
                    if (m_allowBuySlot)
                    {
                        m_buyButton.gameObject.SetActive(!value);
                    }
                    else
                    {
                        m_buyButton.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// A null assassin deactivates the slot; a non-null one only refreshes the portrait and
        /// leaves Active unchanged.
        /// </summary>
        public void Init(Assassin _assassin, bool _placeholder)
        {
            if (_assassin != null)
            {
                UIPortraitUtil.UpdatePortraitByColorDef(_assassin, this.m_portraitTexture);
            }
            else
            {
                this.Active = false;
            }
        }
    }
}
