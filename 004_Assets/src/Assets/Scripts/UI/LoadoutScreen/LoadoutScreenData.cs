/*
 * Drives the mission details panel of the loadout screen. It refreshes when the screen activates,
 * when the mission state changes, when a new module is activated or when the selected assassin
 * changes. Each refresh hides the panel, clears it, shows a load animation and, after a short
 * quiet period, asks the server for mission info. The reply's goals are stored in
 * MissionMetaDataManager and then read back to fill in the name, main goal, flavour text,
 * challenges, modifiers and rewards, after which LoadoutScreenNavigation shows the panel again. A
 * WaitTimer merges bursts of refresh triggers into one request, and a request token lets a newer
 * request or a deactivation abandon an older one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Ingame.Behaviours.Misc;
using Assets.Scripts.UI.Loading;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor;
using UnityEngine;

namespace Assets.Scripts.UI.LoadoutScreen
{
  public class LoadoutScreenData : UIScreenChild
  {
    /// <summary>
    /// Shared by ClearAndRequestData and RequestDataAsync: while it has not run out, a waiting
    /// coroutine exists and new triggers only extend its wait.
    /// </summary>
    private readonly LoadoutScreenData.WaitTimer m_timer = new LoadoutScreenData.WaitTimer();
    [SerializeField]
    private UILabel m_MainGoal;
    [SerializeField]
    private UILabel m_MissionName;
    [SerializeField]
    private UILabel m_xpReward;
    [SerializeField]
    private UILabel m_softCurrencyReward;
    [SerializeField]
    private UIAlignmentBox m_xpAlignmentBox;
    [SerializeField]
    private UIAlignmentBox m_softAlignmentBox;
    [SerializeField]
    private UIAlignmentBox m_lootInfoAlignmentBox;
    [SerializeField]
    private UIExtendedButton m_startButton;
    [SerializeField]
    private UIObjectiveBehaviour m_challenges;
    [SerializeField]
    private UIObjectiveBehaviour m_modifiers;
    [SerializeField]
    private UITable m_missionTable;
    [SerializeField]
    private UILabel m_LongDescription;
    [SerializeField]
    private UISprite m_MissionIcon;
    [SerializeField]
    private UISprite m_MissionIconBackground;
    [SerializeField]
    private UITexture m_DistrictBanner;
    [SerializeField]
    private UISprite[] DifficultyIndicaters;
    [SerializeField]
    private UIExtendedLabel m_difficultyLabel;
    [SerializeField]
    private UIAssassinSelectionHelper m_assassinSelection;
    [SerializeField]
    private UIWidget m_loadAnimationContainer;
    public LoadoutScreenNavigation LoadoutScreenNavigation;
    private static readonly StringId s_MissionLockedId = new StringId(6112);
    /// <summary>
    /// Counts of non-hidden challenges and modifiers, written by UpdateMission and read by
    /// UpdateChallengesAndRequirements right after.
    /// </summary>
    private int m_numberOfChallenges;
    private int m_numberOfModifiers;
    /// <summary>
    /// True only for an elite contract mission; set in OnMissionDataRetrieved before UpdateMission
    /// uses it for the name and icon.
    /// </summary>
    private bool m_isElite;
    private LoadAnimationManager m_loadAnimMgr;
    private LoadAnimationManager.SLoadObjectInfo m_loadAnimInfo;
    /// <summary>
    /// Token of the request still in flight, or null; setting Abandoned on it is how a superseded
    /// or deactivated request is cancelled.
    /// </summary>
    private UIRequestToken m_currentRequestToken;

        #region Initialisation
        /// <summary>
        /// Registers the activation, deactivation and start-button handlers, which OnScreenDestroy
        /// removes again. The load animation info wraps the container widget and is reused for
        /// every add and remove pair.
        /// </summary>
        protected override void OnScreenInit()
        {
            m_loadAnimMgr = LoadAnimationManager.CreateNewInstance(transform);
            m_difficultyLabel.LocalizationKey = (StringId)868;

            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);
            EventDelegate.Add(m_startButton.onClick, OnStartClick);
            m_startButton.AllowDisabledClick = true;

            m_loadAnimInfo = new LoadAnimationManager.SLoadObjectInfo(m_loadAnimationContainer);
        }

        protected override void OnScreenDestroy()
        {
            // m_screen may already be gone at destroy time, so its delegates are removed only
            // while it still exists.
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
                EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);
            }

            EventDelegate.Remove(m_startButton.onClick, OnStartClick);
        }

        /// <summary>
        /// With hirelings unlocked, the click opens the hireling screen instead of launching;
        /// otherwise the selected mission starts right away.
        /// </summary>
        private void OnStartClick()
        {
            if(EntitlementExtensions.IsHirelingUnlocked())
            {
                UIScreenManager.Instance.ChangeScreen(EScreenID.MissionHireling, new UITweenHandle(null, null));
            }
            else
            {
                UIMissionHelper.StartCurrentSelectedMission();
            }
        }
    #endregion

    #region Updating content
    /// <summary>
    /// ResetNow returns the navigation to the briefing view before the first refresh. Each
    /// subscription below is undone in OnScreenDeActivate, and because += runs on every activation,
    /// skipping that step would stack duplicate handlers.
    /// </summary>
    private void OnScreenActivate()
        {
            LoadoutScreenNavigation.ResetNow();

            UpdateData();
            StateManager.Instance.MissionSelectionManager.OnMissionStateChanged += OnMissionStateChanged;

            EventDelegate.Add(StateManager.Instance.ProfileManager.onNewModuleActivated, OnNewModuleActivated);

            //Listen to assassin change
            UIScreenManager.Instance.SceneData.AssassinContainer.Display.OnSelectionChanged += OnAssassinChange;
        }

        private void OnScreenDeActivate()
        {
            LoadoutScreenNavigation.ResetNow();

            StateManager.Instance.MissionSelectionManager.OnMissionStateChanged -= OnMissionStateChanged;

            //Stop listening to assassin change
            UIScreenManager.Instance.SceneData.AssassinContainer.Display.OnSelectionChanged -= OnAssassinChange;
            EventDelegate.Remove(StateManager.Instance.ProfileManager.onNewModuleActivated, OnNewModuleActivated);

            // Abandoning the pending request here means a reply arriving after deactivation is not
            // treated as current.
            if (m_currentRequestToken != null)
            {
                m_currentRequestToken.Abandoned = true;
                m_currentRequestToken = null;
            }
        }

        private void OnMissionStateChanged(object[] __params)
        {
            UpdateData();
        }

        private void OnNewModuleActivated()
        {
            UpdateData();
        }

        /// <summary>
        /// Every refresh path funnels through here; Hide starts the content tweens backwards and
        /// then calls ClearAndRequestData straight away.
        /// </summary>
        private void UpdateData()
        {
            LoadoutScreenNavigation.Hide(ClearAndRequestData);
        }
        
        /// <summary>
        /// Example: a trigger at t=0 finds the timer off and starts RequestDataAsync, which arms
        /// 0.3 s. A second trigger at t=0.2 takes the else branch and re-arms from 0.2, so one
        /// request goes out after about 0.5 s instead of two.
        /// </summary>
        private void ClearAndRequestData()
        {
            ClearData();

            m_loadAnimMgr.AddLoadAnim(m_loadAnimInfo);

            if(m_timer.IsOff)
            {
                StartCoroutine(RequestDataAsync());
            }
            else
            {
                m_timer.Reset(0.3f);
            }
        }

        /// <summary>
        /// Polls every 0.05 s rather than waiting 0.3 s once, so a Reset from ClearAndRequestData
        /// during the wait pushes the request further out.
        /// </summary>
        private IEnumerator RequestDataAsync()
        {
            WaitForSeconds wait = new WaitForSeconds(0.05f);
            m_timer.Reset(0.3f);

            while(m_timer.IsOff == false)
            {
                yield return wait;
            }
            RequestData();
        }

        /// <summary>
        /// Reads the mission, assassin, campaign and heroic rank at send time, after the quiet
        /// period, so the latest selection is the one requested.
        /// </summary>
        private void RequestData()
        {
            string missionId = StateManager.Instance.MissionSelectionManager.MissionId;
            string hirelingId = string.Empty; //For now just sending in an empty string
            UIAssasinId assassinId = StateManager.Instance.ProfileManager.CurrentAssassinId;
            string campaignId = StateManager.Instance.MissionSelectionManager.CurrentSelectedMissionCampaignId;
            int rank = StateManager.Instance.MissionSelectionManager.HeroicMissionRank;
            
            if(m_currentRequestToken != null)
            {
                // this is in case another request was sent but the response did not arrived yet
                m_currentRequestToken.Abandoned = true;
                m_currentRequestToken = null;
            }

            // The lambda hands the adaptor's callback to GetMissionInfo, and
            // OnMissionDataRetrieved receives the result.
            m_currentRequestToken = UINetworkAdaptor.NetworkRequest(
                _callback =>
                StateManager.Instance.ProfileManager.GetMissionInfo(
                missionId,
                assassinId,
                hirelingId,
                campaignId,
                rank,
                _callback)
                , null
                , OnMissionDataRetrieved);
        }

        /// <summary>
        /// Hides the main goal, challenges and modifiers until the reply refills them, and sets the
        /// assassin level display and the start button from CanPlayCurrentMission.
        /// </summary>
        private void ClearData()
        {
            bool mayStart = CanPlayCurrentMission();

            m_MainGoal.gameObject.SetActive(false);
            m_challenges.SetActive(false);
            m_modifiers.SetActive(false);

            UIScreenManager.Instance.SceneData.AssassinContainer.Display.ShowAsValidLevel(mayStart);

            m_startButton.isEnabled = mayStart;
        }

        private bool CanPlayCurrentMission()
        {
            return true;
        }

        private void OnMissionDataRetrieved(System.IAsyncResult _asyncResult)
        {
            // Replies that arrive after the screen was hidden leave the content as it was; error
            // replies only remove the load animation.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            if (_asyncResult.IsError())
            {
                m_loadAnimMgr.RemoveLoadAnim(m_loadAnimInfo);
                return;
            }

            // The cast relies on a non-error reply to this request carrying a
            // GetMissionInfoResponse.
            var response = ((IAsyncDataResult<AcierProtocol.GetMissionInfoResponse>)_asyncResult).Result();
            MissionSelectionManager missionSelectionManager = StateManager.Instance.MissionSelectionManager;
            // Campaign missions are never elite; for contracts the flag comes from the selected
            // contract.
            m_isElite = !missionSelectionManager.IsSelectedMissionCampaign && missionSelectionManager.ContractMission.eliteMission;

            // Must run before SetContent, because UpdateMission and
            // UpdateChallengesAndRequirements read the goals back from MissionMetaDataManager
            // rather than from the response.
            Assets.Scripts.Mission.Mission.MissionMetaDataManager.Instance.SetMissionGoals(response.missionGoals, m_isElite);

            SetContent(response);

            // Show plays the content tweens forward and then calls OnDataVisible, which shows the
            // locked-mission message when CanPlayCurrentMission returns false.
            LoadoutScreenNavigation.Show(OnDataVisible);

            m_loadAnimMgr.RemoveLoadAnim(m_loadAnimInfo);
        }

        private void OnDataVisible()
        {
            CheckMissionLockStatus();
        }
        
        private void CheckMissionLockStatus()
        {
            if (!CanPlayCurrentMission())
            {
                ShowOnScreenMessage();
            }
        }

        private void ShowOnScreenMessage()
        {
            string locaMissionIsLocked = LocalizationManager.Instance.Get(s_MissionLockedId);
            SolraDor.Utils.Singleton<Mission.UI.UiMain>.Instance.GetSubSystemByType<Mission.HUD.UIOnScreenMessage>().ShowMessage(locaMissionIsLocked, false);
        }

        /// <summary>
        /// Fills the mission texts first, then the XP and soft currency rewards formatted as
        /// integers through the localization manager.
        /// </summary>
        private void SetContent(AcierProtocol.GetMissionInfoResponse _response)
        {
            UpdateMission();      

            AcierProtocol.MissionReward rewards = _response.missionRewardPreview;

            m_xpReward.text = LocalizationManager.Instance.GetInteger(rewards.finalXp); 
            m_softCurrencyReward.text = LocalizationManager.Instance.GetInteger(rewards.finalSc); 

            // Removing before adding keeps exactly one listener even if the last one-shot
            // registration never fired; the true flag makes it one-shot, so each SetContent
            // triggers one nested reposition.
            EventDelegate.Remove(m_lootInfoAlignmentBox.OnReposition, OnLootInfContainerReposition);
            EventDelegate.Add(m_lootInfoAlignmentBox.OnReposition, OnLootInfContainerReposition, true);

            // Repositioning the loot box fires OnLootInfContainerReposition, which then lays out
            // the XP and soft currency boxes inside it.
            m_lootInfoAlignmentBox.RepositionNow = true;
        }

        private void OnLootInfContainerReposition()
        {
            m_xpAlignmentBox.RepositionNow = true;
            m_softAlignmentBox.RepositionNow = true;
        }

        #region Updating Mission Info

        /// <summary>
        /// Any assassin change, in either direction, refetches mission info, since the request
        /// includes the assassin id.
        /// </summary>
        private void OnAssassinChange(UIAssassinRankDisplay.EDirection _eDirection)
        {
            UpdateData();
        }

        //Use mission goals data
        private void UpdateMission()
        {            
            // Hidden entries are not counted, and a null dictionary counts as zero, so the
            // matching section is switched off in UpdateChallengesAndRequirements.
            UIMissionGoals goals = Assets.Scripts.Mission.Mission.MissionMetaDataManager.Instance.MissionGoals;

            //Update amount of list in row
            m_numberOfChallenges = goals.Challenges == null ? 0 : DictionaryExtensions.Where(goals.Challenges, x => x.Hidden == false).Count();
            m_numberOfModifiers = goals.AdditionalObjectives == null ? 0 : DictionaryExtensions.Where(goals.AdditionalObjectives, x => x.Hidden == false).Count();

            UpdateChallengesAndRequirements();

            // Only the first visible objective becomes the main goal; with none, a fixed
            // placeholder text is shown.
            var visibleGoals = DictionaryExtensions.Where(goals.Objectives, x => x.Hidden == false).ToList();

            string missionName = string.Empty;
            string missionFlavorText = string.Empty;

            // Campaign missions take name, flavour text and icon from the campaign MissionInfo.
            // Contracts resolve them through their region definition, and elite contracts get
            // their name wrapped in a localized template and an elite icon.
            if (StateManager.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
            {
                AcierProtocol.MissionInfo currentMission = StateManager.Instance.MissionSelectionManager.CampaignMission;

                missionName = currentMission.LocaName();
                missionFlavorText = currentMission.LocaMissionFlavorText();
                UIMissionUtil.UpdateMissionIconByMissionObjectiveType(m_MissionIcon, currentMission.objectiveBaseType, false, m_MissionIconBackground);
            }
            else
            {
                AcierProtocol.Mission currentMission = StateManager.Instance.MissionSelectionManager.ContractMission;
                Database.RegionDefinition region = currentMission.GetRegionDefinition();

                missionName = currentMission.LocaMissionName(region);

                if (m_isElite)
                {
                    missionName = LocalizationManager.Instance.Get((StringId)8029, new StringMapper{{"elite_mission_name", missionName}});
                }

                missionFlavorText = currentMission.LocaMissionFlavorText(region);
                UIMissionUtil.UpdateMissionIconByMissionObjectiveType(m_MissionIcon, currentMission.missionKind, m_isElite, m_MissionIconBackground);
            }
           
            m_MissionName.text = missionName;
            m_MainGoal.text = visibleGoals.Count > 0 ? visibleGoals[0].Name : "<animus error>";
            m_LongDescription.text = missionFlavorText;
        }

        /// <summary>
        /// Sections with no visible entries are deactivated, but both still receive their full
        /// arrays, hidden entries included, with RepositionTable passed to SetData as the callback.
        /// </summary>
        private void UpdateChallengesAndRequirements()
        {
            bool any_challenges = m_numberOfChallenges > 0;
            bool any_modifiers = m_numberOfModifiers > 0;

            UIMissionGoals goals = Assets.Scripts.Mission.Mission.MissionMetaDataManager.Instance.MissionGoals;

            m_challenges.SetActive(any_challenges);
            m_modifiers.SetActive(any_modifiers);

            m_MainGoal.gameObject.SetActive(true);

            m_challenges.SetData(goals.Challenges.ToArray(), RepositionTable);
            m_modifiers.SetData(goals.AdditionalObjectives.ToArray(), RepositionTable, false, true);
        }

        private void RepositionTable()
        {
            m_missionTable.repositionNow = true;
        }
#endregion

        private IEnumerator LoadBanner(global::Database.UnityResource _resource)
        {
            yield return StartCoroutine(m_loadAnimMgr.BeginLoadUnityResource(_resource, new LoadAnimationManager.SLoadObjectInfo(m_DistrictBanner)));

            m_DistrictBanner.mainTexture = _resource.AccessObject<Texture>();
        }
    #endregion
    
    /// <summary>
    /// Elapsed-time check on unscaled time, so a game pause or time scale does not stretch the
    /// wait. A fresh instance has start and duration of zero, so it counts as off as soon as
    /// unscaled time is above zero.
    /// </summary>
    private class WaitTimer
    {
        float m_startTime;
        float m_duration;

        public WaitTimer()
        {
        }

        public bool IsOff
        {
            get
            {
                // Strict comparison: the timer is off only once more than the duration has passed
                // since the last Reset.
                return (Time.unscaledTime - m_startTime) > m_duration;
            }
        }

        public void Reset(float _seconds)
        {
            m_startTime = Time.unscaledTime;
            m_duration = _seconds;
        }
    }
  }
}
