using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.SkillTreeScreen;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using UnityEngine;
// ReSharper disable InconsistentNaming

// ReSharper disable once CheckNamespace

namespace Assets.Scripts.UI.Tutorial.Flow.SkillPoints
{
    /// <summary>
    /// Dialog asking the student to select a skill
    /// </summary>
    internal class TutorialSkillPointsSelectSkill : TutorialClickBase
    {
        [SerializeField] private SkillButtonHandler m_skillButtonHandler;
        private readonly STutorialFlowId m_index = EFlowId.GuideLoadout.ToTutorialFlowId();

        /// <summary>
        /// The passed widgets are ignored; the step reacts to the skill button handler reporting a
        /// selection, not to a click on a highlighted widget.
        /// </summary>
        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {
            EventDelegate.Add(m_skillButtonHandler.onSelect, OnClick);
        }

        protected override void RemoveButtonFromEventDelegate()
        {
            EventDelegate.Remove(m_skillButtonHandler.onSelect, OnClick);
        }

        public override string Name
        {
            get { return "TutorialSkillPointsSelectSkill"; }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideSkillPoints(this);
        }

        public override ETutorialCategory Category
        {
            get
            {
                return ETutorialCategory.GUIDE_SKILLPOINTS;
            }
        }

        public override STutorialFlowId Index
        {
            get
            {
                return m_index;
            }
        }

        public override EScreenID GetScreenId()
        {
            return EScreenID.AssassinSkillTree;
        }

        public override int GetHeaderText()
        {
            return StringTableEntryIds.GuideSelectSkillpointsHeader;

        }

        public override int GetDescriptionText()
        {
            return StringTableEntryIds.GuideSelectSkillpointsSelectSkillText;
        }

        /// <summary>
        /// Unhooking again on destroy keeps the handler from calling into a destroyed step; NGUI's
        /// Remove does nothing if the callback was already removed, and Unity's null check also
        /// covers a destroyed handler.
        /// </summary>
        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            if (m_skillButtonHandler != null)
            {
                EventDelegate.Remove(m_skillButtonHandler.onSelect, OnClick);
            }
        }
    }
}
