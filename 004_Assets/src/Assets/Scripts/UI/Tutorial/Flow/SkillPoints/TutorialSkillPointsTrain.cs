/*
 * Tutorial step in which the player presses Train on the skill tree. Activate hooks the skill tree
 * details so the train confirmation calls OnTrainOkPressed and shows a cost of zero soft currency.
 * Pressing it switches the skill tree data to a mock profile seeded with fake skill point totals,
 * runs the tutorial training, and when that finishes turns the mock off and advances the category.
 * Deactivate clears every override and refreshes the data so the screen shows the real profile
 * again.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.SkillTreeScreen;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Tutorial.Flow.SkillPoints
{
    /// <summary>
    /// Student presses the "Train" button, with a highlight over the buttton.
    /// </summary>
    internal class TutorialSkillPointsTrain : TutorialSkillPointsTrainBase
    {
        private readonly STutorialFlowId m_index = EFlowId.GuideShopSelectItem.ToTutorialFlowId();

        public override void Activate()
        {
            base.Activate();

            // The details are expected to exist whenever this step activates.
            SkillTreeDetails details = TutorialHelper.GetSkillTreeDetails(GetScreenId());
            details.TrainOkInternalOverride = OnTrainOkPressed;

            // A single resource entry of 0 soft currency, so the training shown during the
            // tutorial costs nothing.
            details.TrainCostOverride = new TrainingCost();
            details.TrainCostOverride.Resources = new Resource[1];
            Resource res = new Resource();
            res.amount = 0;
            res.type = EResourceType.SoftCurrency;
            details.TrainCostOverride.Resources[0] = res;
        }

        public override void Deactivate()
        {
            // Guard so a repeated call does not run the base teardown or reset the details a
            // second time.
            if(!IsActive)
                return;

            base.Deactivate();

            SkillTreeDetails details = TutorialHelper.GetSkillTreeDetails(GetScreenId());
            if (details != null)
            {
                details.TrainOkInternalOverride = null;
                details.TrainCostOverride = null;
                details.InstantTrainOkInternalOverride = null;
                details.InstantTrainResourceConfigOverride = null;
                details.UseProfileFacadeMock = false;
                // Reload after clearing the overrides so the screen shows real costs and profile
                // data again.
                details.ForceUpdateData();
            }
        }
        
        private void OnTrainOkPressed(SkillTreeData _data)
        {
            UIScreenManager screenMgr = Singleton<UIScreenManager>.Instance;
            screenMgr.HideCurrentPopupScreen();

            SkillData skillData = _data.GetSkill(_data.SelectedSkill);

            // From here on the skill tree data reads from the mock profile, which Init below fills
            // with the fake skill point totals.
            _data.UseProfileFacadeMock = true;
            SkillTreeProfileFacadeMock mockProfile = _data.ProfileFacadeMock;

            AssassinSkillInTraining assassinSkillInTraining = new AssassinSkillInTraining();
            assassinSkillInTraining.skillClass = AssassinSkillInTraining.SkillClass.GENERIC;
            assassinSkillInTraining.skillType = skillData.SkillType;
            assassinSkillInTraining.tierId = skillData.TierId;
            
            screenMgr.HideCurrentPopupScreen();

            SkillTreeDetails details = TutorialHelper.GetSkillTreeDetails(GetScreenId());
            mockProfile.Init(TutorialHelper.GetFakeTrainSkillPoints(), TutorialHelper.GetFakeTrainSkillPointsSpent());
            // The lambda captures _data so OnTrainFinished switches that same data back to the
            // real profile.
            details.TrainAssassinDuringTutorial((_asyncResult) => OnTrainFinished(_asyncResult, _data));
        }

        /// <summary>
        /// Runs for any outcome of the training call. The async result is not inspected, and the
        /// category moves to its next step regardless.
        /// </summary>
        private void OnTrainFinished(IAsyncResult _async, SkillTreeData _data)
        {
            _data.UseProfileFacadeMock = false;
            SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
        }
        
        public override string Name
        {
            get { return "TutorialSkillPointsTrain"; }
        }

        public override STutorialFlowId Index
        {
            get
            {
                return m_index;
            }
        }

        public override int GetHeaderText()
        {
            return StringTableEntryIds.GuideSelectSkillpointsHeader;

        }

        public override int GetDescriptionText()
        {
            return StringTableEntryIds.GuideSelectSkillpointsContinueText;
        }
    }
}
