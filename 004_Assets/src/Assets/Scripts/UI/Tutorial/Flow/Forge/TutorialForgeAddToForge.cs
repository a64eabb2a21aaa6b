/*
 * Forge-tutorial step on the inventory screen that waits for the add-to-forge action in the item
 * info popup. The base's action-callback hooks attach and detach OnAddedToForge on
 * ItemInfoPopupHelper.OnAddToForgeCallback. When the handler fires, it advances the forge category
 * in the tutorial manager. TutorialForgeAddToForgeTwo reuses this behaviour with its own index and
 * description.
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
    public class TutorialForgeAddToForge : TutorialInfoPopUpBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);

        public override string Name
        {
            get { return "TutorialForgeAddToForge"; }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideForge(this);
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
            return 6928;
        }

        protected override void AddActionCallback()
        {
            ItemInfoPopupHelper.OnAddToForgeCallback += OnAddedToForge;
        }

        protected override void RemoveActionCallback()
        {
            ItemInfoPopupHelper.OnAddToForgeCallback -= OnAddedToForge;
        }

        private void OnAddedToForge(params object[] _params)
        {
            // Event parameters are unused; any add-to-forge reported while subscribed requests the
            // next step of the forge category.
            SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
        }
    }
}
