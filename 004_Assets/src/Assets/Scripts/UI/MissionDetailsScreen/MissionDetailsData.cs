/*
 * Shows the details of the selected campaign or contract mission and lets the player continue to
 * hirelings or start it. On activation it reads the selection from the state manager, fills the
 * mission texts at once and sends a throttled server request. The response fills goals, experience
 * and reward slots. Several reposition counters chain the layout tables so that the scroll view is
 * reset and dragging re-enabled only after the inner tables have laid out. Event subscriptions,
 * the button delay and the pending request token are set in OnActivate and undone in OnDeactivate.
 */
using SolraDor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Ingame.Behaviours.Misc;
using Assets.Scripts.UI.Ingame.Behaviours.MissionResult;
using Assets.Scripts.UI.Loading;
using Assets.Scripts.UI.LoadoutScreen;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Screens.Generic;
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.Network;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using UnityEngine;


namespace Assets.Scripts.UI.MissionDetailsScreen
{
    public class MissionDetailsData : UIMissionSubMenuBase
    {
        /// <summary>
        /// Measures a window in unscaled time, so pausing or slowing the game through
        /// Time.timeScale does not stretch it. Before the first Reset both fields are zero, so
        /// IsOff is true as soon as any unscaled time has passed.
        /// </summary>
        private class WaitTimer
        {
            float m_startTime;
            float m_duration;
            public bool IsOff => Time.unscaledTime - m_startTime > m_duration;
            public void Reset(float _seconds)
            {
                m_startTime = Time.unscaledTime;
                m_duration = _seconds;
            }
        }

        const int NumMaxItemsRewardsInRow = 4;

        /// <summary>
        /// Seconds the primary button stays delayed after activation. The delay is cleared to 0
        /// when the mission info response arrives (error or not) and on deactivation.
        /// </summary>
        const int ContinueButtonWaitForServerDisableTime = 5;

        [SerializeField] UILabel m_MainGoal;
        [SerializeField] UILabel m_MissionName;
        [SerializeField] UILabel m_missionXPReward;
        [SerializeField] UILabel m_challengeXPReward;
        [SerializeField] UILabel m_LongDescription;
        [SerializeField] UIExtendedLabel m_missionLevel;
        /// <summary>
        /// Index 0 frames the main mission rewards and index 1 the challenge rewards;
        /// UpdateRewardItemsDisplay relies on at least two entries.
        /// </summary>
        [SerializeField] UIAlignmentBox[] m_lootInfoAlignmentBox;

        [SerializeField] UIMissionRewardItemBehaviour[] m_missionRewardItems;
        [SerializeField] UIMissionRewardItemBehaviour[] m_challengeRewardItems;

        [SerializeField] UIObjectiveBehaviour m_challenges;
        [SerializeField] UIObjectiveBehaviour m_modifiers;

        [SerializeField] UIScrollView m_scrollview;

        [SerializeField] UITable m_containerTable;
        [SerializeField] UITable m_missionTable;
        [SerializeField] UITable m_missionItemRewardsTable;
        [SerializeField] UITable m_challengeItemRewardsTable;
        [SerializeField] UISprite m_MissionIcon;

        [SerializeField] UISprite m_MissionIconBackground;

        [SerializeField] UIWidget m_loadAnimationContainer;

        [SerializeField] BBTweenAlpha m_showAnimation;

        [SerializeField] private UIMissionMessage m_missionMessage;
        [SerializeField] GameObject[] m_ChallengeGoalSeparator;

        [SerializeField] private AnimatedLineRenderer m_lineAnimation;

        [SerializeField] UICheckboxBehaviour m_mainGoalCheckbox;
        [SerializeField] UICheckboxBehaviour m_challengeGoalCheckbox;

        [SerializeField] UIWidget m_itemPowWidget;
        [SerializeField] UIExtendedLabel m_reccomendedItemPOWLabel;
        [SerializeField] UIExtendedLabel m_assassinItemPOWLabel;

        /// <summary>
        /// Captured in OnActivate before any request is made; ListType, OnTapBack, the entitlement
        /// message, the hireling choice and the reward source all branch on it.
        /// </summary>
        bool m_wasFromCampaignSubmenu;
        public bool HasCompletedMission { get; private set; }
        public bool HasCompletedMissionChallenge { get; private set; }

        /// <summary>
        /// Back navigation returns to the list the screen was opened from; the list type is that list's details sub-menu.
        /// </summary>
        public override MissionSelectionManager.EMissionMenu ListType => m_wasFromCampaignSubmenu ? MissionSelectionManager.EMissionMenu.CampaignDetails : MissionSelectionManager.EMissionMenu.ContractDetails;

        public override bool ShowBackButton => true;

        /// <summary>
        /// Number of filled slots in each reward row, recomputed for every response by
        /// UpdateRewardItemsDisplay.
        /// </summary>
        int m_numMainRewards;
        int m_numChallengeRewards;

        int m_numberOfChallenges;
        int m_numberOfModifiers;

        /// <summary>
        /// Counts layout notifications still expected before the outer container table may
        /// reposition; reset in SetContent and raised once for the goal table path and once when
        /// any reward row is shown.
        /// </summary>
        int missionContainerPositioned = 0;
        /// <summary>
        /// Counts active loot info boxes that have not yet reported a reposition; raised once per
        /// active box in UpdateRewardItemsDisplay.
        /// </summary>
        int lootRepositionCount = 0;

