/*
 * Popup widget showing a resource's icon and amount, with a white or red tinted background
 * depending on whether the player has enough of it. Configure stores the resource, tints, fills
 * the label and icon, asks the alignment box to re-lay out, and makes the widget visible.
 */
namespace Assets.Scripts.UI.ScreenManager.Popup.Widgets
{
    using AcierProtocol;
    using Assets.Scripts.UI.NGUIExtensions;
    using Assets.Scripts.UI.Utils;
    using UnityEngine;

    public class UIPopupCurrencyWidget : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_currencyIcon;
        [SerializeField]
        private UIExtendedLabel m_currencyLabel;
        [SerializeField]
        private UIWidget m_parentWidget;
        [SerializeField]
        private UISprite m_background;
        [SerializeField]
        private UIAlignmentBox m_centerBox;

        private Resource m_resource;

        public void Configure(Resource _resource, bool _hasEnoughResources)
        {
            m_resource = _resource;

            if (m_background != null)
            {
                // Both tints use alpha 0x4D (77 of 255, about 30%); only the colour channels
                // change, from white to red when resources are short.
                Color backgroundColor = new Color32(255, 255, 255, 0x4D);
                if (!_hasEnoughResources)
                    backgroundColor = new Color32(255, 0, 0, 0x4D);

                m_background.color = backgroundColor;
            }

            UIUtil.SetupCurrencyWidgets(m_resource, m_currencyLabel, m_currencyIcon);
            if (m_centerBox != null)
            {
                // The label text changes size with the amount, so the box is asked to reposition
                // its contents.
                m_centerBox.RepositionNow = true;
            }
            Show();
        }

        public void Show()
        {
            if (m_parentWidget != null)
                m_parentWidget.alpha = 1;
        }

        private void Awake()
        {
            // Falls back to a UIWidget on the same object when none is assigned in the inspector;
            // Show skips the alpha change if both are missing.
            if (m_parentWidget == null)
                m_parentWidget = GetComponent<UIWidget>();
        }
    }
}
