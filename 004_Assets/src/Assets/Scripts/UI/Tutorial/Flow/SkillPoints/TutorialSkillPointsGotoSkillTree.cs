/*
 * Tutorial step on the assassin selection screen that tells the player they have skill points and
 * sends them on to the skill tree. GetScreenId gives the screen where the step appears, and
 * GetNextScreenId gives the screen it leads to; the base class consumes both. Its header text and
 * show condition are the same as the other skill points steps.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.SkillPoints
{
    /// <summary>
    /// Dialog informs the student they have skill points, and prompts to enter the Skill Tree screen
    /// </summary>
    internal class TutorialSkillPointsGotoSkillTree : TutorialAssassinSelectionGotoBase
    {
        private readonly STutorialFlowId m_index = EFlowId.ProfileCreation.ToTutorialFlowId();

        public override string Name
        {
            get { return "TutorialSkillPointsGotoSkillTree"; }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideSkillPoints(this);
        }

        public override ETutorialCategory Category
        {
            get
            {
                return ETutorialCategory.TutCatMs25SkillPoints;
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
            return EScreenID.AssassinSelection;
        }

        /// <summary>
        /// Target screen for leaving this step; the select-skill and train steps of the same
        /// category are shown there.
        /// </summary>
        protected override EScreenID GetNextScreenId()
        {
            return EScreenID.AssassinSkillTree;
        }
        
        public override int GetHeaderText()
        {
            return StringTableEntryIds.GuideSelectSkillpointsHeader;

        }

        public override int GetDescriptionText()
        {
            return StringTableEntryIds.GuideSelectSkillpointsText;
        }
    }
}
