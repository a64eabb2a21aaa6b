/*
 * Equip-tutorial go-back step for the inventory screen, built on TutorialGoBackBase. It may show
 * only while the default tutorial check passes and the screen manager's current screen is the
 * inventory. Its index is converted from an EFlowId on each read instead of being cached in a
 * field.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;

namespace Assets.Scripts.UI.Tutorial.Flow.Equip
{
    internal class TutorialEquipGoBack : TutorialGoBackBase
    {
        public override bool ConditionAllowShow()
        {
            // Both parts must hold; with the && short-circuit, the current screen is not checked
            // when ConditionDefaultCheck (called with true and false) fails.
            return TutorialHelper.ConditionDefaultCheck(this, true, false) &&
                   Singleton<UIScreenManager>.Instance.CurrentScreenId == EScreenID.InventoryScreen;
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs25Equip; }
        }

        public override STutorialFlowId Index
        {
            get { return FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxLootAgain); }
        }

        public override EScreenID GetScreenId()
        {
            return EScreenID.InventoryScreen;
        }

        public override int GetHeaderText()
        {
            return 4299;
        }

        public override int GetDescriptionText()
        {
            return 4619;
        }
    }
}
