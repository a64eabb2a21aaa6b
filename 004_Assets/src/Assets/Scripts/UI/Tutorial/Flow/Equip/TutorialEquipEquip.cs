/*
 * Equip-tutorial step on the inventory screen that waits for the player to equip an item from the
 * item info popup and then advances the equip category. AddActionCallback and
 * RemoveActionCallback, hooks overridden from the base, attach and detach OnEquip on the static
 * ItemInfoPopupHelper.OnEquipedItemCallback event. When the event fires, OnEquip asks the tutorial
 * manager for the next step of this step's category. OnDestroyBase detaches the handler once more
 * after base cleanup.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using SharedBaseLib.Core;
using SolraDor.Utils;
using Assets.Scripts.UI.Helpers.InfoPopup;

namespace Assets.Scripts.UI.Tutorial.Flow.Equip
{
    public class TutorialEquipEquip : TutorialInfoPopUpBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.DEPRECATEDGuideHirelingSelect);

        protected override void AddActionCallback()
        {
            ItemInfoPopupHelper.OnEquipedItemCallback += OnEquip;
        }

        protected override void RemoveActionCallback()
        {
            ItemInfoPopupHelper.OnEquipedItemCallback -= OnEquip;
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            // Detaching again on destroy keeps the static event from calling into a destroyed
            // step; removing a handler that is not attached has no effect on a C# event.
            ItemInfoPopupHelper.OnEquipedItemCallback -= OnEquip;
        }

        private void OnEquip(params object[] _params)
        {
            // Event parameters are ignored; any equip reported while subscribed requests the next
            // step of the equip category.
            SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
        }

        public override string Name { get { return "Inventory Item Equip"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideEquip(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs25Equip; }
        }

        public override EScreenID GetScreenId()
        {
            return EScreenID.InventoryScreen;
        }

        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override int GetHeaderText()
        {
           return 4299;
        }

        public override int GetDescriptionText()
        {
            return 4303;
        }
    }
}
