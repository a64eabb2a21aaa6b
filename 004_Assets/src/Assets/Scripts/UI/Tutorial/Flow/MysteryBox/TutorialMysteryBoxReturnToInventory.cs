/*
 * Closing mystery-box tutorial step on the mystery box screen. Activating it prepares inventory
 * sorting around the tutorial equip item, and clicking it finishes the whole mystery-box category.
 * When the tutorial manager calls back on completion, the wallet's virtual added amounts are
 * reset, profile sync is turned back on and the hard currency display is refreshed. This undoes
 * the virtual top-up and the sync pause set by the loot-again step.
 */
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using SharedBaseLib.Core;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    internal class TutorialMysteryBoxReturnToInventory : Bases.TutorialButtonClickBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxInventoryReturn);

        public override void Activate()
        {
            base.Activate();
            // Runs after base.Activate, with a comparer built from a one-element array naming only
            // the tutorial equip item.
            TutorialHelper.GetInventoryHandler().PreInitSortingComparer(new TutorialHelper.TutorialItemCompare(new[] { TutorialHelper.TutorialEquipItem }));
        }

        protected override void OnClickInternal()
        {
            // Replaces the base click handling. The wallet is restored only in the callback, after
            // the category finish completes.
            SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.FinishCategory(Category, OnFinishCategory);
        }

        private void OnFinishCategory(System.IAsyncResult _ar)
        {
            UIScreenManager uiScreenManager = Singleton<UIScreenManager>.Instance;
            Screens.UIWalletHandler walletHandler = uiScreenManager.SceneData.UIMenuBars.WalletHandler;
            // The reset and the sync re-enable happen before the forced refresh, so the refresh
            // runs with both in place.
            walletHandler.ResetVirtualAddedAmounts();
            walletHandler.ProfileSyncEnabled = true;
            walletHandler.ForceUpdateResourceType(EResourceType.HardCurrency);
        }

        public override string Name
        {
            get
            {
                return "Mystery Box Return To Inventory";
            }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionDefaultCheck(this, true, false);
        }

        public override ETutorialCategory Category
        {
            get
            {
                return ETutorialCategory.TutCatMs25MysteryBox;
            }
        }


        public override STutorialFlowId Index
        {
            get
            {
                return m_index;
            }
        }

        public override ScreenManager.EScreenID GetScreenId()
        {
            return ScreenManager.EScreenID.MysteryBox;
        }

        public override int GetHeaderText()
        {
            return 5664;
        }

        public override int GetDescriptionText()
        {
            return 5664;
        }
    }
}