        /// <summary>
        /// Number of goal widgets (challenges, modifiers) whose RepositionTable callback is still
        /// outstanding.
        /// </summary>
        int challengesPositioned;

        readonly WaitTimer m_timer = new WaitTimer();
        /// <summary>
        /// Only the deferred request coroutine is kept here so a newer call can stop it; a request
        /// started while the window is open is not stored.
        /// </summary>
        private Coroutine m_requestCoroutine;
        private LocationSet m_locationSet;

        private LoadAnimationManager m_loadAnimMgr;
        private LoadAnimationManager.SLoadObjectInfo m_loadAnimInfo;
        /// <summary>
        /// Token of the newest mission info request; an older one is marked abandoned whenever a
        /// new request starts or the screen deactivates.
        /// </summary>
        private UIRequestToken m_currentRequestToken;

        public MissionDetailsNavigation MissionDetailsNavigation;

        /// <summary>
        /// Last step of the loot box chain: when every active loot info box has reported, the
        /// mission item reward table is repositioned and its completion feeds into the container
        /// counter.
        /// </summary>
        private void OnLootInfContainerReposition()
        {
            lootRepositionCount--;
            if (lootRepositionCount == 0)
            {
                m_missionItemRewardsTable.onReposition += OnMissionRewardsContainerReposition;
                m_missionItemRewardsTable.repositionNow = true;
            }
        }

        /// <summary>
        /// Called by the mission table and the mission item reward table; the outer container is
        /// repositioned only once the counter drops to zero. For example, with no goals and some
        /// rewards, the counter is 2 and the second notification triggers the container.
        /// </summary>
        private void OnMissionRewardsContainerReposition()
        {
            missionContainerPositioned--;
            if (missionContainerPositioned == 0)
            {
                m_containerTable.onReposition += OnMainContainerRepositon;
                m_containerTable.repositionNow = true;
            }
        }

        /// <summary>
        /// End of the layout chain; drag was disabled in ClearAndRequestData so the user cannot
        /// scroll a half-laid-out list.
        /// </summary>
        private void OnMainContainerRepositon()
        {
            m_scrollview.deactivateDrag = false;
            m_scrollview.ResetPosition();
        }

        /// <summary>
        /// Each goal widget calls this after laying out. The check is &lt;= 0 because the no-goal
        /// path calls it directly with a count of zero, making it -1.
        /// </summary>
        private void RepositionTable()
        {
            challengesPositioned--;
            if(challengesPositioned <= 0)
            {
                // Subscribing with += on every pass is balanced by the -= in
                // UpdateChallengesAndRequirements and OnDeactivate, so the handler is not attached
                // several times.
                m_missionTable.onReposition += OnMissionRewardsContainerReposition;
                m_missionTable.repositionNow = true;
            }
        }

        private void OnMissionDataRetrieved(IAsyncResult _asyncResult)
        {
            // The server has answered, so the continue button no longer needs the activation
            // delay, even on error.
            m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Primary).DisabledDelay = 0;

            if (_asyncResult.IsError())
            {
                // On error the load animation stays and the content stays cleared; the screen
                // manager decides how to handle the mission list.
                Singleton<UIScreenManager>.Instance.ValidateMissionListOnError();
                return;
            }
            // A late response for a hidden screen is dropped, so no layout runs while inactive.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            GetMissionInfoResponse response = ((IAsyncDataResult<GetMissionInfoResponse>)_asyncResult).Result();

            MissionSelectionManager missionSelectionManager = Singleton<StateManager>.Instance.MissionSelectionManager;
            // The hireling currency preview is stored per menu so campaign and contract selections
            // keep separate values.
            if(missionSelectionManager.IsFromCampaignMenu)
            {
                missionSelectionManager.CampaignHirelingReward = (int)response.missionRewardPreview.scFromHireling;
            }
            else
            {
                missionSelectionManager.ContractHirelingReward = (int)response.missionRewardPreview.scFromHireling;
            }

            // Only contract missions can be elite; campaign missions always pass false.
            bool isEliteMission = (!missionSelectionManager.IsSelectedMissionCampaign && missionSelectionManager.ContractMission.eliteMission);
            // Must come before SetContent, because UpdateMission reads the goals back from
            // MissionMetaDataManager.
            MissionMetaDataManager.Instance.SetMissionGoals(response.missionGoals, isEliteMission);
            SetContent(response);
            m_loadAnimMgr.RemoveLoadAnim(m_loadAnimInfo);
            m_showAnimation.StartTweenPlayForward();
        }

        public override void OnInit(EarthPinManager _earthPinManager)
        {
            base.OnInit(_earthPinManager);

            // The load animation manager is created once, under this screen's transform, and
            // reused on every activation.
            m_loadAnimMgr = LoadAnimationManager.CreateNewInstance(transform);
            m_loadAnimInfo = new LoadAnimationManager.SLoadObjectInfo(m_loadAnimationContainer);
        }

        public override void OnActivate()
        {
            base.OnActivate();

            UIExtendedButton startMissionButton = m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Primary);
            startMissionButton.DisabledDelay = ContinueButtonWaitForServerDisableTime;

            MissionDetailsNavigation.Show();
            // Stored before ClearAndRequestData, whose request path and later response handling
            // read this flag.
            m_wasFromCampaignSubmenu = Singleton<StateManager>.Instance.MissionSelectionManager.IsFromCampaignMenu;

