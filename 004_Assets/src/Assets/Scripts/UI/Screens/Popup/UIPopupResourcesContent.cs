/*
 * Shows an item's cost in a popup, either as one currency widget or as a left and right pair of
 * widgets, and hides whichever container is not used. The caller passes a list of resource
 * configurations. One entry fills the single widget. Longer lists fill the pair from their first
 * two entries. A null or empty list hides both containers.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager.Popup.Widgets;
using AcierProtocol;
using UnityEngine;
namespace Assets.Scripts.UI.Screens.Popup
{
    public class UIPopupResourcesContent : MonoBehaviour
    {
        /// <summary>
        /// A clas that holds the initialization data that is used by
        /// the cost widget to calculate and set its values.
        /// </summary>
        public class ResourceConfiguration
        {
            /// <summary>
            /// Passed to the chosen currency widget's Configure call together with
            /// HasEnoughResources.
            /// </summary>
            public Resource Resource;

            public bool HasEnoughResources;
        }

        [SerializeField]
        private UIWidget m_currencyContainer;

        [SerializeField]
        private UIPopupCurrencyWidget m_leftCurrencyWidgets;

        [SerializeField]
        private UIPopupCurrencyWidget m_rigthCurrencyWidgets;

        [SerializeField]
        private UIExtendedLabel m_currencyOptionLabel;

        [SerializeField]
        private UIWidget m_singelCurrencyContainer;

        [SerializeField]
        private UIPopupCurrencyWidget m_singleCurrencyWidgets;

        private void Awake()
        {
        }

        /// <summary>
        /// _additive matters only when there are two or more entries, where it shows or hides the
        /// option label.
        /// </summary>
        public void ConfigurateItemsCost(List<UIPopupResourcesContent.ResourceConfiguration> _resourceCost, bool _additive)
        {
            bool hasCost = _resourceCost != null && _resourceCost.Count > 0;
            bool singleCost = false;
            if (hasCost)
            {
                // Any count above one takes the pair path, which reads indexes 0 and 1, so entries
                // after the second are not shown.
                singleCost = (_resourceCost.Count == 1);
                if (singleCost)
                {
                    UIPopupResourcesContent.ResourceConfiguration resourceConfiguration = _resourceCost[0];
                    this.m_singleCurrencyWidgets.Configure(resourceConfiguration.Resource, resourceConfiguration.HasEnoughResources);
                }
                else
                {
                    this.m_currencyOptionLabel.text = LocalizationManager.Instance.Get(StringId._string_64421_slo, null);
                    // The label text is set even when _additive is false and the label stays
                    // hidden.
                    this.m_currencyOptionLabel.gameObject.SetActive(_additive);
                    UIPopupResourcesContent.ResourceConfiguration resourceConfiguration = _resourceCost[0];
                    this.m_leftCurrencyWidgets.Configure(resourceConfiguration.Resource, resourceConfiguration.HasEnoughResources);
                    resourceConfiguration = _resourceCost[1];
                    this.m_rigthCurrencyWidgets.Configure(resourceConfiguration.Resource, resourceConfiguration.HasEnoughResources);
                }
            }
            // These run after the branches, so a null or empty list hides both containers. A count
            // of 1 shows only the single container. A count of 2 shows only the pair container.
            this.m_singelCurrencyContainer.gameObject.SetActive(hasCost && singleCost);
            this.m_currencyContainer.gameObject.SetActive(hasCost && !singleCost);
        }
    }
}
