/*
 * Holds the mission screen's selection state: which sub menu is open, the selected campaign
 * mission or contract mission, the heroic rank and missions set aside during a tutorial. The sub
 * menu type decides which selection counts as current: IsCampaignMenuType puts three menu values
 * on the campaign side and the rest on the contract side. Property setters raise the
 * SimpleDelegate events, while Clear, the tutorial helpers and FixMissionScreenOnClear write the
 * fields directly without raising any.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Interfaces;
using SharedBaseLib.Core;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.State.MissionManager {
    using Mission = AcierProtocol.Mission;

    public class MissionSelectionManager : IValidated
    {

        #region Enums
        /// <summary>
        /// Campaigns, CampaignMissions and CampaignDetails count as campaign menus;
        /// ContractMissions and ContractDetails count as contract menus.
        /// </summary>
        public enum EMissionMenu {
            Campaigns,
            CampaignMissions,
            ContractMissions,
            CampaignDetails,
            ContractDetails,
        }
        #endregion
        #region Public Variables

        /// <summary>
        /// All three events are created in the constructor, so they are non-null unless reassigned.
        /// </summary>
        public SimpleDelegate OnRankChanged;

        public SimpleDelegate OnMissionStateChanged;

        public SimpleDelegate OnSubMenuChanged;
        #endregion

        #region Private Variables

        private string m_campaignId = string.Empty;

        private EMissionMenu m_subMenuType = EMissionMenu.Campaigns;

        /// <summary>
        /// Only ContractHeroicMissionRank reads this value; the campaign side always reports 0.
        /// </summary>
        private int m_heroicMissionRank;

        private MissionInfo m_campaignMission;

        private Mission m_contractMission;

        public string FirstContractAtStartup {
            get;
            set;
        }
        #endregion

        #region Public Variables
        public int CampaignHirelingReward = 0;

        public int ContractHirelingReward = 0;
        #endregion

        public MissionSelectionManager() {
            ContractMissionAfterTutorial = null;
            CampaignMissionAfterTutorial = null;
            OnRankChanged = new SimpleDelegate(this, new System.Type[0]);
            OnMissionStateChanged = new SimpleDelegate(this, new System.Type[0]);
            OnSubMenuChanged = new SimpleDelegate(this, new System.Type[0]);
        }

        #region Getters/Setters

        /// <summary>
        /// The getter yields 0 while a campaign menu is open and the stored rank otherwise. So
        /// after setting 3 in campaign mode, reading returns 0 until the menu switches to
        /// contracts.
        /// </summary>
        public int HeroicMissionRank {
            get {
                if(IsSelectedMissionCampaign) {
                    return CampaignHeroicMissionRank;
                }
              return ContractHeroicMissionRank;
            }
            set {
                // Equal values return early, so neither event fires when the rank does not change.
                if(value == m_heroicMissionRank)
                    return;

                m_heroicMissionRank = value;
                if (OnMissionStateChanged != null)
                    OnMissionStateChanged.Trigger();

                if(OnRankChanged != null)
                    OnRankChanged.Trigger();
            }
        }

        public int CampaignHeroicMissionRank {
            get {
                return 0;
            }
        }

        public int ContractHeroicMissionRank
        {
            get
            {
                return m_heroicMissionRank;
            }
        }
        public bool IsSelectedMissionCampaign {
            get {
                 return IsCampaignMenuType(m_subMenuType);
            }
        }

        public string CurrentSelectedMissionCampaignId {
            get {
                if(IsSelectedMissionCampaign) {
                    // Requires m_campaignMission to be set while a campaign menu is open, because
                    // baseName is read without a null check; an unknown campaign yields an empty
                    // string.
                    CampaignCatalog.Campaign campaign = Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog.GetCampaignByMissionId(m_campaignMission.baseName);
                    if(campaign != null) {
                        return campaign.id;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The campaign branch needs m_campaignMission and the contract branch needs
        /// m_contractMission; neither is null-checked.
        /// </summary>
        public LocationSet CurrentMissionLocationSet {
            get {
                if(IsCampaignMenuType(m_subMenuType)) {
                    return Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog.GetLocationByMissionInfo(m_campaignMission.baseName);
                }

                return m_contractMission.locationSet;
            }
        }

        /// <summary>
        /// Unlike the properties above, this checks for null and returns an empty string when
        /// nothing of the current kind is selected.
        /// </summary>
        public string MissionId {
            get {
                if(IsCampaignMenuType(m_subMenuType)) {
                    if(m_campaignMission != null)
                        return m_campaignMission.baseName;
                }
                else if(m_contractMission != null)
                    return m_contractMission.id;

                return string.Empty;
            }
        }

       
        public bool IsFromCampaignMenu {
            get;
            private set;
        }

        public EMissionMenu SubMenuType {
            get {
                return m_subMenuType;
            }
            // IsFromCampaignMenu is updated before the field, and both events fire even when the
            // value is unchanged.
            set {
                IsFromCampaignMenu = IsCampaignMenuType(value);
                m_subMenuType = value;
                OnMissionStateChanged.Trigger();
                OnSubMenuChanged.Trigger();
            }
        }

        public string CampaignId {
            get {
                return m_campaignId;
            }
            set {
                m_campaignId = value;
                OnMissionStateChanged.Trigger();
            }
        }

        #endregion

        public bool HaveMissionAfterTutorial {
            get {
                return CampaignMissionAfterTutorial != null || ContractMissionAfterTutorial != null;
            }
        }

        public MissionInfo CampaignMissionAfterTutorial {
            get;
            private set;
        }

        public Mission ContractMissionAfterTutorial {
            get;
            private set;
        }

        public MissionInfo CampaignMission {
            get {
                return m_campaignMission;
            }
            set {
                // A non-null campaign mission moves a contract menu to CampaignMissions. This
                // changes m_subMenuType directly, so OnSubMenuChanged does not fire and
                // IsFromCampaignMenu is not updated; null leaves the menu as is.
                if(value != null) {
                    if(!IsCampaignMenuType(m_subMenuType))
                        m_subMenuType = EMissionMenu.CampaignMissions;
                }

                m_campaignMission = value;
                if (OnMissionStateChanged != null)
                    OnMissionStateChanged.Trigger();
            }
        }

        public Mission ContractMission {
            get {
                return m_contractMission;
            }
            set {
                // Mirrors the campaign setter: a non-null contract moves a campaign menu to
                // ContractMissions without raising OnSubMenuChanged.
                if(value != null) {
                    if(IsCampaignMenuType(m_subMenuType))
                        m_subMenuType = EMissionMenu.ContractMissions;
                }

                m_contractMission = value;
                OnMissionStateChanged.Trigger();
            }
        }

        public bool Valid {
            get {
                // True when a mission of the current kind is selected.
                if(IsCampaignMenuType(m_subMenuType))
                    return m_campaignMission != null;
                else
                    return m_contractMission != null;
            }
        }

        #region Public Functions

        public bool IsCurrentMissionValid() {           
            // Campaign selections always pass. A contract passes only if it is set and its id is
            // still in ProfileManager's current rank missions.
            if (!IsCampaignMenuType(m_subMenuType)) {
                MissionCollection.RankMissions missions = Singleton<StateManager>.Instance.ProfileManager.CurrrentRankMissions;
                return ContractMission != null && missions.GetMissionByID(ContractMission.id) != null;
            }
            else
                return true;
        }

        public void Init() {

            // Skipped when the network is disabled. The rank is assigned through the property, so
            // the events fire if it changes.
            if(Main.Instance.IsNetworkEnabled) {
                HeroicMissionRank = Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping.GetHighestGrantedRankIndex();
                FirstContractAtStartup = Singleton<StateManager>.Instance.ProfileManager.Profile.missionCollection.GetFirstAvailableMissionFromCollection();
            }
        }

        public static bool IsCampaignMenuType(EMissionMenu _type) {
            return _type == EMissionMenu.CampaignMissions || _type == EMissionMenu.Campaigns || _type == EMissionMenu.CampaignDetails;
        }

        /// <summary>
        /// Resets only the mission selections; menu type, campaign id and rank stay, and no events
        /// fire.
        /// </summary>
        public void Clear() {
            m_campaignMission = null;
            m_contractMission = null;
            CampaignMissionAfterTutorial = null;
            ContractMissionAfterTutorial = null;
        }

        public void FixMissionScreenOnClear() {
            // Uses the menu type of the StateManager singleton's selection manager rather than
            // this instance's. It restores the menu type from the last screen history entry in
            // that group, if there is one, without raising events.
            var groupId = Assets.Scripts.UI.ScreenManager.UIScreenHistoryDetails.GetGroupIdByMenuType(Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType);
            var screenHistory = Singleton<UIScreenManager>.Instance.LastScreenHistory.GetLastScreenByScreenGroup(groupId);
            if(screenHistory != null) {
                m_subMenuType = screenHistory.MenuType;
            }
        }

        public void ClearMissionAfterTutorial() {
            CampaignMissionAfterTutorial = null;
            ContractMissionAfterTutorial = null;
        }

        public void SetCampaignMissionTutorialMisison(MissionInfo _tutorialMisison) {
            // The current campaign mission is saved to CampaignMissionAfterTutorial before the
            // tutorial mission replaces it; no events fire.
            CampaignMissionAfterTutorial = CampaignMission;
            m_campaignMission = _tutorialMisison;
        }

        public void SetContractMissionTutorialMisison(MissionInfo _tutorialMisison) {
            ContractMissionAfterTutorial = ContractMission;
            // Forces a campaign menu so the tutorial mission becomes the current selection, while
            // the saved contract waits in ContractMissionAfterTutorial.
            m_subMenuType = EMissionMenu.CampaignDetails;
            m_campaignMission = _tutorialMisison;
        }

        #endregion
    }
}