            bool showMessage = false;
            // The entitlement message only exists for campaign missions; contract missions always
            // hide it.
            if(m_wasFromCampaignSubmenu)
            {
                MissionInfo selectedMissionInfo = Singleton<StateManager>.Instance.MissionSelectionManager.CampaignMission;
                bool hasEntitlementsForMission = selectedMissionInfo.HasCompletedMission();
                EntitlementHighlightDescription entitlementMissionDescription = selectedMissionInfo.GetEntitlementHighlightDescription();
                if (entitlementMissionDescription != null)
                {
                    // Shows the message before completion when ShowBeforeUnlock is set and after
                    // completion when ShowUnlock is set; with no description it stays hidden.
                    if (hasEntitlementsForMission && entitlementMissionDescription.ShowUnlock || !hasEntitlementsForMission && entitlementMissionDescription.ShowBeforeUnlock)
                        showMessage = true;
                }
            }

            m_missionMessage.IsVisible = showMessage;

            ClearAndRequestData();

            // Both subscriptions are removed in OnDeactivate; a new module activation triggers a
            // full refresh through the throttled request path.
            UIMissionHelper.OnMissionRequested += OnMissionRequested;
            EventDelegate.Add(Singleton<StateManager>.Instance.ProfileManager.onNewModuleActivated, OnNewModuleActivated);

            m_actionButtonBar.SetupButton(UIMissionActionButtonBar.EButtonType.Primary, StringId.UI_GUI_LEVEL_SELECT_CONTINUE, true);
            m_actionButtonBar.SetupButton(UIMissionActionButtonBar.EButtonType.Secondary, StringId.UI_GUI_SIGN_OUT_BUTTON_BACK, false);

