/*
 * Shows a single module item with a rarity-tinted background and a description. Render hides the
 * background, sets the description, and configures the module texture and background colour from
 * PopupModuleConfiguration. The background becomes visible again only in OnLayoutFinished.
 * UpdateLayout has nothing to reposition and signals completion immediately. Size is the module
 * texture's local size.
 */
using Assets.Scripts.UI.NGUIExtensions;
using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils;
using System.Collections.Generic;
using UiPopupResources = Assets.Scripts.UI.Screens.Popup.UIPopupResourcesContent;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Popup.ModulePopup
{
    public class ModulePopupContent : PopUpContentView<ModulePopupContent.ModulePopupData>
    {
        public class PopupModuleConfiguration
        {
            public readonly InventoryElement Element;
            public readonly string ModuleGuid = string.Empty;
            public readonly ModuleData Module;
            public readonly LootTemplate.ItemTemplate PayoutModule;
            public readonly long Amount = 1;

            public readonly Color32 RarityColor = Color.white;
            public readonly string OverrideColorDefGuid = string.Empty;

            /// <summary>
            /// Module is set only when the element is a module, and ModuleGuid is empty for a null
            /// element; RarityColor comes from the element's display quality, and Amount stays 1.
            /// </summary>
            public PopupModuleConfiguration(InventoryElement _element)
            {
                Element = _element;
                Module = _element != null && _element.IsModule() ? _element.moduleData : null;
                ModuleGuid = _element != null ? _element.guid : string.Empty;
                Amount = 1;

                var quality = _element.GetItemDisplayQuality();
                RarityColor = UIItemUtil.GetItemQualityColor(quality);
            }
        }

        public class ModulePopupData : PopUpContentData
        {
            #region Properties
            #region PopUpContentData
            public override UIPopup.EContentType Type { get { return UIPopup.EContentType.Module; } }
            #endregion

            public PopupModuleConfiguration Module;
            #endregion

            public List<UiPopupResources.ResourceConfiguration> ResourcesCost;
            public bool ResourceSymbolAdditive;
            public string Description;
        }

        [SerializeField]
        UIExtendedLabel m_description;

        [SerializeField]
        private UISprite m_moduleBackgroundImage;

        [SerializeField]
        private UIPortraitTexture m_moduleTexture;

        #region Getters
        public override Vector2 Size
        {
            get
            {
                return m_moduleTexture.localSize;
            }
        }
        #endregion

        #region unity callbacks
        private void Awake()
        {
            m_description.supportEncoding = true;
        }
        #endregion	

        #region Set assassin
        protected override void Render(ModulePopupData _data)
        {
            // Hidden during rendering and shown again in OnLayoutFinished, so it appears only
            // after layout is done.
            m_moduleBackgroundImage.gameObject.SetActive(false);

            m_description.text = _data.Description;

            ConfigurateModule(_data.Module);
        }

        public override void OnLayoutFinished()
        {
            base.OnLayoutFinished();

            m_moduleBackgroundImage.gameObject.SetActive(true);
        }

        public override void UpdateLayout()
        {
            // There is no alignment box to wait on, so completion is raised synchronously.
            OnAlignmentUpdate();
        }
        #endregion

        private void OnAlignmentUpdate()
        {
            EventDelegate.Execute(this.onLayoutFinished);
        }

        #region Item handling
        private void ConfigurateModule(PopupModuleConfiguration _module)
        {
            // Set before UpdateItem draws the element into the texture.
            m_moduleTexture.IsResizeWidgetToOrgSize = true;
            // The background takes the rarity colour computed in the configuration's constructor.
            m_moduleBackgroundImage.color = _module.RarityColor;
            UIItemUtil.UpdateItem(_module.Element, true, m_moduleTexture, false);
        }
        #endregion
    }
}
