/*
 * Shows the outcome and cost of a forge, overspend/merge or reroll action in a popup. Render fills
 * three parts from ForgePopUpData: the description text, the outcome image, and the resource cost
 * list, which goes to UIPopupResourcesContent. For a reroll, the existing inventory element is
 * drawn on the default background. For the other modes, the item is drawn from its GUID on the
 * unknown background, tinted by the colour definition of the requested quality. UpdateLayout
 * repositions the vertical box and raises onLayoutFinished from its OnReposition callback.
 */
using SocialPopUpGUI = Assets.Scripts.UI.Screens.Popup.FacebookInvitePopup;
using UnityEngine;
using Assets.Scripts.UI.Utils.Development;
using SolraDor.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Localization;
using AcierProtocol;
using Assets.Scripts.UI.Utils;
using System.Collections.Generic;
using UiPopupResources = Assets.Scripts.UI.Screens.Popup.UIPopupResourcesContent;

namespace Assets.Scripts.UI.Screens.Popup.ForgePopup
{
    public class ForgePopUpContent : PopUpContentView<ForgePopUpContent.ForgePopUpData>
    {
        public class ForgePopUpData : PopUpContentData
        {
            public override UIPopup.EContentType Type
            {
                get
                {
                    return UIPopup.EContentType.Forge;
                }
            }

            /// <summary>
            /// Forge and Merge are aliases with the same values as ForgeFull and ForgeOverspend, so
            /// either name matches the same mode; Invalid is -1 and the first real mode is 0.
            /// </summary>
            public enum EMode
            {
                Invalid = -1,
                ForgeFull,
                ForgeOverspend,
                ReRoll,
                Forge = ForgeFull,
                Merge = ForgeOverspend
            }

            /// <summary>
            /// Marks this content as carrying a resource cost display.
            /// </summary>
            public override bool HasResourceContentDisplay
            {
                get
                {
                    return true;
                }
            }

            public string Description { get; set; }
            public EMode Mode { get; set; }
            public Quality.EQuality Quality { get; set; }
            public global::Database.GameID GUID { get; set; }
            public InventoryElement Element { get; set; }
            /// <summary>
            /// Passed unchanged to ConfigurateItemsCost in UpdateCost.
            /// </summary>
            public List<UiPopupResources.ResourceConfiguration> Cost { get; set; }
        }

        #region Inspector
        [SerializeField]
        [CheckAssigned]
        private UIPopupResourcesContent m_uiPopupResources;
        [SerializeField]
        [CheckAssigned]
        private UIExtendedLabel m_descriptionLabel;
        [CheckAssigned]
        [SerializeField]
        private UIPortraitTexture m_outcomeTexture;
        [UnityEngine.SerializeField]
        [CheckAssigned]
        private NGUIExtensions.UIAlignmentBox m_vbox;
        [SerializeField]
        [CheckAssigned]
        private Texture m_defaultBackground;
        [CheckAssigned]
        [SerializeField]
        private Texture m_unkownBackground;
        #endregion

        /// <summary>
        /// Nothing in this class reads these ids; Render shows whatever text Description already
        /// holds.
        /// </summary>
        public static readonly StringId ForgeDescriptionFull = new StringId(7692);
        public static readonly StringId ForgeDescriptionOverSpend = new StringId(7691);
        public static readonly StringId RerollDescription = new StringId(6823);

        void Awake()
        {
        }

        /// <summary>
        /// Each step reads only _data, so the label, image and cost are filled independently.
        /// </summary>
        protected override void Render(ForgePopUpData _data)
        {
            UpdateLabel(_data);
            UpdateImage(_data);
            UpdateCost(_data);
        }

        public override void UpdateLayout()
        {
            // One-shot registration, so repeated layout passes do not add extra callbacks to the
            // box.
            EventDelegate.Add(m_vbox.OnReposition, OnAlignmentUpdate, true);

            m_vbox.RepositionNow = true;
        }

        private void UpdateCost(ForgePopUpData _data)
        {
            // The second argument, which the inventory and item popups take from their
            // ResourceSymbolAdditive field, is fixed to false here.
            this.m_uiPopupResources.ConfigurateItemsCost(_data.Cost, false);
        }

        private void UpdateLabel(ForgePopUpData _data)
        {
            m_descriptionLabel.text = _data.Description;
        }

        #region Set assassin
        private void UpdateImage(ForgePopUpData _data)
        {
            // ReRoll draws the existing element itself on the default background instead of a
            // quality-tinted item.
            if (_data.Mode == ForgePopUpData.EMode.ReRoll)
            {
                m_outcomeTexture.mainTexture = m_defaultBackground;
                UIItemUtil.UpdateItem(_data.Element, false, m_outcomeTexture, false);
            }
            else
            {
                m_outcomeTexture.mainTexture = _data.Mode == ForgePopUpData.EMode.ReRoll ? m_defaultBackground : m_unkownBackground;

                // The quality enum's integer value indexes ItemQualityDescriptions; for example, a
                // quality cast to 2 picks entry 2, whose ColorGUID resolves to the ColorDef that
                // tints the item drawn from _data.GUID.
                global::Database.GameID guid = UIDataMapper.Instance.ItemQualityDescriptions[(int)_data.Quality].ColorGUID;
                global::Database.ColorDef colorDef = UIItemUtil.GetColorDefForColorGuid(guid);
                UIItemUtil.UpdateItemByColorDef(_data.GUID, colorDef.Color0, false, colorDef, m_outcomeTexture);
            }
        }
        #endregion

        private void OnAlignmentUpdate()
        {
            EventDelegate.Execute(this.onLayoutFinished);
        }
    }
}
