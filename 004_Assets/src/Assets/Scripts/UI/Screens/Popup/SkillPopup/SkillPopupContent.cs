/*
 * Fills the skill pop-up. It passes the cost list to the resource display, shows one skill widget
 * per SkillData entry and hides the rest, and sets the description. Layout is a chain of one-shot
 * reposition callbacks. The skill box is repositioned first, then the vbox if it is active. Only
 * after that is onLayoutFinished raised. If the vbox is inactive, the listeners are notified right
 * after the skill box.
 */
namespace Assets.Scripts.UI.Screens.Popup.SkillPopup
{
    using System.Collections.Generic;
    using NGUIExtensions;
    using UI.Utils;
    using UI.Utils.Extensions;
    using UnityEngine;

    public class SkillPopupContent : PopUpContentView<SkillPopupContent.SkillPopupData>
    {
#pragma warning disable 649
        [SerializeField]
        private UIAlignmentBox m_skillBox;
        [SerializeField]
        private UIAlignmentBox m_vbox;
        [SerializeField]
        private UIExtendedLabel m_description;
        [SerializeField]
        private UISkillPopupSkillWidget[] m_skillWidgets;

        [SerializeField]
        private UIPopupResourcesContent m_uiPopupResources;
#pragma warning restore 649

        private void Awake()
        {
        }

        protected override void Render(SkillPopupData _data)
        {
            m_uiPopupResources.ConfigurateItemsCost(_data.ResourcesCost, _data.ResourceSymbolAdditive);

            // ConfigureItem needs SkillData to have no more entries than m_skillWidgets, since
            // each entry indexes a widget.
            ConfigureItem(_data);
            m_description.text = _data.Description;
        }

        /// <summary>
        /// Update alignment. At this point, content should be already 
        /// rendered (see <see cref="PopUpContentView.SetData"/>), thus sizes of 
        /// all parts of the content should be final.
        /// This is usually not done in Render, because
        /// at this point, all text labels are not necessarily positioned
        /// into their final place, thus early alignment may
        /// be erroneous.
        /// </summary>
        public override void UpdateLayout()
        {
            // Skill widgets are repositioned first because the vbox step in OnSkillsAligned
            // depends on their final placement.
            EventDelegate.Add(m_skillBox.OnReposition, OnSkillsAligned, true);
            m_skillBox.RepositionNow = true;
        }

        public override void Purge()
        {
            base.Purge();

            // Besides dropping listeners, Purge clears the child transforms under the vbox when it
            // is assigned.
            if (m_vbox != null)
            {
                m_vbox.transform.ClearChildren();
            }
        }

        private void OnSkillsAligned()
        {
            // An inactive vbox is neither repositioned nor waited on. The listeners are notified
            // directly so the chain still completes.
            if (m_vbox.gameObject.activeSelf)
            {
                EventDelegate.Add(m_vbox.OnReposition, OnAlignmentUpdate, true);
                m_vbox.RepositionNow = true;
            }
            else
            {
                OnAlignmentUpdate();
            }
        }

        private void OnAlignmentUpdate()
        {
            EventDelegate.Execute(onLayoutFinished);
        }

        private void ConfigureItem(SkillPopupData _config)
        {
            // The counter is shared between both loops. Example: 2 skills with 4 widgets activates
            // and initialises widgets 0 and 1, then hides widgets 2 and 3.
            int i = 0;
            for (; i < _config.SkillData.Length; i++)
            {
                m_skillWidgets[i].gameObject.SetActive(true);
                // Names are shown only when exactly one skill is listed.
                m_skillWidgets[i].Init(_config.SkillData[i], _config.SkillData.Length == 1);
            }

            for (; i < m_skillWidgets.Length; i++)
            {
                m_skillWidgets[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Both ResourcesCost and SkillData must be set, since Render reads each without a null
        /// check.
        /// </summary>
        public class SkillPopupData : PopUpContentData
        {
            public List<UIPopupResourcesContent.ResourceConfiguration> ResourcesCost;
            public SkillData[] SkillData;
            public string Description;
            public bool ResourceSymbolAdditive;

            public override UIPopup.EContentType Type
            {
                get
                {
                    return UIPopup.EContentType.Skills;
                }
            }

            public override bool HasResourceContentDisplay
            {
                get
                {
                    return true;
                }
            }
        }
    }
}
