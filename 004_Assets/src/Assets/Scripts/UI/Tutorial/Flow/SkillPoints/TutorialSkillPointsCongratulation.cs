using System;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.SkillPoints
{
    /// <summary>
    /// Informs the player that theyve completed the initial skill train, and are now able to collect skill points from abilities or assassins
    /// </summary>
    internal class TutorialSkillPointsCongratulation : TutorialGoBackBase
    {
        /// <summary>
        /// Steps in a category run in ascending Index order, so this flow id alone decides where
        /// the congratulation falls among the skill point steps.
        /// </summary>
        private readonly STutorialFlowId m_index = EFlowId.DEPRECATEDGuideHirelingSelect.ToTutorialFlowId();

        public override string Name
        {
            get { return "TutorialSkillPointsCongratulation"; }
        }

        /// <summary>
        /// Unlike the other skill point steps, this one is gated on the training having finished,
        /// so it only shows after the guided training.
        /// </summary>
        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideSkillPointsAfterFinishedTraining(this);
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
            return StringTableEntryIds.GuideSelectSkillpointsSuccessfulTrainingText;
        }
    }
}
