/*
 * Shows and runs the revive offer that appears during a mission. Update polls the mission state,
 * and ShowRevivePopup chooses between two popups. If a video ad is available, it shows the video
 * offer. Otherwise, if at least one resource cost can be paid, it shows the resource popup. If
 * neither applies, it gives up at once. The button, timer and ad handlers all end in
 * OnRevivePlayerPopupClosed, which hides the popup, clears MissionManager.WaitForRevive and resets
 * IsVisible. m_waitingForInput is shared by the handlers so that only the first of a timer expiry
 * or a button press acts on an open popup.
 */
using Assets.Scripts.Database;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Entities.Character;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.RevivePlayer;
using Assets.Scripts.UI.State;
using System;
using System.Collections.Generic;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Helpers;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using SolraDor;
using UnityEngine;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Behaviours.Buttons;
using System.Linq;

namespace Assets.Scripts.UI.Ingame.Helpers
{
    public class UIRevivePlayerPopupHelper
    {
        /// <summary>
        /// Set when a popup opens and cleared by the first handler that reacts. Later timer or
        /// button callbacks for the same popup then return early.
        /// </summary>
        bool m_waitingForInput;

        /// <summary>
        /// True as soon as any single entry in the global revive cost list is affordable, since one
        /// button is offered per entry. An empty cost list yields false.
        /// </summary>
        public bool HasEnoughOfOneResources
        {
            get
            {
                var profile = StateManager.Instance.ProfileManager.Profile;
                var resourcesCost = StateManager.Instance.TemplateManager.Globals.reviveCosts.resources;
                for (int i = 0; i < resourcesCost.Length; i++)
                {
                    if (profile.HasEnoughResources(resourcesCost[i]))
                        return true;
                }
                return false;
            }
        }
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Polled each frame. IsVisible stops the popup being opened again while it is up, and it
        /// must be reset by OnRevivePlayerPopupClosed before another offer can appear.
        /// </summary>
        public void Update()
        {
            if (!IsVisible && MissionManager.IsAvailable
                && MissionManager.Instance.OfferingRevive
                && StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.ReviveEntitlementGUID))
            {
                ShowRevivePopup();
            }
        }

        /// <summary>
        /// The video offer takes precedence over paying resources. In the fallthrough case,
        /// WaitForRevive is cleared right away so the mission does not stay waiting for a choice
        /// that was never offered, and the counter records that a revive was not possible.
        /// </summary>
        public void ShowRevivePopup()
        {
            if (AdColonyManager.IsVideoAvailable)
            {
                m_waitingForInput = true;
                UIScreenManager.Instance.ShowPopUpScreen(CreateOfferVideoPopupConfiguration());
                IsVisible = true;
                TrackingManager.AddRevivePopupTrackPoint();
            }
            else if (HasEnoughOfOneResources)
            {
                m_waitingForInput = true;
                UIScreenManager.Instance.ShowPopUpScreen(CreateDefaultPopupConfiguration());
                IsVisible = true;
                TrackingManager.AddRevivePopupTrackPoint();
            }
            else
            {
                MissionManager.Instance.WaitForRevive = false;
                IsVisible = false;
                LocalStorage.Instance.CTACounterAdd(LocalStorage.CTACounterReviveNotPossible);
            }
        }

        /// <summary>
        /// Used for the countdown, the close button and the single-cost cancel button. It is
        /// treated as declining the revive, unless a choice was already made.
        /// </summary>
        void OnTimerRanOut()
        {
            if (!m_waitingForInput)
                return;
            m_waitingForInput = false;

            OnRevivePlayerPopupClosed(false);
        }

