/*
 * Base event header view holding a write-only description label and the event texture, which
 * callers fill in themselves.
 */
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Events
{
    public class UIEventHeaderViewPresenter : UIViewPresenterBase
    {
        [CheckAssigned]  [SerializeField] private UIExtendedLabel   m_descriptionLabel;
        [CheckAssigned]  [SerializeField] private UITexture         m_eventTexture;

        public string HeaderDescription
        {
            set => m_descriptionLabel.text = value;
        }

        public UITexture EventTexture => m_eventTexture;
    }
}
