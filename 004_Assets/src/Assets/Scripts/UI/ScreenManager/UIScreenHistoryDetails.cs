/*
 * Remembers the last screen and mission menu shown for each mission screen group, campaign or
 * contract, so the UI can return there later. Screen changes are recorded through OnScreenChange.
 * A sub-menu change event from MissionSelectionManager records the current screen under the new
 * menu's group. GetLastScreenByScreenGroup returns the stored entry after correcting a contract
 * entry whose mission is no longer available, and FixHistoryAfterMission points both groups back
 * at the Mission screen.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
    public class UIScreenHistoryDetails
    {
        /// <summary>
        /// Keyed by the EUIScreenGroups value cast to int. Entries are created on first write and
        /// then updated in place, so a returned ScreenHistory is the stored object itself.
        /// </summary>
        private readonly Dictionary<int, ScreenHistory> m_lastScreenForScreenGroup = new Dictionary<int, ScreenHistory>();
        
        public enum EUIScreenGroups
        {
            None,
            CampaignMission,
            ContractMission
        }

        public UIScreenHistoryDetails()
        {
            // Subscribes on construction, so StateManager and its MissionSelectionManager must
            // exist before this object is created; the finalizer unsubscribes.
            Singleton<StateManager>.Instance.MissionSelectionManager.OnSubMenuChanged += OnMenuTypeChanged;
        }
        
        ~UIScreenHistoryDetails()
        {
            Singleton<StateManager>.Instance.MissionSelectionManager.OnSubMenuChanged -= OnMenuTypeChanged;
        }

        public class ScreenHistory
        {
            public EScreenID ScreenId;
            public MissionSelectionManager.EMissionMenu MenuType;
        }

        public static EUIScreenGroups GetGroupIdByMenuType(MissionSelectionManager.EMissionMenu _menuType)
        {
            // Any menu type that IsCampaignMenuType does not accept counts as the contract group.
            return MissionSelectionManager.IsCampaignMenuType(_menuType)
                ? EUIScreenGroups.CampaignMission
                : EUIScreenGroups.ContractMission;
        }


        public static EUIScreenGroups GetGroupIdByScreenId(EScreenID _screenId, MissionSelectionManager.EMissionMenu _menuType)
        {
            // Only the three mission screens belong to a group. For example, MissionHireling with
            // a campaign menu type gives CampaignMission, while any other screen gives None.
            switch (_screenId)
            {
                case EScreenID.MissionLoadout:
                case EScreenID.MissionHireling:
                case EScreenID.Mission:
                    {
                        return GetGroupIdByMenuType(_menuType);
                    }
            }
            return EUIScreenGroups.None;
        }

        public ScreenHistory GetLastScreenByScreenGroup(EUIScreenGroups _groupId)
        {
            // Returns null when the group has no entry yet.
            ScreenHistory screen = null;
            if (m_lastScreenForScreenGroup.TryGetValue((int)_groupId,out screen))
            {
                ValidateHistoryScreenId(ref screen);
            }
            
            return screen;
        }

        private void OnMenuTypeChanged(params object[] _params)
        {
            // Nothing is recorded before any screen is current.
            if (UIScreenManager.Instance.CurrentScreen == null)
            {
                return;
            }

            var menuType = Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType;
            var groupId = GetGroupIdByMenuType(menuType);

            if (!m_lastScreenForScreenGroup.ContainsKey((int)groupId))
            {
                m_lastScreenForScreenGroup[(int)groupId] = new ScreenHistory();
            }

            m_lastScreenForScreenGroup[(int)groupId].ScreenId = UIScreenManager.Instance.CurrentScreen.ScreenId;
            m_lastScreenForScreenGroup[(int)groupId].MenuType = menuType;
        }

        public void OnScreenChange(EScreenID _screenId)
        {
            // Screens outside the mission group are still recorded, under None. MenuType is left
            // as it was, which is the enum default for a new entry.
            var groupId = GetGroupIdByScreenId(_screenId, Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType);

            if (!m_lastScreenForScreenGroup.ContainsKey((int)groupId))
            {
                m_lastScreenForScreenGroup[(int)groupId] = new ScreenHistory();
            }

            m_lastScreenForScreenGroup[(int)groupId].ScreenId = _screenId;
        }

        public void FixHistoryAfterMission()
        {
            ScreenHistory screen = null;

            if (m_lastScreenForScreenGroup.TryGetValue((int)EUIScreenGroups.CampaignMission, out screen))
            {
                // A campaign entry keeps the Campaigns menu, and any other menu becomes
                // CampaignMissions; contract entries always become ContractMissions. Both groups
                // end on the Mission screen.
                bool gotoCampaigns = screen.MenuType == MissionSelectionManager.EMissionMenu.Campaigns;

                if (!gotoCampaigns)
                {
                    screen.MenuType = MissionSelectionManager.EMissionMenu.CampaignMissions;
                }

                screen.ScreenId = EScreenID.Mission;               
            }

            if (m_lastScreenForScreenGroup.TryGetValue((int)EUIScreenGroups.ContractMission, out screen))
            {
                screen.MenuType = MissionSelectionManager.EMissionMenu.ContractMissions;
                screen.ScreenId = EScreenID.Mission;
            }
        }

        private void ValidateHistoryScreenId(ref ScreenHistory _screenHistory)
        {
            switch (_screenHistory.ScreenId)
            {
                case EScreenID.MissionLoadout:
                case EScreenID.MissionHireling:
                case EScreenID.Mission:
                    // Only contract entries on a mission screen are checked. If a contract mission
                    // is selected and it is no longer among the current rank missions, the entry
                    // is reset to the Mission screen with the ContractMissions menu. This keeps
                    // the UI from returning to that mission's loadout or hireling screen.
                    if (!MissionSelectionManager.IsCampaignMenuType(_screenHistory.MenuType))
                    {
                        var contractMission = Singleton<StateManager>.Instance.MissionSelectionManager.ContractMission;
                        var rankingMissions = Singleton<StateManager>.Instance.ProfileManager.CurrrentRankMissions;
                        if (contractMission != null && rankingMissions.GetMissionByID(contractMission.id) == null)
                        {
                            _screenHistory.ScreenId = EScreenID.Mission;
                            _screenHistory.MenuType = MissionSelectionManager.EMissionMenu.ContractMissions;
                        }
                    }
                    break;
            }
        }
    }
}
