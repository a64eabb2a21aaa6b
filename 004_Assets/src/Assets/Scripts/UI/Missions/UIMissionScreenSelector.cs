/*
 * On click, picks which mission screen and sub-menu to open. The default is the Mission screen
 * with the configured menu, replaced by the last screen visited in the same campaign or contract
 * history group. If that target is already showing, it falls back to the default. The chosen
 * sub-menu is stored in the mission selection manager before the screen changes.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State.MissionManager;
using EUIScreenGroups = Assets.Scripts.UI.ScreenManager.UIScreenHistoryDetails.EUIScreenGroups;
using EMissionMenu = Assets.Scripts.UI.State.MissionManager.MissionSelectionManager.EMissionMenu;

namespace Assets.Scripts.UI.Missions
{
    public class UIMissionScreenSelector : UIScreenChanger
    {
        [UnityEngine.SerializeField]
        private EMissionMenu m_missionMenu;

        protected override void DoReactOnClick()
        {
            EMissionMenu nextMissionMenu = m_missionMenu;
            EScreenID nextScreenId = EScreenID.Mission;

            // Campaign menu types use the campaign history group; every other menu type counts as
            // contract.
            EUIScreenGroups screenGroup = UIScreenHistoryDetails.EUIScreenGroups.ContractMission;
            if(MissionSelectionManager.IsCampaignMenuType(m_missionMenu) == true)
            {
                screenGroup = UIScreenHistoryDetails.EUIScreenGroups.CampaignMission;
            }

            UIScreenManager screenManager = Singleton<UIScreenManager>.Instance;
            UIScreenHistoryDetails.ScreenHistory lastScreenOfSameGroup = screenManager.LastScreenHistory.GetLastScreenByScreenGroup(screenGroup);
            if(lastScreenOfSameGroup != null)
            {
                nextMissionMenu = lastScreenOfSameGroup.MenuType;
                nextScreenId = lastScreenOfSameGroup.ScreenId;
            }

            // Example: history points to the current screen with the current sub-menu, so
            // reopening it would change nothing, and the default Mission screen with m_missionMenu
            // is used instead.
            if(nextScreenId == screenManager.CurrentScreenId && nextMissionMenu == Singleton<Assets.Scripts.UI.State.StateManager>.Instance.MissionSelectionManager.SubMenuType)
            {
                //we reopen menu we just closed
                nextMissionMenu = m_missionMenu;
                nextScreenId = EScreenID.Mission;
            }

            Singleton<Assets.Scripts.UI.State.StateManager>.Instance.MissionSelectionManager.SubMenuType = nextMissionMenu;
            screenManager.ChangeScreen(nextScreenId, new UITweenHandle());
        }
    }
}
