/*
 * Shows the campaign catalog as a sorted, scrolling list on the mission screen and keeps one
 * campaign selected, tracked by both id and index. Activation releases leftover pins, subscribes
 * to profile updates, applies any pending startup id, then rebuilds the list and relabels the
 * primary button; deactivation undoes the subscription and clears the globe pin. Each row update
 * fills an item from m_campaigns by index and highlights the row whose id matches the selection.
 * The primary button opens the campaign's mission list for an unlocked campaign, or an unlock
 * preview for a locked one, and the selected campaign's era drives the earth globe transition and
 * pin target.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using AcierProtocol;
using static AcierProtocol.CampaignCatalog;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
    public class UIMissionListCampaigns : UIMissionListBase
    {
        /// <summary>
        /// Filled only by UpdateCampaignList; its indices are the row indices passed to
        /// OnWraperItemUpdate and the range that CurrentSelectedIndex must stay in.
        /// </summary>
        private List<AcierProtocol.CampaignCatalog.Campaign> m_campaigns;

        /// <summary>
        /// Static, so it survives screen changes: OpenAndSelectCampaignsItem sets it and OnActivate
        /// reads it. Nothing here resets it, so later activations keep preselecting the same id
        /// until it is replaced.
        /// </summary>
        public static string SelectIdOnStartUp = string.Empty;

        /// <summary>
        /// Sets the sub menu and the startup id before any screen change, so the id is already in
        /// place when the list activates; if the mission screen is already showing, no screen
        /// change is requested.
        /// </summary>
        public static void OpenAndSelectCampaignsItem(AcierProtocol.CampaignCatalog.Campaign _campaign)
        {
            Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType = MissionSelectionManager.EMissionMenu.Campaigns;
            SelectIdOnStartUp = _campaign.id;
            if (Singleton<UIScreenManager>.Instance.CurrentScreenId != EScreenID.Mission)
            {
                Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.Mission, new UITweenHandle());
            }
        }

        public override MissionSelectionManager.EMissionMenu ListType
        {
            get
            {
                return MissionSelectionManager.EMissionMenu.Campaigns;
            }
        }

        public UIMissionListCampaigns()
        {
            m_campaigns = new List<AcierProtocol.CampaignCatalog.Campaign>();
        }

        public override void OnActivate()
        {
            EarthPinManager.ReleaseObjects();
            base.OnActivate();

            // Paired with the removal in OnDeactivate so repeated activations do not stack the
            // handler.
            Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate += OnProfileUpdate;

            // An empty startup id keeps the current selection; either way, ValidateLastSelected in
            // UpdateCampaignList maps the id to an index or falls back to the first campaign.
            if (!string.IsNullOrEmpty(SelectIdOnStartUp))
            {
                CurrentSelectedId = SelectIdOnStartUp;
            }

            UpdateCampaignList();
            // Runs after UpdateCampaignList because the label depends on the campaign at the
            // freshly validated CurrentSelectedIndex.
            UpdateActionButton();
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
            Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate -= OnProfileUpdate;
            if (BehaviourSingleton<EnvironmentBridgeMain>.IsInitialized)
            {
                // Clearing UIPin makes the next SetupEarthGlobeConnection take a new pin from
                // EarthPinManager.
                BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthSpinManager.UIPin = null;
            }

            if (EarthPinManager != null)
            {
                EarthPinManager.ReleaseObjects();
            }
        }

        public override void Refresh()
        {
            UpdateCampaignList();
        }

        protected override void OnActionButtonClicked(UIMissionActionButtonBar.EButtonType _type)
        {
            // UpdateActionButton enables the primary button only when a row is selected, so this
            // check also keeps the list index below from being used with no selection.
            if (!m_actionButtonBar.GetButtonByType(_type).isEnabled)
            {
                return;
            }

            if (_type == UIMissionActionButtonBar.EButtonType.Primary)
            {
                AcierProtocol.CampaignCatalog.Campaign campaign = m_campaigns[CurrentSelectedIndex];
                if (campaign.IsCampaignUnlocked())
                {
                    MissionSelectionManager missionSelectionManager = Singleton<StateManager>.Instance.MissionSelectionManager;
                    missionSelectionManager.CampaignId = CurrentSelectedId;
                    missionSelectionManager.SubMenuType = MissionSelectionManager.EMissionMenu.CampaignMissions;
                }
                else
                {
                    // A locked campaign opens the unlock preview instead of entering its missions.
                    Singleton<UIScreenManager>.Instance.SceneData.UnlockMissionBundlePreview.OpenPreviewByEvent(campaign);
                }
            }
        }

        protected override void OnWraperItemUpdate(Transform _transform, int _index)
        {
            UIMissionItemCampaigns item = _transform.GetComponent<UIMissionItemCampaigns>();
            item.UpdateCampaignData(m_campaigns[_index], _index);
            // Rows match by id, not index, so the highlight follows a campaign wherever sorting
            // puts it; with ids A, B, C and CurrentSelectedId "B", only the row at index 1 is
            // marked and stored as CurrentSelected.
            bool hit = !string.IsNullOrEmpty(CurrentSelectedId) && CurrentSelectedId == item.ItemId;
            if (hit)
            {
                CurrentSelected = item;
            }
            item.ChangeSelectedStatusInstantly(hit);
        }

        protected override void OnCurrentSelectedChanged(int _previous)
        {
            base.OnCurrentSelectedChanged(_previous);
            UpdateActionButton();
        }

        protected override void SetupEarthPinConnection()
        {
            if (CurrentSelected != null)
            {
                CurrentSelected.SetEarthPin(m_scrollPanel, BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthSpinManager.UIPin);
            }
        }

        protected override void SetupEarthGlobeConnection()
        {
            EnvironmentBridgeMain environmentBridge = BehaviourSingleton<EnvironmentBridgeMain>.Instance;
            if (CurrentSelected != null)
            {
                UIMissionItemCampaigns selectedItem = CurrentSelected.GetComponent<UIMissionItemCampaigns>();
                RegionDefinition regionDef = selectedItem.RegionData;
                // Without region data the globe and pin are left as they are.
                if(regionDef != null)
                {
                    // The pin is taken from the item's era, and regionDef is then replaced by that
                    // era's first region, so every campaign of one era aims the pin at the same
                    // region.
                    EraExtensions.EEarthPin earthPin = EraExtensions.GetEarthPinByEra(selectedItem.RegionData.Age);
                    regionDef = EraExtensions.GetFirstRegionDefinition(regionDef.Age);

                    // If a pin exists and the globe already shows this era, only the target
                    // changes; the else branch covers every other case and fetches a pin first
                    // when none exists. Both paths end by retargeting the pin and starting the era
                    // transition.
                    if (environmentBridge.EarthSpinManager.UIPin != null && earthPin == environmentBridge.EarthSpinManager.Current)
                    {
                        environmentBridge.EarthSpinManager.UIPin.SetTargetRegion(regionDef);
                        BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager.SetEarthTransition(earthPin, false);
                    }
                    else if (environmentBridge.EarthSpinManager.UIPin == null || earthPin != environmentBridge.EarthSpinManager.Current)
                    {
                        if (environmentBridge.EarthSpinManager.UIPin == null)
                        {
                            // Stored on the spin manager, which is where SetupEarthPinConnection
                            // reads it.
                            environmentBridge.EarthSpinManager.UIPin = EarthPinManager.GetPin().GetComponent<EarthPinBase>();
                        }
                        environmentBridge.EarthSpinManager.UIPin.SetTargetRegion(regionDef);
                        BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager.SetEarthTransition(earthPin, false);
                    }
                }
            }
        }

        private void OnProfileUpdate(object[] _params)
        {
            // The label depends on the selected campaign's lock state, which is re-read from the
            // campaign on each call.
            UpdateActionButton();
        }

        private void UpdateActionButton()
        {
            // Defaults to the label for an unlocked campaign; the count check covers an empty list
            // and an index past its end.
            int actionButtonText = StringTableIds.statscreen_timelines;
            if (m_campaigns != null && m_campaigns.Count > CurrentSelectedIndex)
            {
                AcierProtocol.CampaignCatalog.Campaign campaign = m_campaigns[CurrentSelectedIndex];
                if (campaign != null && !campaign.IsCampaignUnlocked())
                {
                    actionButtonText = StringTableIds.unlockcampaign_buttontext;
                }
            }

            m_actionButtonBar.SetupButton(
                UIMissionActionButtonBar.EButtonType.Primary,
                (StringId) actionButtonText,
                CurrentSelected != null);

            // This list uses only the primary button.
            m_actionButtonBar.ChangeButtonVisibility(UIMissionActionButtonBar.EButtonType.Secondary, false);
        }

        private void UpdateCampaignList()
        {
            m_campaigns.Clear();
            // The list is cleared first, so the catalog's ref fill starts from an empty list.
            Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog.GetSortedCampaigns(ref m_campaigns);

            // Must run before the focus call so CurrentSelectedIndex refers to the new list.
            ValidateLastSelected();

            m_wrapperContainer.ItemCount = m_campaigns.Count;
            m_wrapperContainer.WrapScrollView.ResetPosition();
            m_wrapperContainer.SetFocusOnChildByIndex(CurrentSelectedIndex);
        }

        /// <summary>
        /// Keeps the id and index in step: the index of the matching id is adopted; if there is no
        /// match and the list is not empty, the first campaign is selected. For [X, Y], id "Y"
        /// gives index 1, and id "Z" gives id "X" and index 0. An empty list leaves both unchanged.
        /// </summary>
        private void ValidateLastSelected()
        {
            bool lastFound = false;
            for (int i = 0; i < m_campaigns.Count; ++i)
            {
                if (CurrentSelectedId == m_campaigns[i].id)
                {
                    CurrentSelectedIndex = i;
                    lastFound = true;
                    break;
                }
            }

            if (!lastFound && m_campaigns.Count > 0)
            {
                CurrentSelectedId = m_campaigns[0].id;
                CurrentSelectedIndex = 0;
            }
        }
    }
}
