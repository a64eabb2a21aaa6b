/*
 * Lists the contract missions of the player's current heroic rank, lets the player start the
 * selected one or pay to refresh the list, and keeps the earth pins in step with the selection.
 * When the profile's rank missions differ from the ones shown, CheckMissionListChanged waits for
 * the progression flow, fades the rows out, rebuilds the list, may show a refresh message and
 * fades the rows back in. m_isWaitingForAnimationToComplete holds off pin setup for that whole
 * sequence. On activation, an unshown pre-mission collection is displayed first, outside the
 * era-select guide tutorial, so that the switch to the new missions is animated. The refresh path
 * runs through a cost popup, a purchase allowance check and a blocking network request, and ends
 * in the same change check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Progression;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.EarlyAccess;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
    using Animation = UnityEngine.Animation;
    public class UIMissionListContractMissions : UIMissionListBase
    {
        [SerializeField]
        private BBTweenAnimation m_misisonListTweenAnimation = null;
        [SerializeField]
        private Animation m_misisonListAnimation = null;

        /// <summary>
        /// Set in OnCurrentSelectedChanged when the previous and new missions share a city, then
        /// flipped in SetupEarthPinConnection. For the same city, both pins get PlayTween false;
        /// for different cities, both get true.
        /// </summary>
        private bool m_instantShowPin = false;
        /// <summary>
        /// The rank missions currently shown; it may briefly hold the pre-mission set, and
        /// UpdateMissionsDisplayed compares it with the profile's set to decide whether to animate.
        /// </summary>
        private MissionCollection.RankMissions m_currentRankMissions = null;
        private List<AcierProtocol.Mission> m_missionList = null;
        /// <summary>
        /// True only from activation until the first globe setup, which creates pins with the focus
        /// flag false; every later setup passes true.
        /// </summary>
        private bool m_setFocusAfterEarthTransition = false;

        /// <summary>
        /// True while the list shows stale missions or is animating; Refresh and
        /// SetupEarthPinConnection skip pin work while it is set.
        /// </summary>
        private bool m_isWaitingForAnimationToComplete = false;
        /// <summary>
        /// Makes the next list rebuild in CheckMissionListChanged show the refresh message once,
        /// then it is cleared.
        /// </summary>
        private bool m_showNewMissionMessage = false;

        public override MissionSelectionManager.EMissionMenu ListType { get { return MissionSelectionManager.EMissionMenu.ContractMissions; } }
        public override bool ShowBackButton { get { return false; } }
        /// <summary>
        /// While set, back taps, action clicks, refresh and row updates are all ignored.
        /// </summary>
        public bool IsInteractionDisabled { get; set; }

        public UIMissionListContractMissions()
        {
            m_missionList = new List<AcierProtocol.Mission>();
        }

        public override void OnActivate()
        {
            // Set before base activation so the first globe setup of this activation sees it.
            m_setFocusAfterEarthTransition = true;
            base.OnActivate();

            m_misisonListTweenAnimation.enabled = false;
            m_isWaitingForAnimationToComplete = false;

            // Stops row and list animations left from an earlier activation and resets the active
            // rows' tweeners.
            ResetMissionList();

            SetupCurrentRankMissions();
            // SetupCurrentRankMissions may leave the old missions displayed; this call then sees
            // them differ from the profile's set and starts the transition animation.
            UpdateMissionsDisplayed();

            Resource[] resources = Singleton<StateManager>.Instance.TemplateManager.Globals.refreshMissionListCost.resources;
            // Array.Sort reorders the globals' cost array in place; after sorting, the first
            // entry's type sets the refresh button's resource icon.
            Array.Sort(resources, new Comparison<Resource>(UIUtil.SortResourcesByType));
            Resource resourceType = resources[0];

            m_actionButtonBar.SetupButton(
                UIMissionActionButtonBar.EButtonType.Primary,
                Localization.StringTableIds.missionsctopanel_start,
                CurrentSelected != null);

            m_actionButtonBar.SetupButton(
                UIMissionActionButtonBar.EButtonType.Secondary,
                Localization.StringTableIds.missionsctopanel_refresh,
                CurrentSelected != null, resourceType.type);
        }

        public override bool OnTapBack()
        {
            if (IsInteractionDisabled)
            {
                return false;
            }

            // Returns to the campaign list; false is returned instead while interaction is
            // disabled.
            Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType = MissionSelectionManager.EMissionMenu.Campaigns;
            return true;
        }

        public override void Refresh()
        {
            UpdateMissionsDisplayed();

            // While an animation is pending, pins are left alone; the coroutine sets them up when
            // it finishes.
            if (!m_isWaitingForAnimationToComplete)
            {
                LocationSet locationSet = m_missionList[CurrentSelectedIndex].locationSet;
                if (locationSet != null)
                {
                    EarthPinManager.CreateRegionPinsForContractMissions(m_missionList, CurrentSelectedIndex);
                }
            }
        }

        /// <summary>
        /// Refills m_missionList from the profile's current rank and selects the first mission
        /// whose won flag and kind both match. If none match, it returns false and keeps the
        /// selection, but the list has still been reloaded.
        /// </summary>
        public bool SelectMission(bool _won, EMissionKind _missionKind)
        {
            //Select a certain mission from a result and focus it in the list
            MissionCollection.RankMissions missionsForRank = Singleton<StateManager>.Instance.ProfileManager.CurrrentRankMissions;
            missionsForRank.GetMissionsByHeroicRank(ref m_missionList);

            for (int i = 0; i < m_missionList.Count; ++i)
            {
                AcierProtocol.Mission mission = m_missionList[i];
                if (mission.wasWon == _won && mission.missionKind == _missionKind)
                {
                    CurrentSelectedId = mission.id;
                    CurrentSelectedIndex = i;

                    UpdateMissionsDisplayed();

                    return true;
                }
            }

            return false;
        }

        protected override void OnActionButtonClicked(UIMissionActionButtonBar.EButtonType _type)
        {
            if (!m_actionButtonBar.GetButtonByType(_type).isEnabled)
            {
                return;
            }
            if (IsInteractionDisabled)
            {
                return;
            }

            if (_type == UIMissionActionButtonBar.EButtonType.Primary)
            {
                // CurrentSelected is cast to the contract item type; only a mission that passes
                // IsMissionValid moves on to the details menu.
                UIMissionItemContract selectedItem = (UIMissionItemContract)CurrentSelected;
                if (selectedItem.IsMissionValid())
                {//Missionstart
                    MissionSelectionManager missionSelectionManager = Singleton<StateManager>.Instance.MissionSelectionManager;
                    missionSelectionManager.ContractMission = selectedItem.MissionData;
                    missionSelectionManager.SubMenuType = MissionSelectionManager.EMissionMenu.ContractDetails;
                }
            }
            else
            {//Refresh
                OnRefreshButtonClick();
            }
        }

        protected override void OnWraperItemUpdate(Transform _transform, int _index)
        {
            // While interaction is disabled, rows are not refilled and keep their previous
            // content.
            if (IsInteractionDisabled)
            {
                return;
            }

            UIMissionItemContract item = _transform.GetComponent<UIMissionItemContract>();
            item.UpdateContractItem(m_missionList[_index], _index);
            // Rows match by id, so the highlight follows the mission rather than its position.
            bool hit = !string.IsNullOrEmpty(CurrentSelectedId) && CurrentSelectedId == item.ItemId;
            if (hit)
            {
                CurrentSelected = item;
            }
            item.ChangeSelectedStatusInstantly(hit);
        }
        protected override void OnCurrentSelectedChanged(int _previous)
        {
            m_instantShowPin = false;
            // The range check skips the pin handling when there was no valid previous index, such
            // as -1.
            if (_previous >= 0 && _previous < m_missionList.Count)
            {
                AcierProtocol.Mission previousMission = m_missionList[_previous];
                if (previousMission.locationSet != null)
                {
                    RegionDefinition regionDefinition = previousMission.locationSet.GetRegionDefinition();
                    // Compares the previous mission's city with the newly selected item's city;
                    // only a changed city lets the old pin play its tween.
                    m_instantShowPin = regionDefinition.CityIdentifier == m_currentSelected.RegionData.CityIdentifier;

                    EarthPinBase pin = EarthPinManager.GetUsedPinByEarthPinLocaKey(regionDefinition);
                    if (pin != null)
                    {
                        pin.PlayTween = !m_instantShowPin;
                        pin.IsSelected = false;
                    }
                }
            }

            // The previous pin is adjusted before the base change runs, and the buttons are shown
            // only while a row is selected.
            base.OnCurrentSelectedChanged(_previous);
            m_actionButtonBar.ChangeButtonVisibility(UIMissionActionButtonBar.EButtonType.Primary, CurrentSelected != null);
            m_actionButtonBar.ChangeButtonVisibility(UIMissionActionButtonBar.EButtonType.Secondary, CurrentSelected != null);
        }

        protected override void SetupEarthGlobeConnection()
        {
            // The count check keeps an empty list from indexing.
            if (m_missionList.Count > CurrentSelectedIndex)
            {
                EEra eraIndex = m_missionList[CurrentSelectedIndex].locationSet.era;
                // The last argument is false only on the first globe setup after activation; the
                // flag is then cleared.
                EarthPinManager.CreateRegionPinsForContractMissions(m_missionList, CurrentSelectedIndex, !m_setFocusAfterEarthTransition);
                m_setFocusAfterEarthTransition = false;

                EraExtensions.EEarthPin earthPin = eraIndex.GetEarthPinByEra();
                BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager.SetEarthTransition(earthPin, true);
            }
        }

        protected override void SetupEarthPinConnection()
        {
            // Deferred while animating; CheckMissionListChanged calls this again at its end.
            if (m_isWaitingForAnimationToComplete)
            {
                return;
            }
            if (CurrentSelected != null)
            {
                LocationSet locationSet = m_missionList[CurrentSelectedIndex].locationSet;
                RegionDefinition regionDefinition = locationSet.GetRegionDefinition();
                EarthPinBase pin = EarthPinManager.GetUsedPinByEarthPinLocaKey(regionDefinition);
                // Flips m_instantShowPin and uses the result for PlayTween, so a move within one
                // city shows the new pin without a tween.
                pin.PlayTween = m_instantShowPin = !m_instantShowPin;
                pin.IsSelected = true;

                // Attaches the selected pin to the selected row within the scroll panel.
                CurrentSelected.SetEarthPin(m_scrollPanel, pin);
            }
        }

        #region Mission UI
        /// <summary>
        /// Puts the tweeners of all active rows in their fade-out setup and stops both animation
        /// components, returning the list to a resting state.
        /// </summary>
        private void ResetMissionList()
        {
            List<Transform> wraperItems = m_wrapperContainer.Children;
            for (int i = 0; i < wraperItems.Count; ++i)
            {
                UIMissionItemContract item = wraperItems[i].GetComponent<UIMissionItemContract>();
                if (item.gameObject.activeSelf)
                {
                    item.SetupTweenersForAnimation(false);
                }
            }
            m_misisonListAnimation.Stop();

            m_misisonListTweenAnimation.IgnoreParent = true;
            m_misisonListTweenAnimation.StopAnimationIfPlaying();
        }

        /// <summary>
        /// Before the fade-out, the selected pin is returned to a tweening, unselected state and
        /// the row's line is hidden.
        /// </summary>
        private void DeselectEarthPinConnection()
        {
            if (CurrentSelected != null)
            {
                LocationSet locationSet = m_missionList[CurrentSelectedIndex].locationSet;
                RegionDefinition regionDefinition = locationSet.GetRegionDefinition();
                EarthPinBase pin = EarthPinManager.GetUsedPinByEarthPinLocaKey(regionDefinition);
                pin.PlayTween = true;
                pin.IsSelected = false;
                CurrentSelected.HideLine();
            }
        }

        /// <summary>
        /// By default shows the profile's current rank missions. Outside the era-select guide
        /// tutorial, a pre-mission collection not yet marked as shown is displayed instead and
        /// marked shown so it is used once; the waiting and message flags are set so the later
        /// change check animates to the new list.
        /// </summary>
        private void SetupCurrentRankMissions()
        {
            State.ProfileManager.ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;
            m_currentRankMissions = profileManager.CurrrentRankMissions;
            m_showNewMissionMessage = false;

            bool playingTutorial = SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatGuideEraSelect);
            if (!playingTutorial)
            {
                State.ProfileManager.LastProfileData lastProfileData = profileManager.LastProfileDataBeforeMission;
                if (lastProfileData.MissionCollection != null && lastProfileData.MissionUpdateShownToUse == false)
                {
                    m_isWaitingForAnimationToComplete = true;
                    m_showNewMissionMessage = true;
                    lastProfileData.MissionUpdateShownToUse = true;
                    m_currentRankMissions = lastProfileData.CurrrentRankMissions;
                }
            }

            //Display last profile mission until animation is complete
            UpdateMissionList();
        }

        /// <summary>
        /// Clears before the ref fill, then validates the selection before setting the row count
        /// and focus, so the focus index refers to the new list.
        /// </summary>
        private void UpdateMissionList()
        {
            m_missionList.Clear();
            m_currentRankMissions.GetMissionsByHeroicRank(ref m_missionList);

            ValidateLastSelected();

            m_wrapperContainer.ItemCount = m_missionList.Count;
            m_wrapperContainer.WrapScrollView.ResetPosition();
            m_wrapperContainer.SetFocusOnChildByIndex(CurrentSelectedIndex);
        }

        /// <summary>
        /// Keeps the id and index in step: a matching id gives its index, otherwise the first
        /// mission is selected. For missions [M1, M2] and a stale id, the id becomes M1's and the
        /// index 0. An empty list leaves both unchanged.
        /// </summary>
        private void ValidateLastSelected()
        {
            bool lastFound = false;
            for (int i = 0; i < m_missionList.Count; ++i)
            {
                if (CurrentSelectedId == m_missionList[i].id)
                {
                    CurrentSelectedIndex = i;
                    lastFound = true;
                    break;
                }
            }

            if (!lastFound && m_missionList.Count > 0)
            {
                CurrentSelectedId = m_missionList[0].id;
                CurrentSelectedIndex = 0;
            }
        }

        private void UpdateMissionsDisplayed()
        {
            // Holds the previous set for comparison; when it is null, the first call takes the
            // current set without animating.
            MissionCollection.RankMissions oldRankMissions = m_currentRankMissions;

            State.ProfileManager.ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;
            m_currentRankMissions = profileManager.CurrrentRankMissions;
            // Only m_currentRankMissions is replaced here; m_missionList keeps the old missions
            // until the coroutine rebuilds it after the fade-out.
            bool listChanged = oldRankMissions != null && !m_currentRankMissions.IsEqual(oldRankMissions);

            if (listChanged)
            {
                //Mission list has a new generation or validation upadted an existing list, we need an animation
                StopCoroutine("CheckMissionListChanged");
                StartCoroutine("CheckMissionListChanged");
            }
        }

        private void OnRefreshButtonClick()
        {
            if (IsInteractionDisabled)
            {
                return;
            }

            // Sorts the globals' cost array in place and charges its first entry, the same
            // resource shown on the refresh button.
            Resource[] resources = Singleton<StateManager>.Instance.TemplateManager.Globals.refreshMissionListCost.resources;
            Array.Sort(resources, new Comparison<Resource>(UIUtil.SortResourcesByType));
            Resource cost = resources[0];

            UserProfile userProfile = Singleton<StateManager>.Instance.ProfileManager.Profile;
            List<UIPopupResourcesContent.ResourceConfiguration> resourcesCost = new List<UIPopupResourcesContent.ResourceConfiguration>()
                {
                    new UIPopupResourcesContent.ResourceConfiguration()
                    {
                        // Evaluated once when the popup opens and not updated while it stays open.
                        HasEnoughResources = userProfile.HasEnoughResources(cost),
                        Resource = cost
                    },
                };

            PopUpButtonConfiguration[] buttonsConfig = new PopUpButtonConfiguration[]
            {
                    // Only button
                    UIBuyHelper.CreateResourceCostButton(resourcesCost[0], 
                                                         StringTableIds.resource_buybutton,
                                                         () => 
                                                         {
                                                             // The refresh request starts only after the
                                                             // allowance check calls
                                                             // RefreshMissionListAfterAllowanceCheck.
                                                             UIBuyHelper.DetermineAllowPurches(cost, RefreshMissionListAfterAllowanceCheck);
                                                         })
            };

            // The description fills mission_refresh_cost with the cost amount, and the close
            // button hides the popup without refreshing.
            PopUpConfiguration config = new PopUpConfiguration()
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () =>
                {
                    Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                },
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = LocalizationManager.Instance.Get(StringTableIds.missionlist_refreshscreen_heading),
                Buttons = buttonsConfig,
                Data = new EarlyAccessContent.EarlyAccessData()
                {
                    ShowResources = false,
                    ShowModifier = false,
                    RewardIncreaseFactor = 0.0f,
                    ResourcesCost = resourcesCost,
                    ResourceSymbolAdditive = false,
                    Description = LocalizationManager.Instance.Get(StringTableIds.missionlist_refreshscreen_description, new StringMapper()
                    {
                        { "mission_refresh_cost", cost.amount }
                    })
                }
            };
            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
        }

        private void RefreshMissionListAfterAllowanceCheck()
        {
            // The rank is read once before the blocking request starts.
            int rank = Singleton<StateManager>.Instance.MissionSelectionManager.HeroicMissionRank;
            AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_refresh);
            Network.UINetworkAdaptor.BlockedNetworkRequest(
            _asyncResult =>
            {
                Singleton<StateManager>.Instance.ProfileManager.RefreshMissionList(
                        Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId,
                        rank,
                        _asyncResult);
            },
            null,
            _result =>
            {
                // On success, the popup closes and UpdateMissionsDisplayed finds the new set and
                // animates it in with the message; on error, nothing changes here and the popup
                // stays open.
                if (!_result.IsError())
                {
                    Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                    m_showNewMissionMessage = true;
                    UpdateMissionsDisplayed();
                }
            });
        }

        private IEnumerator CheckMissionListChanged()
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            // Waits frame by frame until the progression flow allows the animation to start.
            while (!UIFlowHandler.CanStartMissionProgressionAnimation)
            {
                yield return wait;
            }

            // The flag is already set when activation showed old missions or an earlier run was
            // stopped mid-way; resetting puts the rows back to a resting state before fading out.
            if (m_isWaitingForAnimationToComplete)
            {
                //reset to last missions for animation
                ResetMissionList();
            }

            m_isWaitingForAnimationToComplete = true;
            DeselectEarthPinConnection();


            //Fade-out animation
            PlayFadeOut();

            while (IsAnimationPlaying())
            {
                yield return wait;
            }

            //Update entries
            UpdateMissionList();
            if (m_showNewMissionMessage)
            {
                SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringTableIds.missionlist_refreshmissions_infomessage),
                                                                                               true);
                m_showNewMissionMessage = false;
            }

            //Fade-in animation
            PlayFadeIn();

            while (IsAnimationPlaying())
            {
                yield return wait;
            }

            // Clearing the flag before pin setup is required, since SetupEarthPinConnection
            // returns early while it is set.
            m_isWaitingForAnimationToComplete = false;
            SetupEarthPinConnection();
        }

        private bool IsAnimationPlaying()
        {
            // The sequence counts as playing while either the tween list or the list animation is
            // running.
            return m_misisonListTweenAnimation.IsAnimating || m_misisonListAnimation.isPlaying;
        }

        /// <summary>
        /// The context menu attribute lets this fade run from the component's menu in the Unity
        /// editor.
        /// </summary>
        [ContextMenu("PlayFadeOut")]
        private void PlayFadeOut()
        {
            SetupAnimation(false);
        }

        [ContextMenu("PlayFadeIn")]
        private void PlayFadeIn()
        {
            SetupAnimation(true);
        }

        /// <summary>
        /// Collects the refresh animation of each active row after setting up its tweeners for the
        /// given direction, hands them to the tween animation under the matching clip name, then
        /// plays the list animation. Inactive rows are skipped.
        /// </summary>
        public void SetupAnimation(bool _fadeIn)
        {
            List<Transform> wraperItems = m_wrapperContainer.Children;
            List<Animation> animations = new List<Animation>();

            for (int i = 0; i < wraperItems.Count; ++i)
            {
                UIMissionItemContract item = wraperItems[i].GetComponent<UIMissionItemContract>();
                if (item.gameObject.activeSelf)
                {
                    item.SetupTweenersForAnimation(_fadeIn);
                    animations.Add(item.RefreshAnimation);
                }
            }

            m_misisonListTweenAnimation.SetAnimationList(animations.ToArray(), _fadeIn ? "MissionContractFadeIn" : "MissionContractFadeOut");
            m_misisonListAnimation.Play();
        }
        #endregion
    }
}
