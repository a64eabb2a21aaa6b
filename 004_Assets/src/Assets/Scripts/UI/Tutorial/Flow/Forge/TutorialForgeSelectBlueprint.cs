/*
 * Forge-tutorial click step that makes the player pick the blueprint reward item in the item
 * bundle preview. Setup reads the tutorial blueprint bundle id from the template manager's globals
 * and finds the matching reward item in the preview. It uses that item's UIWidget as the button
 * widget before base setup runs. Instead of a plain button delegate, the reward item's
 * OnClickCallback is wired to OnClick through a wrapper that drops the clicked-item argument.
 * Start calls OnScreenInit, OnDestroyBase calls OnScreenDestroy, and destroy clears both
 * references.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.Ingame.Behaviours.MissionResult;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Tutorial.Flow.Bases;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    public class TutorialForgeSelectBlueprint : TutorialClickBase
    {
        private UIMissionRewardItemBehaviour m_rewardItem;
        
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxInventoryReturn);

        protected void Start()
        {
            OnScreenInit();
        }

        protected override void OnSetupInternal()
        {
            string itemBundleId = Singleton<StateManager>.Instance.TemplateManager.Globals.forgeTutorialInputBlueprintId;
            m_rewardItem = Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.GetRewardItemByBundleId(itemBundleId);
            // Both fields are assigned before base.OnSetupInternal is called, so base setup
            // already works with the preview's reward item.
            m_buttonWidget = m_rewardItem.GetComponent<UIWidget>();
            base.OnSetupInternal();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            // Cleared after base cleanup, which may still unsubscribe through
            // RemoveButtonFromEventDelegate while m_rewardItem is set.
            m_rewardItem = null;
            m_buttonWidget = null;
            OnScreenDestroy();
        }

        public override string Name { get { return "TutorialForgeSelectBlueprint"; } }

        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {
            // The passed widgets are ignored; the click comes from the reward item's own callback.
            m_rewardItem.OnClickCallback += OnClickWrapper;
        }

        private void OnClickWrapper(UIMissionRewardItemBehaviour _obj)
        {
            // Adapter: OnClickCallback supplies the clicked item, which OnClick does not take, so
            // it is dropped.
            OnClick();
        }

        protected override void RemoveButtonFromEventDelegate()
        {
            // m_rewardItem is null before setup has run or after OnDestroyBase cleared it; the
            // check skips unsubscribing then.
            if (m_rewardItem != null)
            {
                m_rewardItem.OnClickCallback -= OnClickWrapper;
            }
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
            return 7768;
        }

        public override int GetDescriptionText()
        {
            return 7769;
        }
    }
}