        /// <summary>
        /// Builds one revive button per resource cost entry, each bound to its own resource type
        /// and enabled only if the player can pay that cost. The same entries feed the cost display
        /// in the popup content. For example, with two cost entries and only the second affordable,
        /// there are two revive buttons, the first disabled, and no cancel button.
        /// </summary>
        PopUpConfiguration CreateDefaultPopupConfiguration()
        {
            var profile = StateManager.Instance.ProfileManager.Profile;
            var resourcesCost = StateManager.Instance.TemplateManager.Globals.reviveCosts.resources;

            var buttonConfigurations = new List<PopUpButtonConfiguration>();

            // Array.Sort reorders the template's cost array in place. Buttons and cost rows
            // therefore appear in resource type order, and both lists use the same index.
            Array.Sort(resourcesCost, UIUtil.SortResourcesByType);

            var resourceCostConfigurations = new List<UIPopupResourcesContent.ResourceConfiguration>(resourcesCost.Length);
            for (int i = 0; i < resourcesCost.Length; i++)
            {
                bool hasEnoughResources = profile.HasEnoughResources(resourcesCost[i]);
                var resourceType = resourcesCost[i].type;
                buttonConfigurations.Add(new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.STRING_REVIVE_PLAYER_BUTTON),
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    OnButtonPressed = _ => OnChoseToReviveByDefault(resourceType),
                    SoundIntent = EButtonIntent.Buy,
                    IsEnabled = hasEnoughResources
                });
                resourceCostConfigurations.Add(new UIPopupResourcesContent.ResourceConfiguration
                {
                    HasEnoughResources = hasEnoughResources,
                    Resource = resourcesCost[i]
                });
            }
            // With several costs there is no cancel button, so declining is left to the timer.
            if (resourcesCost.Length == 1)
            {
                //Add cancel button if and only if the available resources is only one kind
                buttonConfigurations.Add(new PopUpButtonConfiguration
                {
                    Data = true,
                    Label = LocalizationManager.Instance.Get(StringId.STRING_GLOBAL_CHOICE_CANCEL),
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    OnButtonPressed = _ => OnTimerRanOut(),
                    SoundIntent = EButtonIntent.Cancel,
                    IsEnabled = true
                });
            }

            var popupConfiguration = new PopUpConfiguration();

            // Both popups use the same global revive timer, and both route expiry to
            // OnTimerRanOut.
            popupConfiguration.TimerDuration = StateManager.Instance.TemplateManager.Globals.reviveTimer;
            popupConfiguration.OnTimerRanOut = OnTimerRanOut;
            popupConfiguration.Data = new RevivePlayerContent.RevivePlayerData
            {
                Description = LocalizationManager.Instance.Get(StringId.STRING_REVIVE_PLAYER_DESCRIPTION),
                ResourcesCost = resourceCostConfigurations
            };
            popupConfiguration.Heading = LocalizationManager.Instance.Get(StringId.STRING_REVIVE_PLAYER_TITLE);
            popupConfiguration.Buttons = buttonConfigurations.ToArray();
            popupConfiguration.ShowCloseButton = false;
            popupConfiguration.OnCloseButtonClicked = OnTimerRanOut;

            return popupConfiguration;
        }

        /// <summary>
        /// The video popup has one call-to-action button that starts the ad and one cancel button.
        /// The cancel button closes the popup directly as not revived.
        /// </summary>
        PopUpConfiguration CreateOfferVideoPopupConfiguration()
        {
            var popupConfiguration = new PopUpConfiguration();

            popupConfiguration.TimerDuration = StateManager.Instance.TemplateManager.Globals.reviveTimer;
            popupConfiguration.OnTimerRanOut = OnTimerRanOut;
            popupConfiguration.Data = new RevivePlayerWithVideoContent.RevivePlayerWithVideoData
            {
                Description = LocalizationManager.Instance.Get(StringId.STRING_REVIVE_PLAYER_DESCRIPTION_WITH_VIDEO)
            };
            popupConfiguration.Heading = LocalizationManager.Instance.Get(StringId.STRING_REVIVE_PLAYER_TITLE);
            popupConfiguration.Buttons = new[]{
                    new PopUpButtonConfiguration{
                        Label = LocalizationManager.Instance.Get(StringId.STRING_VIDEO_POPUP_CALL_TO_ACTION),
                        ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        OnButtonPressed = _ => OnChoseToReviveWithVideo(),
                        SoundIntent = EButtonIntent.Buy
                    },
                    new PopUpButtonConfiguration
                    {
                        Label = LocalizationManager.Instance.Get(StringId.STRING_GLOBAL_CHOICE_CANCEL),
                        OnButtonPressed = _ => OnRevivePlayerPopupClosed(false),
                        SoundIntent = EButtonIntent.Cancel
                    }
                };
            popupConfiguration.ShowCloseButton = false;
            popupConfiguration.Aligntarget = UIPopup.EContentAlignTarget.Top;
            popupConfiguration.OnCloseButtonClicked = OnTimerRanOut;

            return popupConfiguration;
        }

        /// <summary>
        /// Shared exit path. When no revive happened, queued on-screen messages are cleared.
        /// WaitForRevive and IsVisible are reset so that mission flow continues and Update may
        /// offer again later.
        /// </summary>
        void OnRevivePlayerPopupClosed(bool _revived)
        {
            if (!_revived)
            {
                UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ClearQueue();
            }
            UIScreenManager.Instance.HideCurrentPopupScreen();

            MissionManager.Instance.WaitForRevive = false;
            IsVisible = false;
        }

        /// <summary>
        /// The popup is hidden before the blocking request starts. If the request needs a retry,
        /// the retry handler closes the flow as not revived. On success, the logic revive runs
        /// first, then the popup state is reset and the revive is counted.
        /// </summary>
        void OnChoseToReviveByDefault(EResourceType _resourceType)
        {
            if (!m_waitingForInput)
                return;
            m_waitingForInput = false;
            UIScreenManager.Instance.HideCurrentPopupScreen();

            // The mission token and the chosen resource type are sent with the revive request.
            UINetworkAdaptor.BlockedNetworkRequest(_result => StateManager.Instance.ProfileManager.Revive(StateManager.Instance.ProfileManager.MissionToken.token, _resourceType, _result),
                                     new RetryHandler(() => OnRevivePlayerPopupClosed(false)),
                                     _x =>
                                     {
                                         if (!_x.IsError())
                                         {
                                             UiMain.Instance.LogicInterface.Revive();
                                             OnRevivePlayerPopupClosed(true);
                                             LogicMain.MissionResult.IncreaseReviveCount();
                                         }
                                     });
        }

        /// <summary>
        /// The ad callback is subscribed before the video is shown, so that a finish event raised
        /// during ShowAdColonyVideo is not missed.
        /// </summary>
        void OnChoseToReviveWithVideo()
        {
            if (!m_waitingForInput)
                return;
            m_waitingForInput = false;
            UIScreenManager.Instance.HideCurrentPopupScreen();

            AdColonyManager.Instance.OnVideoFinishedCallback += OnAdWatched;
            AdColonyManager.Instance.ShowAdColonyVideo(AdColonyManager.ERewardType.Revive);
        }

        /// <summary>
        /// Unsubscribes first so that each ad showing triggers this handler once. Only a shown ad
        /// revives the player. The popup state is reset in both cases.
        /// </summary>
        void OnAdWatched(bool _adWasShown)
        {
            AdColonyManager.Instance.OnVideoFinishedCallback -= OnAdWatched;
            if (_adWasShown)
            {
                UiMain.Instance.LogicInterface.Revive();
                LogicMain.MissionResult.IncreaseReviveCount(false);
            }
            OnRevivePlayerPopupClosed(_adWasShown);
        }
    }
}
