/*
 * Contracts step on the tab unlock screen. It highlights the contracts header button and advances
 * the contracts category once the mission selection sub-menu becomes ContractMissions.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Tutorial.Flow;
using Assets.Scripts.UI.Tutorial;
using AcierProtocol;
using Assets.Scripts.UI.State.MissionManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Contracts
{
    internal class TutorialContractsTab : TutorialGotoMissionSubMenu
    {
        #region Fields

        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);

        #endregion

        public override void Activate()
        {
            // The header button is looked up on each activation and set before base.Activate, so
            // the highlight and blocker opening go on it.
            m_buttonWidget = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager.GetButtonByHeaderType(UIButtonHeader.EHeaderType.MissionsContracts).GetComponent<UIWidget>();

            base.Activate();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            // Drops the reference to the shared header button.
            m_buttonWidget = null;
        }

        public override string Name { get { return "TutorialContractsTab"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionDefaultCheck(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs26Contracts; }
        }

        public override STutorialFlowId Index { get { return m_index; } }

        public override EScreenID GetScreenId()
        {
            return EScreenID.TabUnlockScreen;
        }

        protected override MissionSelectionManager.EMissionMenu GetNextSubMenu()
        {
            // Only this sub-menu completes the step; other sub-menu changes are ignored.
            return MissionSelectionManager.EMissionMenu.ContractMissions;
        }

        public override int GetHeaderText()
        {
            return 7136;
        }

        public override int GetDescriptionText()
        {
            return 7137;
        }
    }
}
