/*
 * Fills an NGUI alignment box with one prefab row per stat. Each row is stretched across a shared
 * anchor target and given a localized stat name plus a localized value string formatted through
 * that stat's unit description. Two UpdateData overloads feed it: one takes ready-made skill
 * previews with magnitudes, the other reads a skill definition at a rank and can compare it with a
 * lower rank. Both clear the old rows first, then hook OnReposition onto the table's reposition
 * event as a one-shot. The onAlign listeners therefore run only after the new rows have been laid
 * out, which lets callers chain further layout.
 */
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using System.Collections.Generic;
using UnityEngine;
using SolraDor.Utils;

using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.DataHandling.Bridges;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Types;
using static Assets.Scripts.Mission.Definitions.RuleData;
using static Assets.Scripts.Mission.Definitions.SkillData;
using SkillData = Assets.Scripts.Mission.Definitions.SkillData;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{

    //  ==========================================================================
    public class RuleListHandler : MonoBehaviour
    {
        #region Event Handling
        /// <summary>
        /// Listeners run from OnReposition once the table has laid out the rows built by
        /// UpdateData.
        /// </summary>
        public List<EventDelegate> onAlign = new List<EventDelegate>();
        #endregion

        public static readonly StringId s_CurrentId = StringId.CATALOG_CURRENT;
        public static readonly StringId s_NextRank = StringId.CATALOG_NEXT;
        public static readonly StringId s_MaxRank = StringId.CATALOG_MAX_RANK;

        #region Properties
        /// <summary>
        /// The getter reports only this object's own active flag; the setter also shows or hides
        /// the table and the heading, which may live elsewhere in the hierarchy.
        /// </summary>
        public bool Visible
        {
            get { return gameObject.activeSelf; }
            set
            {
                if (m_table != null)
                {
                    m_table.gameObject.SetActive(value);
                }

                if (gameObject != null)
                {
                    gameObject.SetActive(value);
                }

                if (m_heading != null)
                {
                    m_heading.gameObject.SetActive(value);
                }
            }
        }
        #endregion


        #region SerializeFields
        [SerializeField] private UIAlignmentBox m_table;
        [SerializeField] private GameObject m_dataPrefab;
        [SerializeField] private UIExtendedLabel m_heading;
        [SerializeField] private Transform m_anchorTarget;
        #endregion


        #region Methods

        /// <summary>
        /// Builds one row per preview from its rule stat type and magnitude. Unlike the other
        /// overload, it does not set the heading, and it only asks the table to reposition on its
        /// next update instead of doing it at once.
        /// </summary>
        public void UpdateData(BBList<SkillData.SkillPreview> _skillPreviews, Color _colorDefault)
        {
            m_table.transform.ClearChildren();
            for (int i = 0; i < _skillPreviews.Count; ++i)
            {
                var statType = _skillPreviews[i].RuleStatType;
                var value = _skillPreviews[i].Magnitude;
                GameObject go = NGUITools.AddChild(m_table.gameObject, m_dataPrefab);
                UIWidget dataWidget = go.GetComponent<UIWidget>();
                // Both edges are anchored to m_anchorTarget at relative 0 and 1 with no pixel
                // offset, so the row spans the target's full width; ForceUpdate applies the
                // anchors now, so the row has its final size before the table lays it out.
                dataWidget.leftAnchor.target = m_anchorTarget;
                dataWidget.rightAnchor.target = m_anchorTarget;
                dataWidget.leftAnchor.Set(0, 0);
                dataWidget.rightAnchor.Set(1, 0);
                dataWidget.ForceUpdate(true);

                UIDataMapper dataMapper = Singleton<UIDataMapper>.Instance;
                LocalizationManager mgr = LocalizationManager.Instance;
                StatisticsInfoLabel data = go.GetComponent<StatisticsInfoLabel>();
                // Any bonus type other than Invalid is passed to the label as positive.
                bool isPositive = _skillPreviews[i].BonusType != SkillData.SkillPreview.EBonusType.Invalid;
                EStatUnit unit = StatTypes.GetStatUnit(statType);
                // The UIRule pairs the magnitude with its stat and unit and fills the "value"
                // placeholder of the unit's localized format string.
                UIRule tmpRule = new UIRule(value, statType, unit);

                // RuleDescriptions and UnitDescriptions are indexed by the enum's integer value,
                // so every stat type and unit used here needs an entry at that index.
                data.Set(

                    mgr.Get(dataMapper.RuleDescriptions[(int)statType].NameId),
                    mgr.Get(dataMapper.UnitDescriptions[(int) unit].NameId, new StringMapper { { "value", tmpRule } }),
                    _colorDefault,
                    isPositive
                );
            }

            // Adding the handler as a one-shot stops repeated UpdateData calls from stacking
            // handlers; onAlign then fires once per rebuild.
            EventDelegate.Add(m_table.OnReposition, OnReposition, true);
            m_table.RepositionNow = true;
        }

        /// <summary>
        /// Lists the given stats of a skill at _rank; _stats holds EStatType values as ints. Rows
        /// whose displayed value matches the comparison rank get _colorSecondary, and changed or
        /// new values get _colorDefault.
        /// </summary>
        public void UpdateData(UISkillId _skill, int _rank, int _rankCompare, int[] _stats, StringId _heading, Color _colorDefault, Color _colorSecondary)
        {
            m_table.transform.ClearChildren();

            m_heading.text = LocalizationManager.Instance.Get(_heading);

            ISkillDefinition skill = Singleton<SkillData>.Instance.GetDefinition(_skill, _rank);

            // A comparison is loaded only for a positive rank below the shown one: rank 3 compared
            // with 2 loads rank 2, while a comparison rank of 3, 4 or 0 gives null, so every row
            // uses the default colour.
            ISkillDefinition compareSkill = _rank > _rankCompare && _rankCompare > 0 ? Singleton<SkillData>.Instance.GetDefinition(_skill, _rankCompare) : null;

            IRuleDefinition ruleDef = skill.RuleDefinition;

            for (int i = 0; i < _stats.Length; ++i)
            {
                EStatType stat = (EStatType)_stats[i];
                GameObject go = NGUITools.AddChild(m_table.gameObject, m_dataPrefab);
                UIWidget dataWidget = go.GetComponent<UIWidget>();
                dataWidget.leftAnchor.target = m_anchorTarget;
                dataWidget.rightAnchor.target = m_anchorTarget;
                dataWidget.leftAnchor.Set(0, 0);
                dataWidget.rightAnchor.Set(1, 0);
                dataWidget.ForceUpdate(true);

                StatisticsInfoLabel data = go.GetComponent<StatisticsInfoLabel>();
                // The cast yields null when the base stat value is not an IReadonlyStatValue, and
                // such stats get no label text.
                var readOnlyStatValue = ruleDef.GetReadonlyStatValueBase(stat) as IReadonlyStatValue;

                if (readOnlyStatValue != null)
                {
                    // The comparison value stays null when there is no comparison skill or rule
                    // definition, or when that rule has no value for this stat.
                    var otherStatValue = compareSkill != null && compareSkill.RuleDefinition != null ? compareSkill.RuleDefinition.GetReadonlyStatValue(stat) : null;

                    if (readOnlyStatValue.StatType.IsUiRelevantRuleStat())
                    {
                        UIRule tmpRule = new UIRule(readOnlyStatValue, ruleDef);
                        UIRule tmpOtherRule = otherStatValue != null
                            ? new UIRule(otherStatValue, compareSkill.RuleDefinition)
                            : null;

                        // The colour is the default when there is nothing to compare or when the
                        // two values differ as shown on screen; it is secondary only when both
                        // display the same. The positive flag is always false here.
                        data.Set(
                            LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.RuleDescriptions[(int)readOnlyStatValue.StatType].NameId),
                            LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.UnitDescriptions[(int)readOnlyStatValue.Unit].NameId, new StringMapper { { "value", tmpRule } }),
                            tmpOtherRule == null || !tmpRule.DisplaysEqual(tmpOtherRule) ? _colorDefault : _colorSecondary,
                            false
                        );
                    }
                }
            }
            // Here the table repositions at once, so onAlign can fire before this method returns.
            EventDelegate.Add(m_table.OnReposition, OnReposition, true);
            m_table.Reposition();
        }
        #endregion

        private void Awake()
        {
        }

        /// <summary>
        /// Bridges the table's reposition event to this component's onAlign subscribers.
        /// </summary>
        private void OnReposition()
        {
            EventDelegate.Execute(onAlign);
        }

    }
    //  ==========================================================================
}
