/*
 * Describes the secondary class being previewed and lists its stat bonuses, split into a
 * primary-stat list and a secondary-stat list. It reacts to SkillTreeData's data and preview-class
 * events. It finds the previewed class among the secondary class entries of the assassin's own
 * class template, turns each of that entry's skills into a preview, and routes the UI-relevant
 * ones to one of two RuleListHandlers. m_pendingEvents counts the shown lists that have not yet
 * aligned; when the last one reports, the alignment box repositions, and after that the table and
 * scroll view. DisableScreen hides both lists and resets the count before every rebuild.
 */
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using req = Assets.Scripts.Mission.Definitions.RuleData;
using SolraDor.Utils;
using System.Collections.Generic;
using s = Assets.Scripts.Mission.Definitions.SkillData;
using SkillData = Assets.Scripts.Mission.Definitions.SkillData;
using SharedBaseLib.Core;
using static AcierProtocol.Assassin;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{

    //  ==========================================================================
    public class SecondClassPanelHandler : MonoBehaviour
    {
        [SerializeField] private UIExtendedLabel m_description;
        [SerializeField] private RuleListHandler m_primaryStats;
        [SerializeField] private RuleListHandler m_secondaryStats;
        [SerializeField] private UITable m_table;
        [SerializeField] private UIAlignmentBox m_alignmentBox;
        [SerializeField] private UIScrollView m_scrollView;
        [SerializeField] private UIExtendedButton m_buyClassButton;

        SkillTreeData m_data;
        /// <summary>
        /// Number of stat lists shown by the last rebuild whose onAlign has not yet fired, from 0
        /// to 2.
        /// </summary>
        private int m_pendingEvents;
        private string m_baseDescription;

        #region Methods

        /// <summary>
        /// Subscribes first, then starts with both lists hidden until a preview is set.
        /// </summary>
        public void Init(SkillTreeData _data)
        {
            m_data = _data;
            EnableListeners();
            DisableScreen();
        }

        public void Clear()
        {
            DisableListeners();
            DisableScreen();
        }
        #endregion

        private void Awake()
        {

        }

        private void OnDestroy()
        {
            Clear();
            m_data = null;
        }

        private void EnableListeners()
        {
            if (m_data != null)
            {
                EventDelegate.Add(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Add(m_data.onClassPreviewChanged, OnClassPreviewChanged);
            }
        }

        private void DisableListeners()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Remove(m_data.onClassPreviewChanged, OnClassPreviewChanged);
            }
        }

        /// <summary>
        /// Pending OnAligned subscriptions are removed so a stale callback cannot decrement the
        /// count of the next rebuild.
        /// </summary>
        private void DisableScreen()
        {
            if (m_primaryStats != null)
            {
                m_primaryStats.Visible = false;
            }
            if (m_secondaryStats != null)
            {
                m_secondaryStats.Visible = false;
            }
            if (m_pendingEvents > 0)
            {
                EventDelegate.Remove(m_primaryStats.onAlign, OnAligned);
                EventDelegate.Remove(m_secondaryStats.onAlign, OnAligned);
            }
            m_pendingEvents = 0;
        }

        /// <summary>
        /// Data changes rebuild only while the panel is active and a class is previewed; preview
        /// changes always rebuild, and UpdateHandler itself stops on None.
        /// </summary>
        private void OnDataUpdated()
        {
            if (gameObject.activeSelf && m_data.PreviewClass != Assassin.EClassTypeId.EClassTypeId_None)
            {
                UpdateHandler();
            }
        }

        private void OnClassPreviewChanged()
        {
            UpdateHandler();
        }

        /// <summary>
        /// Always clears the lists first, so a preview of None or a class with no template entry
        /// leaves the panel with empty lists.
        /// </summary>
        private void UpdateHandler()
        {
            DisableScreen();
            if (m_data.PreviewClass == Assassin.EClassTypeId.EClassTypeId_None)
            {
                return;
            }
            if (m_baseDescription == null)
            {
                m_baseDescription = m_description.text;
            }

            UIDataMapper map = Singleton<UIDataMapper>.Instance;

            var classDesc = map.AssassinClassDescriptions;
            var mgr = LocalizationManager.Instance;
            string classType = mgr.Get(classDesc[(int)m_data.PreviewClass].NameId);
            // The localized class name fills the "class_name" placeholder of the class
            // description.
            m_description.SetLocalizationKey(Assets.Scripts.UI.Localization.StringId.SKILLTREE_CLASSDESCRIPTION, new StringMapper { { "class_name", classType } });

            AvatarClassDefinitions templates = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition;
            AvatarClassDefinitions.AvatarClass template = templates.GetDefinitionByType(m_data.Assassin.classTypeId);
            // Find returns null when the assassin's template lists no entry for the previewed
            // class.
            AvatarClassDefinitions.AvatarClass.SecondaryClassData data = template.secondaryClassInfos.Find((AvatarClassDefinitions.AvatarClass.SecondaryClassData _c) => _c.classTypeId == m_data.PreviewClass);
            if (data == null)
            {
                return;
            }

            SkillData skillData = Singleton<SkillData>.Instance;
            BBList<SkillData.SkillPreview> primaries = new BBList<SkillData.SkillPreview>(3);
            BBList<SkillData.SkillPreview> secondaries = new BBList<SkillData.SkillPreview>(3);

            foreach (var skill in data.skills)
            {
                var pd = skillData.GetSkillPreview(skill.guid, skill.parameter, false);
                // Skills whose rule stat is not shown in the UI are dropped; the rest are split by
                // their stat type.
                if (!pd.RuleStatType.IsUiRelevantRuleStat())
                {
                    continue;
                }
                if (AssassinStatsHelper.IsPrimaryStat(pd.StatType))
                {
                    primaries.Add(pd);
                }
                else
                {
                    secondaries.Add(pd);
                }
            }

            Color color = UIDataMapper.UITextColors.PositiveColor;
            // The count is raised and the subscription made before UpdateData, so the callback is
            // already in place when the table repositions. Example: both lists filled gives 2; the
            // first align leaves 1 and the second reaches 0, which triggers the box layout.
            if (primaries.Count > 0)
            {
                m_pendingEvents++;
                EventDelegate.Add(m_primaryStats.onAlign, OnAligned, true);
                m_primaryStats.Visible = true;
                m_primaryStats.UpdateData(primaries, color);
            }

            if (secondaries.Count > 0)
            {
                m_pendingEvents++;
                EventDelegate.Add(m_secondaryStats.onAlign, OnAligned, true);
                m_secondaryStats.Visible = true;
                m_secondaryStats.UpdateData(secondaries, color);
            }
        }

        /// <summary>
        /// Only the last list to align starts the box layout, so the box measures both finished
        /// lists.
        /// </summary>
        private void OnAligned()
        {
            m_pendingEvents--;
            if (m_pendingEvents == 0)
            {
                EventDelegate.Add(m_alignmentBox.OnReposition, OnBoxAligned, true);
                m_alignmentBox.Reposition();
            }
        }

        /// <summary>
        /// The table is laid out again around the resized box, then the scroll view returns to its
        /// start position.
        /// </summary>
        private void OnBoxAligned()
        {
            m_table.Reposition();
            m_scrollView.ResetPosition();
        }

    }
    //  ==========================================================================
}