            // Sets m_locationSet, which the earth transition on the next line and
            // SetupEarthPinConnection read.
            CreateEarthPins();
            BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager.SetEarthTransition(m_locationSet.era.GetEarthPinByEra(), true);
        }

        private void CreateEarthPins()
        {
            ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;
            // Campaign missions take the location set from the selection manager and create pins
            // only when it exists; contract missions take it from the selected mission in the
            // current heroic rank list.
            if (Singleton<StateManager>.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
            {
                CampaignCatalog.Campaign campaign = Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog.GetCampaignById(Singleton<StateManager>.Instance.MissionSelectionManager.CampaignId);

                m_locationSet = Singleton<StateManager>.Instance.MissionSelectionManager.CurrentMissionLocationSet;
                if (m_locationSet != null)
                {
                    string selectedMissionId = Singleton<StateManager>.Instance.MissionSelectionManager.MissionId;
                    MissionInfo selectedMission = campaign.GetMissionById(selectedMissionId);

					EarthPinManager.CreateRegionPinsForCampaignMissions(campaign.missions, m_locationSet, selectedMission);
                }
            }
            else
            {
                MissionCollection.RankMissions rankMissions = profileManager.CurrrentRankMissions;

                List<AcierProtocol.Mission> missions = new List<AcierProtocol.Mission>();
                rankMissions.GetMissionsByHeroicRank(ref missions);

                // Linear search for the selected mission id among the missions of the current
                // heroic rank; the first match wins.
                int missionIndex = -1;
                if (missions != null)
                {
                    for (int i = 0; i < missions.Count; i++)
                    {
                        if (missions[i].id == Singleton<StateManager>.Instance.MissionSelectionManager.MissionId)
                        {
                            missionIndex = i;
                            break;
                        }
                    }
                    m_locationSet = missions[missionIndex].locationSet;
                    EarthPinManager.CreateRegionPinsForContractMissions(missions, missionIndex);
                }
            }

            // The connecting line is stopped here and started again by SetupEarthPinConnection
            // once the pin for the selected region is found.
            m_lineAnimation.StopLineAnimation();
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();

            MissionDetailsNavigation.Hide();
            m_missionMessage.IsVisible = false;

            UIMissionHelper.OnMissionRequested -= OnMissionRequested;
            EventDelegate.Remove(Singleton<StateManager>.Instance.ProfileManager.onNewModuleActivated, OnNewModuleActivated);

            // Drops pending layout handlers so a reposition finishing after deactivation does not
            // continue the chain.
            m_missionItemRewardsTable.onReposition -= OnMissionRewardsContainerReposition;
            m_missionTable.onReposition -= OnMissionRewardsContainerReposition;

            UIExtendedButton startMissionButton = m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Primary);
            if(startMissionButton != null)
            {
                startMissionButton.DisabledDelay = 0;
            }

            // Marks the in-flight request abandoned so a later response is not tied to this
            // activation.
            if (m_currentRequestToken != null)
            {
                m_currentRequestToken.Abandoned = true;
                m_currentRequestToken = null;
            }
        }

        /// <summary>
        /// The action bar shows its updating state only while the mission request reports an error
        /// flag of true.
        /// </summary>
        void OnMissionRequested(bool _errorOccured)
        {
            m_actionButtonBar.IsUpdating = _errorOccured;
        }

        protected override void SetupEarthPinConnection()
        {
            if (m_locationSet != null)
            {
                // Contract missions use an empty appearance option; campaign missions use the
                // selected mission's region appearance option, and the pin is looked up by region
                // plus option.
                string appearanceOption = String.Empty;
                RegionDefinition region = m_locationSet.GetRegionDefinition();
                if (Singleton<StateManager>.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
                {
                    CampaignCatalog.Campaign campaign = Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog.GetCampaignById(Singleton<StateManager>.Instance.MissionSelectionManager.CampaignId);

                    string selectedMissionId = Singleton<StateManager>.Instance.MissionSelectionManager.MissionId;
                    MissionInfo selectedMission = campaign.GetMissionById(selectedMissionId);
                    appearanceOption = selectedMission.regionAppearanceOption;
                }
                EarthPinBase earthPin = EarthPinManager.GetUsedPinByEarthPinLocaKey(region, appearanceOption);
                if (earthPin != null)
                {
                    earthPin.PlayTween = false;
                    earthPin.SetTargetRegion(region, appearanceOption);
                    earthPin.IsSelected = true;
                    // Draws the line from no source to the selected pin; if no matching pin is
                    // used, nothing is highlighted.
                    m_lineAnimation.StartLineAnimation(null, earthPin);
                }
            }
        }

        override protected void OnActionButtonClicked(UIMissionActionButtonBar.EButtonType _buttontype)
        {
            // Only the primary (continue) button acts here, and only while enabled, which excludes
            // the activation delay period.
            if(_buttontype == UIMissionActionButtonBar.EButtonType.Primary)
            {
                if (m_actionButtonBar.GetButtonByType(_buttontype).isEnabled)
                {
                    bool isHirelingsAvailable = false;

                    if(EntitlementExtensions.IsHirelingUnlocked())
                    {
                        isHirelingsAvailable = true;
                        // In a campaign tutorial mission the hireling screen is skipped: the first
                        // hireling of the current assassin is chosen automatically and the mission
                        // starts directly.
                        if (m_wasFromCampaignSubmenu && Singleton<StateManager>.Instance.MissionSelectionManager.CampaignMission.IsTutorialMission())
                        {
                            isHirelingsAvailable = false;

                            UIAssasinId firstHireling = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetFirstHireling();
                            Singleton<StateManager>.Instance.ProfileManager.LastSelectedHirelingId = firstHireling;
                        }
                    }

                    if (isHirelingsAvailable)
                        GoToHirelings();
                    else
                        UIMissionHelper.StartCurrentSelectedMissionWithTutorialPopup();
                }
            }
        }

        private static void GoToHirelings()
        {
            Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.MissionHireling, new UITweenHandle(null, null));
        }

        /// <summary>
        /// Sets the sub-menu back to the mission list the screen came from and returns true.
        /// </summary>
        public override bool OnTapBack()
        {
            if (m_wasFromCampaignSubmenu)
            {
                Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType = MissionSelectionManager.EMissionMenu.CampaignMissions;
            }
            else
            {
                Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType = MissionSelectionManager.EMissionMenu.ContractMissions;
            }
            return true;
        }

        private void OnNewModuleActivated()
        {
            ClearAndRequestData();
        }

        private void ClearAndRequestData()
        {
            // Hides the content and shows the load animation before deciding whether a request can
            // start, so stale data never stays on screen while waiting.
            ClearData();

            m_loadAnimMgr.AddLoadAnim(m_loadAnimInfo);
            m_showAnimation.SetTweenToBeginning();

            m_scrollview.deactivateDrag = true;

            // Coroutines are only started while the object itself is active; when inactive the
            // screen stays cleared with the load animation shown.
            if (!gameObject.activeSelf)
            {
                return;
            }

            // Requests are throttled: a call that arrives while the 0.3 s window is still running
            // pushes the window back and replaces any waiting coroutine with one that waits for
            // the later deadline, so one request still follows.
            if (m_timer.IsOff)
            {
                // With the window closed, the coroutine's wait loop exits at once and the request
                // goes out this frame. Example: a call at 0.0 s sends immediately and opens a
                // window to 0.3 s; a call at 0.1 s moves the deadline to 0.4 s and sends then.
                StartCoroutine(RequestDataAsync());
            }
            else
            {
                m_timer.Reset(0.3f);
                if (m_requestCoroutine != null)
                    StopCoroutine(m_requestCoroutine);
                m_requestCoroutine = StartCoroutine(RequestDataAsync());
            }
        }

        IEnumerator RequestDataAsync()
        {
            // Polls every 0.05 s until the window has closed, then reopens it for 0.3 s so that
            // calls made right after this request are also deferred.
            WaitForSeconds wait = new WaitForSeconds(0.05f);
            while (!m_timer.IsOff)
            {
                yield return wait;
            }
            m_timer.Reset(0.3f);
            RequestData();
        }

        void RequestData()
        {
            string missionId = Singleton<StateManager>.Instance.MissionSelectionManager.MissionId;

            // The hireling id is always sent empty from this screen.
            string hirelingId = string.Empty;
            UIAssasinId assassinId = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId;
            string campaignId = Singleton<StateManager>.Instance.MissionSelectionManager.CurrentSelectedMissionCampaignId;
            int rank = Singleton<StateManager>.Instance.MissionSelectionManager.HeroicMissionRank;

            if (m_currentRequestToken != null)
            {
                m_currentRequestToken.Abandoned = true;
                m_currentRequestToken = null;
            }
            // Ids are captured into locals first, so the request uses the selection as it was when
            // it was made.
            m_currentRequestToken = UINetworkAdaptor.NetworkRequest(
                (AsyncCallback _asyncResult) => Singleton<StateManager>.Instance.ProfileManager.GetMissionInfo(missionId, assassinId, hirelingId, campaignId, rank, _asyncResult),
                null, 
                OnMissionDataRetrieved);

            // Name, level, description and power come from local state, so they are shown at once
            // while goals and rewards wait for the response.
            UpdateMissionText();
        }

        /// <summary>
        /// Hides every section that the response or UpdateMissionText turns on again.
        /// </summary>
        private void ClearData()
        {
            m_MissionName.gameObject.SetActive(false);
            m_missionLevel.gameObject.SetActive(false);
            m_MainGoal.gameObject.SetActive(false);
            m_challenges.SetActive(false);
            m_modifiers.SetActive(false);
            m_itemPowWidget.gameObject.SetActive(false);

            foreach (UIAlignmentBox lootInfoBox in m_lootInfoAlignmentBox)
                lootInfoBox.gameObject.SetActive(false);
            
            m_LongDescription.transform.parent.gameObject.SetActive(false);
        }

        private void SetContent(GetMissionInfoResponse _response)
        {
            MissionReward missionRewardSummary = _response.missionRewardPreview;

            // Resets the container counter and removes the handler left from an earlier response
            // before UpdateMission may count and trigger again.
            missionContainerPositioned = 0;
            m_missionItemRewardsTable.onReposition -= OnMissionRewardsContainerReposition;

            // Must run before the reward display, because UpdateChallengesAndRequirements sets the
            // completion flags that CollectItemRewards reads.
            UpdateMission();

            m_missionXPReward.text = LocalizationManager.Instance.GetInteger(missionRewardSummary.xpWithoutChallenge);
            m_missionXPReward.transform.parent.gameObject.SetActive(missionRewardSummary.xpWithoutChallenge > 0);
            // Challenge XP is the difference between final and base XP, e.g. 1500 final minus 1200
            // base shows 300; each row is hidden when its value is not positive.
            long challengeXP = missionRewardSummary.finalXp - missionRewardSummary.xpWithoutChallenge;
            m_challengeXPReward.text = LocalizationManager.Instance.GetInteger(challengeXP);
            m_challengeXPReward.transform.parent.gameObject.SetActive(challengeXP > 0);

            UpdateRewardItemsDisplay(_response);
        }

        private void UpdateRewardItemsDisplay(GetMissionInfoResponse _response)
        {
            MissionGoals.MissionGoal[] missionGoals = _response.missionGoals.missionGoals;
            MissionReward missionRewardSummary = _response.missionRewardPreview;

            m_numMainRewards = 0;
            m_numChallengeRewards = 0;

            // Main currency excludes the pickpocketing and hireling parts, e.g. 1000 base SC minus
            // 150 pickpocketing minus 100 hireling shows 750. Challenge currency is the final
            // amount minus the base amount.
            long missionResourceSC = missionRewardSummary.scWithoutChallenge - missionRewardSummary.scFromPickpocketing - missionRewardSummary.scFromHireling;
            long missionResourceHT = missionRewardSummary.htWithoutChallenge - missionRewardSummary.htFromPickpocketing - missionRewardSummary.htFromHireling;
            long challengeResourceSC = missionRewardSummary.finalSc - missionRewardSummary.scWithoutChallenge;
            long challengeResourceHT = missionRewardSummary.finalHt - missionRewardSummary.htWithoutChallenge;

            if (m_wasFromCampaignSubmenu)
            {
                var missionRewardEntry = Singleton<StateManager>.Instance.MissionSelectionManager.CampaignMission.GetMissionReward();
                // If the campaign mission has no reward mapping, both counts stay 0 and both
                // reward rows are hidden below.
                if (missionRewardEntry != null)
                {
                    CollectItemRewards(missionRewardEntry.GetCurrentRankNormalRewards(), 
                        m_missionRewardItems, missionResourceSC, missionResourceHT, ref m_numMainRewards, HasCompletedMission);

                    CollectItemRewards(missionRewardEntry.GetCurrentRankChallengesRewards(), 
                        m_challengeRewardItems, challengeResourceSC, challengeResourceHT, ref m_numChallengeRewards, HasCompletedMissionChallenge);
                }
            }
            else
            {
                bool isEliteMission = Singleton<StateManager>.Instance.MissionSelectionManager.ContractMission.eliteMission;
                int rank = Singleton<StateManager>.Instance.MissionSelectionManager.HeroicMissionRank;
                // The minimum item quality for the previews depends on the heroic rank and on
                // whether the contract is elite.
                Quality.EQuality minQuality = Singleton<StateManager>.Instance.TemplateManager.GetMinQualityForHeroicRank(rank, isEliteMission);

                BBList<LootFilter> lootFilters = new BBList<LootFilter>(Singleton<StateManager>.Instance.MissionSelectionManager.ContractMission.missionKind.GetLootFiltersForContractMissionKind());
                CollectContractItemRewards(lootFilters, m_missionRewardItems, missionResourceSC, missionResourceHT, ref m_numMainRewards, minQuality);

                // The same list is reused for the challenge row after clearing the mission kind
                // filters.
                lootFilters.Clear();

                for (int i = 0; i < missionGoals.Length; i++)
                {
                    if(missionGoals[i].goalType != EMissionGoal.Challenge)
                    {
                        continue;
                    }
                    // Only visible challenge goals that carry a loot filter of a non-unique
                    // resource type add a challenge reward preview.
                    if (missionGoals[i].lootFilter != null && !missionGoals[i].hidden && !(missionGoals[i].lootFilter.IsUniqeResourceType()))
                    {
                        lootFilters.Add(missionGoals[i].lootFilter);
                    }
                }

                CollectContractItemRewards(lootFilters, m_challengeRewardItems, challengeResourceSC, challengeResourceHT, ref m_numChallengeRewards, minQuality);
            }

            m_missionItemRewardsTable.gameObject.SetActive(m_numMainRewards > 0);
            m_lootInfoAlignmentBox[0].gameObject.SetActive(m_numMainRewards > 0);
            m_challengeItemRewardsTable.gameObject.SetActive(m_numChallengeRewards > 0);
            m_lootInfoAlignmentBox[1].gameObject.SetActive(m_numChallengeRewards > 0);
            
            // Adds one expected notification from the mission item reward table when either row is
            // shown; with no rewards, only the goal table path counts.
            if(m_numMainRewards>0 || m_numChallengeRewards >0)missionContainerPositioned ++;
            

            // Each active loot info box is counted and made to report back to
            // OnLootInfContainerReposition, which continues the chain once all have reported.
            for (int i = 0; i < m_lootInfoAlignmentBox.Length; ++i)
            {
                if (!m_lootInfoAlignmentBox[i].gameObject.activeSelf)
                {
                    continue;
                }

                ++lootRepositionCount;
                // Remove first in case it was the other one who subscribed so we don't reposition twice
                EventDelegate.Remove(m_lootInfoAlignmentBox[i].OnReposition, OnLootInfContainerReposition);

                // Add the method to make sure df we are the ones who subscribed so it's safe to add since it would not subscribe twice
                EventDelegate.Add(m_lootInfoAlignmentBox[i].OnReposition, OnLootInfContainerReposition, true);

                m_lootInfoAlignmentBox[i].RepositionNow = true;
            }
        }

        /// <summary>
        /// Fills slots in order: soft currency, social currency, then one preview per loot filter
        /// at the given quality. Extra filters are dropped once the slots are full, and the rest of
        /// the slots are hidden. Example with 4 slots, positive SC, zero HT and 5 filters: SC plus
        /// 3 filters are shown.
        /// </summary>
        private void CollectContractItemRewards(BBList<LootFilter> _rewardLootFilters, UIMissionRewardItemBehaviour[] _rewardSlots, long _scAmount, long _htAmount, ref int _rewardcount, Quality.EQuality _quality)
        {
            // The count starts at zero on every call, so the ref field always ends as the number
            // of visible slots in this row.
            _rewardcount = 0;

            CreateResourceReward(_scAmount, EResourceType.SoftCurrency, _rewardSlots, ref _rewardcount);
            CreateResourceReward(_htAmount, EResourceType.SocialCurrency, _rewardSlots, ref _rewardcount);

            for (int j = 0; j < _rewardLootFilters.Count; j++)
            {
                if (_rewardcount < _rewardSlots.Length)
                {
                    _rewardSlots[_rewardcount].UpdateRewardByGameID(_rewardLootFilters[j].GetItemDefPreview(_quality), _quality, _rewardLootFilters[j]);
                    _rewardSlots[_rewardcount].SetVisibility(true);
                    _rewardcount++;
                }
            }

            for (int i = _rewardcount; i < _rewardSlots.Length; i++)
            {

                _rewardSlots[i].SetVisibility(false);
            }
        }

        /// <summary>
        /// Same slot order as the contract version, but template items are added only while the
        /// reward has not been completed, so a completed mission shows only its currencies.
        /// </summary>
        private void CollectItemRewards(StoryMissionRewardMapping.Entry.RankEntry _rewards, UIMissionRewardItemBehaviour[] _rewardSlots, long _scAmount, long _htAmount, ref int _rewardcount, bool _hasCompleted)
        {
            _rewardcount = 0;

            CreateResourceReward(_scAmount, EResourceType.SoftCurrency, _rewardSlots, ref _rewardcount);
            CreateResourceReward(_htAmount, EResourceType.SocialCurrency, _rewardSlots, ref _rewardcount);

            if (!_hasCompleted)
            {
                for (int i = 0; i < _rewards.lootTemplates.Length; i++)
                {
                    // Templates that grant an entitlement are never shown as item slots.
                    if (_rewards.lootTemplates[i].entitlementTemplate != null)
                    {
                        continue;
                    }

                    if (_rewardcount < _rewardSlots.Length)
                    {
                        _rewardSlots[_rewardcount].UpdateRewardByTemplate(_rewards.lootTemplates[i]);
                        _rewardSlots[_rewardcount].SetVisibility(true);
                        _rewardcount = _rewardcount + 1;
                    }
                }
            }

            for (int i = _rewardcount; i < _rewardSlots.Length; i++)
            {
                _rewardSlots[i].SetVisibility(false);
            }
        }

        /// <summary>
        /// Adds nothing when the amount is zero or negative or when every slot is already used;
        /// otherwise it fills the next slot and advances the count.
        /// </summary>
        void CreateResourceReward(long _amount, EResourceType _resourceType, UIMissionRewardItemBehaviour[] _rewardSlots, ref int _rewardCount)
        {
            if(_amount <= 0 || _rewardCount >= _rewardSlots.Length)
                return;

            _rewardSlots[_rewardCount].UpdateRewardByResource(new Resource() { amount = _amount, type = _resourceType });
            _rewardSlots[_rewardCount].SetVisibility(true);
            _rewardCount++;
        }

        private void UpdateMissionText()
        {
            string missionName = String.Empty;
            string missionFlavorText = String.Empty;
            int missionLevel = 0;
            int missionRank = 0;
            // Campaign missions use their fixed difficulty as level; contract missions use the
            // assassin's level clamped to the range of the heroic rank mapping entry for the
            // mission's rank.
            if (Singleton<StateManager>.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
            {
                MissionInfo selectedMissionInfo = Singleton<StateManager>.Instance.MissionSelectionManager.CampaignMission;
                missionLevel = selectedMissionInfo.difficulty;
                missionName = selectedMissionInfo.LocaName();
                missionFlavorText = selectedMissionInfo.LocaMissionFlavorText();
                UIMissionUtil.UpdateMissionIconByMissionObjectiveType(m_MissionIcon, selectedMissionInfo.objectiveBaseType, false, m_MissionIconBackground);
                missionRank = selectedMissionInfo.rank;
            }
            else
            {
                AcierProtocol.Mission selectedMission = Singleton<StateManager>.Instance.MissionSelectionManager.ContractMission;
                missionRank = selectedMission.rank;
                missionLevel = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.level;

                // Only the first mapping entry with a matching rank is applied; with no match the
                // assassin level is used unchanged. Example: level 35 with a range of 20 to 30
                // shows 30.
                for (int i = 0; i < Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping.Length; ++i)
                {
                    HeroicRankMapping.Entry h = Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping[i];
                    if (h.rankIdx != selectedMission.rank)
                    {
                        continue;
                    }
                    if (missionLevel > h.randomMissionsScalingLevelUpper)
                    {
                        missionLevel = h.randomMissionsScalingLevelUpper;
                    }
                    else if (missionLevel < h.randomMissionsScalingLevelLower)
                    {
                        missionLevel = h.randomMissionsScalingLevelLower;
                    }
                    break;
                }

                RegionDefinition region = selectedMission.GetRegionDefinition();

                missionName = selectedMission.LocaObjectiveLang(region);
                MissionSelectionManager missionSelectionManager = Singleton<StateManager>.Instance.MissionSelectionManager;

                bool isEliteMission = (!missionSelectionManager.IsSelectedMissionCampaign && missionSelectionManager.ContractMission.eliteMission);

                // Elite contracts wrap the objective name in a localized template that receives it
                // as elite_mission_name.
                if (isEliteMission) missionName = LocalizationManager.Instance.Get(StringId.UI_CS_CONTRACT_MISSION_NAME_ELITE_MISSION, new StringMapper { { "elite_mission_name", missionName } });

                missionFlavorText = selectedMission.LocaMissionFlavorText(region);
                UIMissionUtil.UpdateMissionIconByMissionObjectiveType(m_MissionIcon, selectedMission.missionKind, isEliteMission, m_MissionIconBackground);
            }

            m_MissionName.gameObject.SetActive(!String.IsNullOrEmpty(missionName));
            m_MissionName.text = missionName;

            // The level label is hidden when the level is 0 but its text is still set.
            m_missionLevel.gameObject.SetActive(missionLevel > 0);
            m_missionLevel.SetLocalizationKey(StringId.UI_CS_CONTRACT_MISSION_LEVEL, new StringMapper{
                { "Unlock_Level", missionLevel}
            });

            m_LongDescription.text = missionFlavorText;
            m_LongDescription.transform.parent.gameObject.SetActive(!String.IsNullOrEmpty(missionFlavorText));

            // Recommended power comes from the shown level and the mission rank and is displayed
            // next to the assassin's total item power; this widget is always turned on.
            int recommendedPOW = (int)UIUtil.CalculateRecommendedItemPOW(missionLevel, missionRank);
            m_reccomendedItemPOWLabel.text = LocalizationManager.Instance.GetInteger(recommendedPOW);

            int assassinPOW = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.TotalItemPower();
            m_assassinItemPOWLabel.text = LocalizationManager.Instance.GetInteger(assassinPOW);
            m_itemPowWidget.gameObject.SetActive(true);
        }

        private void UpdateMission()
        {
            UIMissionGoals data = MissionMetaDataManager.Instance.MissionGoals;
            // Only non-hidden goals count; a null list counts as zero, and these counts decide
            // which goal widgets are shown.
            m_numberOfChallenges = data.Challenges!=null ? data.Challenges.Where(x => !x.Hidden).Count : 0;
            m_numberOfModifiers = data.AdditionalObjectives != null ? data.AdditionalObjectives.Where(x => !x.Hidden).Count : 0;

            List<UIMissionGoals.GoalData> mainGoalData = data.Objectives.Where(x => !x.Hidden);

            // Shows the first visible objective, or a fixed placeholder text when no objective is
            // visible.
            m_MainGoal.text = mainGoalData.Count > 0 ? mainGoalData[0].Name : "<animus error>";

            UpdateChallengesAndRequirements();
        }

        private void UpdateChallengesAndRequirements()
        {
            bool hasChallenges = m_numberOfChallenges > 0;
            bool hasModifiers = m_numberOfModifiers > 0;

            m_challenges.SetActive(hasChallenges);

            for (int i = 0; i < m_ChallengeGoalSeparator.Length; i++)
                m_ChallengeGoalSeparator[i].SetActive(hasChallenges);

            m_modifiers.SetActive(hasModifiers);
            m_MainGoal.gameObject.SetActive(true);

            // One pending callback per goal widget that is shown; each SetData below gets
            // RepositionTable to report when it has laid out.
            challengesPositioned = 0;

            m_missionTable.onReposition -= OnMissionRewardsContainerReposition;

            UIMissionGoals data = MissionMetaDataManager.Instance.MissionGoals;

            if (hasChallenges)
            {
                challengesPositioned ++;
                // The widgets receive the full goal arrays, hidden entries included, while
                // visibility was decided from the count of non-hidden entries.
                m_challenges.SetData(data.Challenges.ToArray(), new Action(RepositionTable), false);
            }
            if (hasModifiers)
            {
                challengesPositioned ++;
                m_modifiers.SetData(data.AdditionalObjectives.ToArray(), new Action(RepositionTable),false,true);
            }

            // Completion is only derived for campaign missions, from whether the current rank's
            // loot templates hold entitlements; contract missions always show both checkboxes
            // unchecked.
            HasCompletedMission = false;
            HasCompletedMissionChallenge = false;
            if (Singleton<StateManager>.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
            {
                var missionRewardEntry = Singleton<StateManager>.Instance.MissionSelectionManager.CampaignMission.GetMissionReward();
                if (missionRewardEntry != null)
                {
                    HasCompletedMission = missionRewardEntry.GetCurrentRankNormalRewards().lootTemplates.HasEntitlementsFomLootTemplates();
                    HasCompletedMissionChallenge = missionRewardEntry.GetCurrentRankChallengesRewards().lootTemplates.HasEntitlementsFomLootTemplates();
                }
            }

            m_mainGoalCheckbox.Checked = HasCompletedMission ? UICheckboxBehaviour.ECheckedState.Checked : UICheckboxBehaviour.ECheckedState.Unchecked;
            m_challengeGoalCheckbox.Checked = HasCompletedMissionChallenge ? UICheckboxBehaviour.ECheckedState.Checked : UICheckboxBehaviour.ECheckedState.Unchecked;

            // With no goal widgets nothing would call RepositionTable, so it is called directly
            // and the mission table's notification is counted for the container.
            if (!hasChallenges && !hasModifiers)
            {
                missionContainerPositioned++;//if no challeges -> only 1 container in parent table
                RepositionTable();
            }
        }

        /// <summary>
        /// For each goal loot, appends its inventory elements and then its resources into the
        /// challenge slots, continuing the same count across entries; a null array adds nothing.
        /// </summary>
        private void GetChallengeLoots(MissionGoalLoot[] _missionGoalLoot)
        {
            if (_missionGoalLoot != null)
            {
                for (int i = 0; i < _missionGoalLoot.Length; i++)
                {
                    MissionGoalLoot goalLoot = _missionGoalLoot[i];
                    if (goalLoot.elements != null)
                    {
                        GetInventoryElementRewards(goalLoot.elements.elements, m_challengeRewardItems, ref m_numMainRewards);
                    }
                    GetResourceRewards(goalLoot.resources, m_challengeRewardItems, ref m_numMainRewards);
                }
            }
        }

        /// <summary>
        /// Updates slots from the current count onward, one per element until the slots are full,
        /// and hides every slot after the final count. Visibility of the filled slots is not
        /// changed here.
        /// </summary>
        private void GetInventoryElementRewards(InventoryElement[] _inventoryElements, UIMissionRewardItemBehaviour[] rewardBehArr, ref int _itemsAdded)
        {
            if (_inventoryElements != null)
            {
                for (int i = 0; i < _inventoryElements.Length; i++)
                {
                    if (_itemsAdded < rewardBehArr.Length)
                    {
                        UIMissionRewardItemBehaviour element = rewardBehArr[_itemsAdded];
                        element.UpdateRewardByItem(_inventoryElements[i]);
                        _itemsAdded++;
                    }
                }
            }

            for (int i = _itemsAdded; i < rewardBehArr.Length; i++)
            {
                rewardBehArr[i].SetVisibility(false);
            }
        }

        /// <summary>
        /// Same slot filling as for inventory elements, using each template's resource; slots after
        /// the final count are hidden.
        /// </summary>
        private void GetResourceRewards(ResourceFromTemplate[] _resourceTemplates, UIMissionRewardItemBehaviour[] rewardBehArr, ref int _itemsAdded)
        {
            if (_resourceTemplates != null)
            {
                for (int i = 0; i < _resourceTemplates.Length; i++)
                {
                    if (_itemsAdded < rewardBehArr.Length)
                    {
                        UIMissionRewardItemBehaviour element = rewardBehArr[_itemsAdded];
                        element.UpdateRewardByResource(_resourceTemplates[i].resource);
                        _itemsAdded++;
                    }
                }
            }

            for (int i = _itemsAdded; i < rewardBehArr.Length; i++)
            {
                rewardBehArr[i].SetVisibility(false);
            }
        }
    }
}
