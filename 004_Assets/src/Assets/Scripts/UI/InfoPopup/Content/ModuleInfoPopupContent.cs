/*
 * Shows a module inventory element and keeps its remaining duration current. Render stores the
 * data and fills the quality, unit, value, stat list and portrait. Update polls server time every
 * frame and redraws the duration label and progress bar whenever that time has changed. The stored
 * m_data links the two, so Update does nothing until Render has run with an element that is a
 * module.
 */
#region

using System;
using AcierProtocol;
using Assets.Scripts.UI.InfoPopup.Misc;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.ModuleScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.InfoPopup.Content
{
    public class ModuleInfoPopupContent : InfoPopUpContentView<ModuleInfoPopupContent.ModuleInfoPopUpData>
    {
        /// <summary>
        /// Set by Render and read every frame by Update.
        /// </summary>
        private ModuleInfoPopupContent.ModuleInfoPopUpData m_data;

        /// <summary>
        /// Server time of the last duration redraw, used to skip frames where the time has not
        /// moved.
        /// </summary>
        private DateTime m_lastTime;
        public override UIPortraitTexture GetPortraitTexture()
        {
            return m_imageTexture;
        }

        private void Awake()
        {
        }

        protected override void Render(ModuleInfoPopupContent.ModuleInfoPopUpData _data)
        {
            m_data = _data;

            var hasModule = _data.Element != null;

            m_mainDataContainer.SetActive(hasModule);
            m_helpTextLabel.gameObject.SetActive(!hasModule);

            // IsEnable toggles the handler's GameObject. Disabling it releases its cached rows
            // through InfoStatsListHandler.OnDisable.
            m_moduleStatsListHandler.IsEnable = hasModule;

            if (hasModule)
            {
                m_qualityLabel.gameObject.SetActive(true);

                var displayQuality = _data.Element.GetItemDisplayQuality();
                // The display quality is cast to an index into the quality description table.
                m_qualityLabel.text = LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)displayQuality].NameId);
                m_unitLabel.text = ModuleFormatHelper.BuildUnitStringRaw(m_data.Module, 0);
                m_valueLabel.text = ModuleFormatHelper.BuildUnitValue(m_data.Module).ToString();

                m_moduleStatsListHandler.Init(m_data.Element.moduleData);


                UIItemUtil.UpdateItem(m_data.Element, true, m_imageTexture, false, string.Empty);
            }
            else
            {
                m_helpTextLabel.text = "NOTEST LOCA";
            }
        }

        private void Update()
        {
            // Guards frames before any Render, and elements that are not modules.
            if (m_data == null || m_data.Module == null)
            {
                return;
            }

            var now = Singleton<StateManager>.Instance.ServerTimeManager.Now;

            // Limits redraws to one per change of server time instead of one per frame.
            if (now == m_lastTime)
            {
                return;
            }

            m_durationLabel.text = ModuleFormatHelper.BuildTimeString(m_data.Module);
            // The bar fills as time runs out. If RemainingPercentage returns 0.25, the bar shows
            // 0.75.
            m_durationProgressBar.value = 1f - m_data.Module.RemainingPercentage();

            m_lastTime = now;
        }
        
        [SerializeField]
        private GameObject m_mainDataContainer;

        [SerializeField]
        private UIExtendedLabel m_helpTextLabel;

        [SerializeField]
        private UIExtendedLabel m_valueLabel;

        [SerializeField]
        private UIExtendedLabel m_unitLabel;

        [SerializeField]
        private UIExtendedLabel m_qualityLabel;

        [SerializeField]
        private UIPortraitTexture m_imageTexture;

        [SerializeField]
        private ModuleStatsListHandler m_moduleStatsListHandler;

        [SerializeField]
        private UIExtendedLabel m_durationLabel;

        [SerializeField]
        private UIProgressBar m_durationProgressBar;

        public class ModuleInfoPopUpData : InfoPopUpContentData
        {
            public string OverrideModuleColorGuid = string.Empty;

            public InventoryElement Element;

            public override UIInfoPopup.EContentType Type
            {
                get { return UIInfoPopup.EContentType.Module; }
            }

            public ModuleData Module
            {
                get
                {
                    // Null unless Element is a module, which turns off the duration updates in
                    // Update.
                    return Element != null && Element.IsModule()
                        ? Element.moduleData
                        : null;
                }
            }
        }
    }
}
