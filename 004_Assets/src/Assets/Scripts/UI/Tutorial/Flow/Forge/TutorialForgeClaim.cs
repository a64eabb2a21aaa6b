/*
 * Forge-tutorial step that finishes the forge category once the player claims the item from the
 * item info popup on the inventory screen. It uses the after-forge variant of the forge show
 * condition. The base's action-callback hooks attach and detach OnClaimItem on
 * ItemInfoPopupHelper.OnClameItemCallback, and OnDestroyBase detaches it once more. When the claim
 * fires, the tutorial text popup moves out and the manager finishes the category, with
 * OnFinishedForgeTutorial as the completion callback.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using SharedBaseLib.Core;
using SolraDor.Utils;
using Assets.Scripts.UI.Helpers.InfoPopup;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    internal class TutorialForgeClaim : TutorialInfoPopUpBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideForgeClaim);

        protected override void AddActionCallback()
        {
            ItemInfoPopupHelper.OnClameItemCallback += OnClaimItem;
        }

        protected override void RemoveActionCallback()
        {
            ItemInfoPopupHelper.OnClameItemCallback -= OnClaimItem;
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            // Extra removal on destroy; removing a handler that is not attached has no effect.
            ItemInfoPopupHelper.OnClameItemCallback -= OnClaimItem;
        }

        private void OnClaimItem(params object[] _params)
        {
            m_textPopup.MoveOut();
            // FinishCategory is used here instead of NextStep, as in the other forge steps, to end
            // the category; the callback receives an IAsyncResult.
            SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.FinishCategory(Category, OnFinishedForgeTutorial);
        }

        private void OnFinishedForgeTutorial(IAsyncResult _ar)
        {
            
        }

        public override string Name { get { return "TutorialForgeClaim"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideForgeAfterForge(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs25Forge; }
        }

        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override EScreenID GetScreenId()
        {
            return EScreenID.InventoryScreen;
        }

        public override int GetHeaderText()
        {
            return 6923;
        }

        public override int GetDescriptionText()
        {
            return 6934;
        }
    }
}
