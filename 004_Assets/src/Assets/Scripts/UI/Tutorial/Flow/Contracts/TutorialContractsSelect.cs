/*
 * Contracts step on the mission screen. Before base setup it selects a contract mission,
 * preferring Story and then Endless. The base setup then highlights and hooks the chosen button.
 */
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Tutorial.Flow;

namespace Assets.Scripts.UI.Tutorial.Flow.Contracts
{
    public class TutorialContractsSelect : TutorialButtonClickBase
    {
        #region Fields

        [UnityEngine.SerializeField]
        protected UIMissionListContractMissions m_listContractMissions;

        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);
        /// <summary>
        /// Tried in this order during setup.
        /// </summary>
        private readonly EMissionKind[] m_preferredMissionKinds = new EMissionKind[] { EMissionKind.Story, EMissionKind.Endless };

        #endregion

        public override string Name { get { return "TutorialContractsSelect"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionDefaultCheck(this);
        }

        protected override void OnSetupInternal()
        {
            // Stops at the first kind for which SelectMission returns true. If neither succeeds,
            // nothing is selected and setup still continues.
            for( int index = 0; index < m_preferredMissionKinds.Length; index++ )
            {	
                var success = m_listContractMissions.SelectMission(false, m_preferredMissionKinds[index]);
                if( success )
                    break;
            }

            // This runs after the selection, so the base setup sees the selected mission.
            base.OnSetupInternal();	
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs26Contracts; }
        }

        public override STutorialFlowId Index { get { return m_index; } }

        public override EScreenID GetScreenId()
        {
            return EScreenID.Mission;
        }

        public override int GetHeaderText()
        {
            return 7138;
        }

        public override int GetDescriptionText()
        {
            return 7139;
        }
    }
}
