/*
 * Forge-tutorial button step on the inventory screen, built on TutorialButtonProxyClickBase. Start
 * calls the base's OnScreenInit, and OnDestroyBase pairs it with OnScreenDestroy. When an active
 * step is deactivated, it takes the first blueprint template from the forge blueprint shop bundle
 * and builds an inventory element from it. That element goes to both the forge handler and the
 * inventory handler of the current inventory screen before base deactivation runs.
 * TutorialForgeConfirmToForge later resets the inventory handler's tutorial item.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    public class TutorialForgeBuyBlueprint : TutorialButtonProxyClickBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideForgeBuyBlueprint);

        protected void Start()
        {
            OnScreenInit();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            OnScreenDestroy();
        }

        public override void Deactivate()
        {
            // Guard: deactivating a step that is not active skips the inventory setup below.
            if (!IsActive) return;

            // Found among the current screen's children; the step's screen id is the inventory
            // screen, which is where this lookup expects to run.
            UIInventoryScreen inventoryScreen = Singleton<UIScreenManager>.Instance.CurrentScreen.GetComponentInChildren<UIInventoryScreen>();
            ShopBundle bundle = TutorialHelper.GetForgeBlueprintShopBundle();
            LootTemplate item = bundle.payout.lootTemplates.GetFirstBlueprintTemplate();
            // The same element instance is given to both handlers below, so forge and inventory
            // refer to one item.
            InventoryElement itemElement = item.GetItemFromLootTemplate(1);
            inventoryScreen.ForgeHandler.TutorialAddlInventoryElement(itemElement);
            inventoryScreen.InventoryHandler.SetTutorialItem(itemElement);

            // Base deactivation runs last, after both handlers have received the blueprint
            // element.
            base.Deactivate();
        }

        public override string Name { get { return "TutorialForgeBuyBlueprint"; } }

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
            return 7768;
        }

        public override int GetDescriptionText()
        {
            return 7770;
        }
    }
}
