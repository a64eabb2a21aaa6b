/*
 * Fills the detail panel for the skill currently selected in the tree data. Heading, upgrade note,
 * rank, description and icon come from the skill's definition, and two rule lists show the current
 * and the next rank. Init subscribes to data and selection changes, and each change rebuilds the
 * panel through UpdateHandler. Each shown rule list reports once when aligned; m_pendingEvents
 * counts these reports, and when the last one arrives the alignment box is repositioned, followed
 * by the table and scroll view. Clear unsubscribes and hides the lists but keeps the data
 * reference.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using static Assets.Scripts.Mission.Definitions.SkillData;
using SkillData = Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class InfoPanelHandler : MonoBehaviour
    {
        private static readonly StringId s_Rank = StringId.ASSASSIN_SKILLTREE_SKILL_RANK;

        [SerializeField] private UIExtendedLabel m_heading;

        [SerializeField] private UIExtendedLabel m_subHeading;

        [SerializeField] private UIExtendedLabel m_rank;

        [SerializeField] private UIExtendedLabel m_description;

        [SerializeField] private UITexture m_icon;

        [SerializeField] private RuleListHandler m_current;

        [SerializeField] private RuleListHandler m_next;

        [SerializeField] private UITable m_table;

        [SerializeField] private UIAlignmentBox m_alignmentBox;

        [SerializeField] private UIScrollView m_scrollView;

        private Color m_defaultColor;

        private SkillTreeData m_data;

        /// <summary>
        /// Number of rule lists whose one-shot onAlign callback has not fired yet for the current
        /// rebuild: 0, 1 or 2.
        /// </summary>
        private int m_pendingEvents;

        /// <summary>
        /// NGUI color prefix for the heading, built once from the skill text color.
        /// </summary>
        private string m_colorCode;

        public void Init(SkillTreeData _data)
        {
            m_data = _data;

            // Listeners are added before the first UpdateHandler, which reads m_data and so needs
            // a non-null value.
            EnableListeners();

            UpdateHandler();
        }

        public void Clear()
        {
            DisableListeners();
        }

        private void Awake()
        {
            // Captures the label's inspector color as the default before any rank text overrides
            // it.
            m_defaultColor = m_rank.color;
            m_colorCode = ((Color)UIDataMapper.UITextColors.SkillColor).ToNGUIColorString();
        }

        private void OnDestroy()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Remove(m_data.onSkillSelectionChange, OnSkillSelectionChange);
            }

            m_data = null;
        }

        private void EnableListeners()
        {
            if (m_data != null)
            {
                EventDelegate.Add(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Add(m_data.onSkillSelectionChange, OnSkillSelectionChange);
            }
        }

        private void DisableListeners()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Remove(m_data.onSkillSelectionChange, OnSkillSelectionChange);
            }

            DisableScreen();
        }

        private void DisableScreen()
        {
            m_current.Visible = false;
            m_next.Visible = false;
            // Removing the one-shot OnAligned registrations of an unfinished rebuild keeps a late
            // callback from lowering the count of the next rebuild.
            if (m_pendingEvents > 0)
            {
                EventDelegate.Remove(m_next.onAlign, OnAligned);
                EventDelegate.Remove(m_current.onAlign, OnAligned);
            }

            m_pendingEvents = 0;
        }

        private void OnDataUpdated()
        {
            UpdateHandler();
        }
        private void OnSkillSelectionChange()
        {
            UpdateHandler();
        }

        private void UpdateHandler()
        {
            DisableScreen();

            var selectedSkill = m_data.SelectedSkillData;

            if (selectedSkill != null)
            {
                // An unlearned skill has level 0, so its level 1 definition supplies the texts and
                // icon.
                var definition = SolraDor.Utils.Singleton<SkillData>.Instance.GetDefinition(selectedSkill.SkillId, selectedSkill.Level > 0 ? selectedSkill.Level : 1);

                if (definition != null)
                {
                    m_icon.mainTexture = definition.IconUp.GetObject<Texture2D>();
                    m_heading.supportEncoding = true;

                    m_heading.text = string.Format("{0}{1}", m_colorCode, LocalizationManager.Instance.Get((StringId)definition.NameLocaKey.Key));
                    m_subHeading.text = LocalizationManager.Instance.Get(selectedSkill.Active ? StringId.ASSASSIN_SKILLTREE_HAS_UPGRADES : StringId.ASSASSIN_SKILLTREE_NO_UPGRADES);

                    m_rank.supportEncoding = true;
                    // The rank uses MaxLevelColor only at max level and the captured default
                    // otherwise; "[-]" ends that NGUI color. The rank line is hidden at level 0.
                    m_rank.text = string.Format("{0}{1}{2}", selectedSkill.Level == UIConstants.MAX_SKILL_LEVEL ? m_data.MaxLevelColor.ToNGUIColorString() : m_defaultColor.ToNGUIColorString(), LocalizationManager.Instance.Get(s_Rank,
                        new StringMapper
                        {
                            {"Skill_Rank_Current",  selectedSkill.Level},
                            {"Skill_Rank_Max", UIConstants.MAX_SKILL_LEVEL}
                        }), "[-]");

                    m_rank.gameObject.SetActive(selectedSkill.Level > 0);

                    IRuleDefinition ruleDefinition = definition.RuleDefinition;
                    StringMapper stringMapper = new StringMapper
                    {
                        {"rank", selectedSkill.Level}
                    };

                    // Description placeholders get "rank" from the skill level, plus the rule
                    // values supplied for the description key.
                    stringMapper.Append(ruleDefinition.GetStringMapperForRules((StringId)definition.DescriptionLocaKey.Key, 0));

                    m_description.supportEncoding = true;
                    m_description.text = LocalizationManager.Instance.Get((StringId)definition.DescriptionLocaKey.Key, stringMapper);

                    var filteredRules = FilterRules(selectedSkill.SkillId);

                    // The current list shows from level 1 up, and the next list shows below max.
                    // Example: level 0 shows only the next list, giving a count of 1; level 3 with
                    // a higher max shows both, giving 2; max level shows only the current list,
                    // giving 1.
                    if (selectedSkill.Level > 0)
                    {
                        ++m_pendingEvents;
                        // Registered as one-shot through the third argument. Registering before
                        // UpdateData also catches an alignment raised while it runs.
                        EventDelegate.Add(m_current.onAlign, OnAligned, true);

                        m_current.Visible = true;
                        m_current.UpdateData(
                        selectedSkill.SkillId,
                        selectedSkill.Level,
                        selectedSkill.Level,
                        filteredRules,
                        selectedSkill.Level == UIConstants.MAX_SKILL_LEVEL ? RuleListHandler.s_MaxRank : RuleListHandler.s_CurrentId,
                        m_defaultColor, m_defaultColor);
                    }

                    if (selectedSkill.Level < UIConstants.MAX_SKILL_LEVEL)
                    {
                        ++m_pendingEvents;
                        EventDelegate.Add(m_next.onAlign, OnAligned, true);

                        m_next.Visible = true;

                        // The next list shows level + 1 against the current level, colored with
                        // NextLevelColor.
                        m_next.UpdateData(
                    selectedSkill.SkillId,
                    selectedSkill.Level + 1,
                    selectedSkill.Level,
                    filteredRules,
                    RuleListHandler.s_NextRank,
                    m_data.NextLevelColor,
                    m_defaultColor);
                    }
                }
            }
        }

        /// <summary>
        /// Only the callback that brings the count to zero triggers the box reposition, so layout
        /// runs once after all shown lists have aligned.
        /// </summary>
        private void OnAligned()
        {
            --m_pendingEvents;
            if (m_pendingEvents == 0)
            {
                EventDelegate.Add(m_alignmentBox.OnReposition, OnBoxAligned, true);

                m_alignmentBox.Reposition();
            }
        }

        /// <summary>
        /// The table and scroll view are reset only after the alignment box has settled.
        /// </summary>
        private void OnBoxAligned()
        {
            m_table.Reposition();
            m_scrollView.ResetPosition();
        }

        /// <summary>
        /// Returns the ids of UI-relevant rule stats whose value at level 1 differs from their
        /// value at max level, so the lists show only stats that change with rank. Stat types from
        /// RulesStart up to, but not including, RulesEnd are walked in order.
        /// </summary>
        private static int[] FilterRules(UISkillId _skill)
        {
            ISkillDefinition zero = SolraDor.Utils.Singleton<SkillData>.Instance.GetDefinition(_skill, 1);
            ISkillDefinition max = SolraDor.Utils.Singleton<SkillData>.Instance.GetDefinition(_skill, UIConstants.MAX_SKILL_LEVEL);

            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();

            for (Mission.Logic.Stats.StatTypes.EStatType statType = StatTypeExtensions.RulesStart();
                statType < StatTypeExtensions.RulesEnd();
                ++statType)
            {
                if (statType.IsUiRelevantRuleStat())
                {
                    var currentValue = zero.RuleDefinition.GetReadonlyStatValue(statType);
                    var nextValue = max.RuleDefinition.GetReadonlyStatValue(statType);

                    if (!currentValue.HasEqualValue(nextValue))
                    {
                        list.Add((int)statType);
                    }
                }
            }

            return list.ToArray();
        }
    }
}
