/*
 * Shows the missions of one campaign in a scrolling list, links the selection to earth pins and
 * the globe, and plays each mission's completion and unlock animations once. On activation,
 * UpdateCampaignList loads the campaign named in MissionSelectionManager. ValidateAnimation then
 * picks any mission still owed an animation; otherwise ValidateLastSelected picks a default
 * mission, and the list scrolls to the focus index. When that focus ends, OnFocusMissionFinished
 * gives the item animations to the tweens and starts a coroutine. The coroutine plays the main
 * animation, records progress in LocalStorage and then looks for the next pending animation. While
 * IsWaitingForAnimation is set, list rebuilds are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.HUD;
using SolraDor.Utils;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Progression;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
    using Animation = UnityEngine.Animation;
    public class UIMissionListCampaignMissions : UIMissionListBase
    {
        const string c_mainAnimationName = "MissionCampaignMain";

        static readonly StringId s_exploreId = new StringId(711);

        /// <summary>
        /// The coroutine resets this before playback and keeps waiting while it or the main
        /// animation is playing; UpdateMissionMessage stops the message animation when this is set
        /// for another mission.
        /// </summary>
        [SerializeField]
        bool m_isPlayingAnimation;
        [SerializeField]
        UIMissionMessage m_missionMessage;
        [SerializeField]
        Animation m_mainAnimation;
        [SerializeField]
        BBTweenAnimation m_unlockMissionAnimationTween;
        [SerializeField]
        BBTweenAnimation m_completeMissionAnimationTween;

        /// <summary>
        /// Indices into m_missionList of the missions whose completion and unlock animations are
        /// pending; -1 means none.
        /// </summary>
        int m_completedMissionIndexToAnimate;
        int m_unlockedMissionIndexToAnimate;
        
        /// <summary>
        /// Missions of the current campaign, in the order GetSortedMissionList gives; every index
        /// in this class points into this list.
        /// </summary>
        List<MissionInfo> m_missionList = new List<MissionInfo>();
        MissionsAtLocation[] m_missionsAtLocation;

        /// <summary>
        /// True when the newly selected mission is in the same city as the previous one;
        /// SetupEarthPinConnection reads it and flips it.
        /// </summary>
        bool m_instantShowPin;
        /// <summary>
        /// Set on each activation and cleared by the first globe setup, so only that first pin
        /// creation gets false as its last argument.
        /// </summary>
        bool m_setFocusAfterEarthTransition;

        public override MissionSelectionManager.EMissionMenu ListType
        {
            get { return MissionSelectionManager.EMissionMenu.CampaignMissions; }
        }

        public override bool ShowBackButton
        {
            get { return true; }
        }

        public override void OnInit(EarthPinManager _earthPinManager)
        {
            base.OnInit(_earthPinManager);
            m_missionMessage.IsVisible = false;
        }

        public bool IsPlayingAnimation
        {
            get { return m_isPlayingAnimation; }
        }

        public bool IsWaitingForAnimation
        {
            get; private set;
        }

        /// <summary>
        /// Null when the index is out of range, for example -1 or an index left over from a longer
        /// list.
        /// </summary>
        MissionInfo CurrentSelectedMissionInfo
        {
            get
            {
                if(CurrentSelectedIndex >= 0 && CurrentSelectedIndex < m_missionList.Count)
                {
                    return m_missionList[CurrentSelectedIndex];
                }
                return null;
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();

            m_setFocusAfterEarthTransition = true;

            // Both buttons start hidden; UpdateButtonBySelectedItem shows the primary one only
            // once an item is selected.
            m_actionButtonBar.ChangeButtonVisibility(UIMissionActionButtonBar.EButtonType.Primary, false);
            m_actionButtonBar.ChangeButtonVisibility(UIMissionActionButtonBar.EButtonType.Secondary, false);
            
            UpdateCampaignList();
            UpdateButtonBySelectedItem();
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
            m_missionList.Clear();
            if (m_missionMessage != null)
            {
                m_missionMessage.IsVisible = false;
            }
            m_missionsAtLocation = null;

            ClearMissionItemItems();

            // Clearing the flag lets the next activation rebuild the list even if an animation was
            // cut short.
            IsWaitingForAnimation = false;
        }

        /// <summary>
        /// Returns to the campaign list and reports the back tap as handled.
        /// </summary>
        public override bool OnTapBack()
        {
            Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType = MissionSelectionManager.EMissionMenu.Campaigns;
            return true;
        }

        public override void Refresh()
        {
            UpdateCampaignList();
        }

        protected override void OnActionButtonClicked(UIMissionActionButtonBar.EButtonType _type)
        {
            if(_type == UIMissionActionButtonBar.EButtonType.Primary)
            {
                // A click on a disabled primary button does nothing. Unlocked missions open the
                // details screen through MissionSelectionManager; locked ones show their lock
                // status as an on-screen message.
                if (m_actionButtonBar.GetButtonByType(_type).isEnabled)
                {
                    MissionInfo currentMissionInfo = m_missionList[CurrentSelectedIndex];

                    if(currentMissionInfo.IsUnlocked())
                    {
                        Singleton<StateManager>.Instance.MissionSelectionManager.CampaignMission = currentMissionInfo;
                        Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType = MissionSelectionManager.EMissionMenu.CampaignDetails;
                    }
                    else
                    {
                        Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(currentMissionInfo.LocaMissionLockedStatus(), false);
                    }
                }
            }
        }

        protected override void OnCurrentSelectedChanged(int _previous)
        {
            // Decides whether the pin change gets a tween. Example: going from a mission in city X
            // to another mission in city X sets the flag true, so the previous pin gets PlayTween
            // false. Going to a different city leaves it false, so the previous pin tweens. The
            // previous pin is looked up with its own region but with the current mission's
            // appearance option.
            m_instantShowPin = false;
            if (_previous >= 0 && _previous < m_missionList.Count)
            {
                MissionInfo previousMissionInfo = m_missionList[_previous];
                LocationSet previousLocation = m_missionsAtLocation.GetLocationSetFromMissionInfoId(previousMissionInfo);
                if (previousLocation != null)
                {
                    RegionDefinition regionDefinition = previousLocation.GetRegionDefinition();
                    m_instantShowPin = regionDefinition.CityIdentifier == m_currentSelected.RegionData.CityIdentifier;
                    MissionInfo currentMissionInfo = m_missionsAtLocation.GetMissionInfoFromLocationSetById(CurrentSelectedId);
                    EarthPinBase pin = EarthPinManager.GetUsedPinByEarthPinLocaKey(regionDefinition, currentMissionInfo.regionAppearanceOption);
                    if(pin != null)
                    {
                        pin.PlayTween = !m_instantShowPin;
                        pin.IsSelected = false;
                    }
                }
            }

            // The globe and pins are set up first; the message and the button then reflect the new
            // mission.
            base.OnCurrentSelectedChanged(_previous);
            UpdateMissionMessage();
            UpdateButtonBySelectedItem();
        }

        protected override void OnWraperItemUpdate(Transform _transform, int _index)
        {
            MissionInfo courantMissionInfo = m_missionList[_index];
            LocationSet courantLocation = m_missionsAtLocation.GetLocationSetFromMissionInfoId(courantMissionInfo);
            UIMissionItemCampaign item = _transform.GetComponent<UIMissionItemCampaign>();
            item.UpdateCampaignMission(m_missionList[_index], courantLocation, _index);

            // Items are matched by id, not by index, so a rebuilt list reselects the same mission;
            // every item that does not match is shown deselected at once, without a transition.
            bool isSelected = !string.IsNullOrEmpty(CurrentSelectedId) && CurrentSelectedId == item.ItemId;
            if(isSelected)
            {
                // Assigning CurrentSelected runs OnCurrentSelectedChanged, which reconnects the
                // globe for this item.
                CurrentSelected = item;
            }
            item.ChangeSelectedStatusInstantly(isSelected);
        }

        protected override void SetupEarthGlobeConnection()
        {
            if(m_missionList.Count > CurrentSelectedIndex && CurrentSelectedId != null)
            {
                LocationSet locationSet = m_missionsAtLocation.GetLocationSetFromMissionInfoId(CurrentSelectedId);
                
                //Create Pins
                if (locationSet != null)
                {
                    MissionInfo missionInSet = m_missionsAtLocation.GetMissionInfoFromLocationSetById(CurrentSelectedId);
                    // The last argument is false only on the first call after activation, because
                    // the flag is cleared right after.
                    EarthPinManager.CreateRegionPinsForCampaignMissions(m_missionsAtLocation, locationSet, missionInSet, !m_setFocusAfterEarthTransition);
                    m_setFocusAfterEarthTransition = false;
                    // The globe transition target comes from the era of the mission's location
                    // set.
                    EraExtensions.EEarthPin pin = locationSet.era.GetEarthPinByEra();
                    BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager.SetEarthTransition(pin, true);
                }
            }
        }

        protected override void SetupEarthPinConnection()
        {
            if(CurrentSelected != null)
            {
                LocationSet locationSet = m_missionsAtLocation.GetLocationSetFromMissionInfoId(CurrentSelectedId);
                MissionInfo missionInfo = m_missionsAtLocation.GetMissionInfoFromLocationSetById(CurrentSelectedId);
                EarthPinBase pin = EarthPinManager.GetUsedPinByEarthPinLocaKey(locationSet.GetRegionDefinition(), missionInfo.regionAppearanceOption);

                // Flips m_instantShowPin and uses the new value. After a same-city change (flag
                // true), the selected pin gets PlayTween false; after a change of city (flag
                // false), it gets true. This matches what OnCurrentSelectedChanged gave the
                // previous pin.
                pin.PlayTween = m_instantShowPin = !m_instantShowPin;
                pin.IsSelected = true;
                CurrentSelected.SetEarthPin(m_scrollPanel, pin);
            }
        }

        void UpdateMissionMessage()
        {
            bool hasMessage = false;
            MissionInfo missionInfo = CurrentSelectedMissionInfo;
            if(missionInfo != null)
            {
                bool isCompleted = missionInfo.HasCompletedMission();
                EntitlementHighlightDescription entitlementHightLight = missionInfo.GetEntitlementHighlightDescription();

                // A message is shown only when the highlight asks for it in the mission's current
                // state: ShowUnlock once the mission is completed, ShowBeforeUnlock before that.
                // In every other case the message is hidden.
                if (entitlementHightLight != null
                    && ((isCompleted && entitlementHightLight.ShowUnlock)
                        || (!isCompleted && entitlementHightLight.ShowBeforeUnlock)))
                {
                    if (m_isPlayingAnimation && m_completedMissionIndexToAnimate != CurrentSelectedIndex)
                    {
                        m_missionMessage.StopAnimationIfPlaying();
                    }

                    Database.LocalStorage.IMissionProgressData resourceSaveData = SolraDor.Utils.Singleton<Database.LocalStorage>.Instance.GetMissionProgressData(missionInfo.baseName);
                    // Without saved progress data, the completed message counts as not yet shown.
                    m_missionMessage.UpdateDateByEntitlement(entitlementHightLight, resourceSaveData != null ? resourceSaveData.WasCompletedShown : false, isCompleted);
                    hasMessage = true;
                }
            }

            m_missionMessage.IsVisible = hasMessage;
        }

        #region MissionItemUpdate

        void ClearMissionItemItems()
        {
            for (int i = 0; i < m_wrapperContainer.Children.Count; i++)
            {
                Transform transform = m_wrapperContainer.Children[i];
                UIMissionItemCampaign item = transform.GetComponent<UIMissionItemCampaign>();
                if (item != null)
                {
                    item.Clear();
                }
            }
        }

        #endregion

        #region Campaign Update
        void UpdateCampaignList()
        {
            // While an animation is pending the list is left as it is, so Refresh cannot rebuild
            // it in the middle of an animation.
            if (IsWaitingForAnimation)
            {
                return;
            }

            m_missionList.Clear();
            string campaignId = Singleton<StateManager>.Instance.MissionSelectionManager.CampaignId;

            CampaignCatalog.Campaign campaign = Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog.GetCampaignById(campaignId);
            m_missionsAtLocation = campaign.missions;
            campaign.GetSortedMissionList(ref m_missionList);

            // ValidateAnimation runs first: when it finds a pending animation it sets the
            // selection, and ValidateLastSelected then returns without overriding it.
            ValidateAnimation();
            ValidateLastSelected();

            m_wrapperContainer.ItemCount = m_missionList.Count;
            m_wrapperContainer.WrapScrollView.ResetPosition();
            UpdateMissionListFocus();
        }

        void UpdateMissionListFocus()
        {
            // The focus-finished handler is added as one-shot, so it runs once for each call of
            // this method.
            EventDelegate.Add(m_wrapperContainer.OnFocusFinishedEvent, OnFocusMissionFinished, true);

            int virtualIndex = CurrentSelectedIndex;
            // During an animation the list focuses ahead of the selection. Example with five
            // missions: selection 2 and no pending unlock focuses 3; a pending unlock at 3 focuses
            // 3; selection 4, the last mission, stays at 4.
            if(IsWaitingForAnimation)
            {
                int lastMission = m_missionList.Count - 1;
                if(m_unlockedMissionIndexToAnimate >= 0)
                {
                    virtualIndex = m_unlockedMissionIndexToAnimate;
                }
                else if(virtualIndex != lastMission)
                {
                    virtualIndex++;
                }
            }

            m_wrapperContainer.SetFocusOnChildByIndex(virtualIndex);   
        }

        void UpdateButtonBySelectedItem()
        {
            if (CurrentSelected == null)
            {
                return;
            }

            m_actionButtonBar.SetupButton(UIMissionActionButtonBar.EButtonType.Primary, s_exploreId, true);
        }

        void ValidateLastSelected()
        {
            // First of all, we are waiting for an animation, we don't have to validate anything
            // We also check the number of mission is greater than 0. Because we can have an empty campaign mission list. 
            // This happen if the campaign is not available and we try to force it by the site map. 
            // Nothing is suppose to happen in this case, but this is a safety.
            if (IsWaitingForAnimation || m_missionList.Count == 0)
            {
                return;
            }

            // At this point, we assume that the campaign set when accessing the campaign mission menu is the right one
            // This selection is done outside this menu
            // So we need to take care of choosing on which mission to focus on
            int missionIndexToSelect = 0;
            // Example with no id to match, on the list completed, completed, unlocked uncompleted,
            // locked. Indices 0 and 1 are taken in turn while only completed missions have been
            // seen. Index 2 replaces them and clears the flag, and the locked mission is skipped,
            // so 2 is chosen. A later unlocked but completed mission would not replace it. If no
            // mission is unlocked, index 0 stays.
            bool onlyCompletedFound = true;
            for (int i = 0; i < m_missionList.Count; i++)
            {
                MissionInfo missionInfo = m_missionList[i];
                if (missionInfo.baseName == CurrentSelectedId)
                {
                    missionIndexToSelect = i;
                    break; // Already found
                }
                else
                {
                    // Only unlocked missions can be selected
                    if (missionInfo.IsUnlocked())
                    {
                        bool hasCompleted = missionInfo.HasCompletedMission();
                        // Select the last unlocked mission not completed
                        // Or the last completed one if there is none
                        if (!hasCompleted || onlyCompletedFound)
                        {
                            onlyCompletedFound = hasCompleted;
                            missionIndexToSelect = i;
                        }
                    }
                }
            }

            // Save our selection
            CurrentSelectedId = m_missionList[missionIndexToSelect].baseName;
            // The id and index are set directly, not through CurrentSelected, so no selection
            // change handler runs here.
            CurrentSelectedIndex = missionIndexToSelect;
        }
        #endregion Campaign Update 

        #region Animations
        void ValidateAnimation()
        {
            m_completedMissionIndexToAnimate = GetCompletedMissionIndexToAnimate();
            m_unlockedMissionIndexToAnimate = GetUnlockedMissionIndexToAnimate();

            // An animation is pending when either index was found.
            IsWaitingForAnimation = m_completedMissionIndexToAnimate >= 0 || m_unlockedMissionIndexToAnimate >= 0;
            if(IsWaitingForAnimation)
            {
                // A mission that is both pending completion and pending unlock plays only its
                // unlock animation.
                if (m_completedMissionIndexToAnimate == m_unlockedMissionIndexToAnimate)
                {
                    m_completedMissionIndexToAnimate = -1;
                }

                // The selection goes to the completed mission, or to the mission just before the
                // unlocked one. Example: a pending unlock at 3 selects 2; at 0, Clamp(-1, 0, 0)
                // selects 0.
                CurrentSelectedIndex = m_completedMissionIndexToAnimate >= 0 ? m_completedMissionIndexToAnimate : Mathf.Clamp(m_unlockedMissionIndexToAnimate - 1, 0, m_unlockedMissionIndexToAnimate);
                CurrentSelectedId = m_missionList[CurrentSelectedIndex].baseName;
            }
        }

        /// <summary>
        /// Returns the child whose Index equals the given list index, or null when no child
        /// currently shows that row.
        /// </summary>
        UIMissionItemCampaign GetChildByVirtualIndex(int _virtualIndex)
        {
            if(_virtualIndex < m_missionList.Count)
            {
                for (int i = 0; i < m_wrapperContainer.Children.Count; i++)
                {
                    Transform transform = m_wrapperContainer.Children[i];
                    UIMissionItemCampaign item = transform.GetComponent<UIMissionItemCampaign>();
                    if(item != null && item.Index == _virtualIndex)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// First mission in list order that is completed but whose completion animation has not
        /// been played yet; -1 if there is none.
        /// </summary>
        int GetCompletedMissionIndexToAnimate()
        {
            for (int i = 0; i < m_missionList.Count; i++)
            {
                if (m_missionList[i].HasCompletedMission() && !m_missionList[i].HasCompletedAnimationBeenPlayed())
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// First mission in list order that is unlocked but whose unlock animation has not been
        /// played yet; -1 if there is none.
        /// </summary>
        int GetUnlockedMissionIndexToAnimate()
        {
            for (int i = 0; i < m_missionList.Count; i++)
            {
                if (m_missionList[i].IsUnlocked() && !m_missionList[i].HasUnlockAnimationBeenPlayed())
                {
                    return i;
                }
            }

            return -1;
        }
            
        void OnFocusMissionFinished()
        {
            if (!IsWaitingForAnimation)
            {
                return;
            }

            // An empty array is passed when nothing is pending or the item is not among the
            // children, so the tween gets no animation in that case.
            Animation[] completeMissionAnimation = new Animation[0];
            if (m_completedMissionIndexToAnimate >= 0)
            {
                UIMissionItemCampaign item = GetChildByVirtualIndex(m_completedMissionIndexToAnimate);
                if (item != null)
                {
                    completeMissionAnimation = new Animation[1] { item.CompleteMissionAnimation };
                }
            }

            m_completeMissionAnimationTween.SetAnimationList(completeMissionAnimation, string.Empty);
            m_missionMessage.SetupAnimation(m_completedMissionIndexToAnimate >= 0);

            Animation[] unlockedMissionAnimation = new Animation[0];
            if (m_unlockedMissionIndexToAnimate >= 0)
            {
                UIMissionItemCampaign item = GetChildByVirtualIndex(m_unlockedMissionIndexToAnimate);
                if (item != null)
                {
                    unlockedMissionAnimation = new Animation[1] { item.UnlockMissionAnimation };
                }
            }

            m_unlockMissionAnimationTween.SetAnimationList(unlockedMissionAnimation, string.Empty);
            // Coroutine to handle animation & persistance display
            StopAllCoroutines();
            StartCoroutine(OnPlayStatusUpdateAnimation());
        }

        IEnumerator OnPlayStatusUpdateAnimation()
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            // Checks once per frame until the UI flow allows progression animations to start.
            while (!UIFlowHandler.CanStartMissionProgressionAnimation)
            {
                yield return wait;
            }

            m_isPlayingAnimation = false;

            // The main animation is sampled at its start and held for one frame before it plays,
            // so the first visible frame shows the initial pose.
            m_mainAnimation.SampleAnimation(0f, c_mainAnimationName);
            yield return wait;
            m_mainAnimation.Play(c_mainAnimationName);
            m_mainAnimation.Sample();

            // Progress is written to LocalStorage right after playback starts, not after it
            // finishes.
            if (m_completedMissionIndexToAnimate >= 0)
            {
                Singleton<LocalStorage>.Instance.SetMissionProgressCompleted(m_missionList[m_completedMissionIndexToAnimate].baseName, true);
            }
            if (m_unlockedMissionIndexToAnimate >= 0)
            {
                Singleton<LocalStorage>.Instance.SetMissionProgressUnlocked(m_missionList[m_unlockedMissionIndexToAnimate].baseName, true);
            }

            // At least one frame passes before the end of playback is checked.
            do
            {
                yield return wait;
            } while (m_mainAnimation.isPlaying || m_isPlayingAnimation);

            // Each child item reloads its status so it shows the newly stored progress.
            for (int i = 0; i < m_wrapperContainer.Children.Count; i++)
            {
                Transform childTrans = m_wrapperContainer.Children[i];
                UIMissionItemCampaign child = childTrans.GetComponent<UIMissionItemCampaign>();
                if (child != null)
                {
                    child.UpdateMissionStatus();
                }
            }

            UpdateMissionMessage();
            UpdateButtonBySelectedItem();

            // If another mission still has a pending animation, refocusing adds the one-shot
            // handler again and leads back into this coroutine. Otherwise the id is cleared, so
            // ValidateLastSelected picks a default mission instead of the animated one.
            ValidateAnimation();
            if (IsWaitingForAnimation)
            {
                UpdateMissionListFocus();
            }
            else
            {                                
                CurrentSelectedId = string.Empty;
                ValidateLastSelected();
            }

            // The child now showing the selected index, if any, becomes the selected item and is
            // marked selected; the previously selected item is deselected first.
            UIMissionItemCampaign childItem = GetChildByVirtualIndex(CurrentSelectedIndex);
            if (childItem != null)
            {
                if(CurrentSelected != null && CurrentSelected != childItem)
                {
                    CurrentSelected.IsSelected = false;
                }
                CurrentSelected = childItem;
                if (CurrentSelected != null && !CurrentSelected.IsSelected)
                {
                    CurrentSelected.IsSelected = true;
                }
            }
        }
        #endregion Animations
    }
}
