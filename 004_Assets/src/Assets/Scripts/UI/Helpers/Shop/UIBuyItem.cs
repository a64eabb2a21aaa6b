/*
 * Hooks the UIButton on the same GameObject so that a click opens the shop details focused on the
 * serialized category.
 */
using Assets.Scripts.UI.Screens.ShopScreen;
using UnityEngine;

namespace Assets.Scripts.UI.Helpers.Shop
{
    public class UIBuyItem : MonoBehaviour
    {
        [SerializeField] 
        private AcierProtocol.EShopCategory m_category;
        
        private void Awake()
        {
            // A UIButton component must exist on this GameObject before Awake runs.
            UIButton selfButton = GetComponent<UIButton>();
            EventDelegate.Add(selfButton.onClick, OnBuyItem);
        }

        public void OnBuyItem()
        {
            UIShopDetails.OpenAndSetFocusOnItem(m_category);
        }
    }
}
