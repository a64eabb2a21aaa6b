/*
 * Contracts step on the tab unlock screen. It waits for the contracts tab unlock change to finish,
 * using the logic in TutorialTabUnlockBase.
 */
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Tutorial.Flow;
using Assets.Scripts.UI.Tutorial;

namespace Assets.Scripts.UI.Tutorial.Flow.Contracts
{
    internal class TutorialContractsTabUnlock : TutorialTabUnlockBase
    {
        #region Fields

        /// <summary>
        /// Flow id built once per instance from the enum value and exposed through Index.
        /// </summary>
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);

        #endregion

        public override string Name { get { return "TutorialContractsTabUnlock"; } }

        public override bool ConditionAllowShow()
        {
            // Uses the default tutorial check, unlike the codex steps' tab condition.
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
    }
}
