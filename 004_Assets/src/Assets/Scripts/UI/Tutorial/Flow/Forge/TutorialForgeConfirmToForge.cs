/*
 * Forge-tutorial step that highlights a popup button over the inventory screen, through
 * TutorialUIPopupBase. It supplies the highlight settings: button index 0, layer
 * Layers.UISharedLayer and sorting order 3. Its own click override does nothing, and header and
 * description use the same text, 5664. When an active step is deactivated, it resets the tutorial
 * item that TutorialForgeBuyBlueprint set on the current inventory screen's inventory handler,
 * then runs base deactivation.
 */
using SolraDor.Utils;
using System;
using AcierProtocol;
using Assets.Scripts.UI.Ingame.Helpers;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using SharedBaseLib.System;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    internal class TutorialForgeConfirmToForge : TutorialUIPopupBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.DEPRECATEDGuideMysteryBoxInfoContinue);
        
        public override string Name { get { return "TutorialForgeConfirmToForge"; } }

        public override void Deactivate()
        {
            // An inactive step skips the reset and the base deactivation.
            if (!IsActive) return;

            UIInventoryScreen inventoryScreen = Singleton<UIScreenManager>.Instance.CurrentScreen.GetComponentInChildren<UIInventoryScreen>();
            // Pairs with SetTutorialItem in TutorialForgeBuyBlueprint.Deactivate, resetting the
            // inventory handler's tutorial item before base deactivation.
            inventoryScreen.InventoryHandler.ResetTutorialItem();

            base.Deactivate();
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
            return 5664;
        }

        public override int GetDescriptionText()
        {
            return 5664;
        }

        protected override void OnClickInternal()
        {
        }

        /// <summary>
        /// Layer and sorting order together decide where the highlighted button is drawn; here the
        /// shared UI layer at order 3.
        /// </summary>
        protected override int GetHightlightLayer()
        {
            return Layers.UISharedLayer;
        }
        
        protected override int GetHightlightSortingOrder()
        {
            return 3;
        }

        protected override int GetButtonIndexToHighlight()
        {
            // Index 0 picks the first of the popup's buttons for highlighting.
            return 0;
        }
    }
}
