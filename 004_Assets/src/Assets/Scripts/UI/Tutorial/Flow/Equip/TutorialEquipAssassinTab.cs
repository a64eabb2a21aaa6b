/*
 * Guides the player in the equip tutorial from the tab-unlock screen to the assassin selection
 * screen, using the assassin header button as the button to press. Activate looks up that button's
 * UIWidget in the menu bar header manager before base activation runs. OnDestroyBase drops the
 * reference after base cleanup. Showing uses the shared equip guide condition.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.Equip
{
    internal class TutorialEquipAssassinTab : TutorialGotoBase
    {
        /// <summary>
        /// Index reported by this step, converted once from an EFlowId when the object is built.
        /// </summary>
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);

        public TutorialEquipAssassinTab()
        {
        }

        public override void Activate()
        {
            // Resolved before calling base.Activate, so the inherited field already holds the
            // assassin header widget when base activation runs; the lookup uses the current
            // scene's menu bars.
            m_buttonWidget = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager.GetButtonByHeaderType(UIButtonHeader.EHeaderType.Assassin).GetComponent<UIWidget>();
            base.Activate();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            // Cleared after base cleanup so the destroyed step keeps no reference to a scene
            // widget.
            m_buttonWidget = null;
        }

        public override string Name { get { return "TutorialEquipAssassinTab"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideEquip(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs25Equip; }
        }

        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override EScreenID GetScreenId()
        {
            return EScreenID.TabUnlockScreen;
        }

        protected override EScreenID GetNextScreenId()
        {
            return EScreenID.AssassinSelection;
        }

        public override int GetHeaderText()
        {
            return 4299;
        }

        public override int GetDescriptionText()
        {
            return 6973;
        }
    }
}
