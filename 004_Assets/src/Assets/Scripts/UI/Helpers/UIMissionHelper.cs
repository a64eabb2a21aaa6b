/*
 * Drives the client-side flow for starting, retrying and leaving missions. It checks reward
 * capacity, may offer a tutorial mission, asks before downloading scene bundles, then sends an
 * open-mission request to the profile manager and loads the mission the server returns. Every
 * server call goes through UINetworkAdaptor.BlockedNetworkRequest, and the follow-up work runs in
 * the completion callbacks, which mostly do nothing further when the result is an error. That
 * follow-up work is loading a mission, returning to the Animus mission or choosing the next
 * contract. State is shared through the StateManager singletons, which hold the selected mission,
 * campaign id, heroic rank, current assassin and last chosen hireling. The download prompt runs as
 * a coroutine on Main and polls flags that popup button handlers set.
 */
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.AppRatingPopup;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.Screens.Popup.FriendHirelingPopup;
using Assets.Scripts.UI.Screens.Popup.TutorialMissionPopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Mission;
using SharedBaseLib.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Helpers
{
    public static class UIMissionHelper
    {
        /// <summary>
        /// Raised with false as each open-mission request is sent from SendOpenMissionDataAsync,
        /// and with true if that request fails. Listeners therefore see a start for every attempt
        /// and, possibly, a failure.
        /// </summary>
        public static event Action<bool> OnMissionRequested;

        /// <summary>
        /// Restarts the mission that just ended. Online, it asks the server to open the same
        /// mission again with the same assassin, hireling, campaign and heroic rank, and
        /// OnRetryMissionCallback performs the restart. It passes true as the sixth OpenMission
        /// argument, where SendOpenMissionDataAsync passes false. Offline, the result screen is
        /// hidden and Main restarts the mission at once.
        /// </summary>
        public static void RetryMission()
        {
            // The current popup is closed first, in both branches.
            UIScreenManager.Instance.HideCurrentPopupScreen(null);
            if (Engine.Helpers.Verify(Main.Instance.IsNetworkEnabled, "No datastore - working offline?!"))
            {
                UIScreen screen = UIScreenManager.Instance.GetScreen(EScreenID.OptionsMenu);
                OptionsMenuNavigation optionsMenuNavigation = screen.GetComponentInChildren<OptionsMenuNavigation>();
                // GetComponentInChildren may find nothing on the options screen, in which case
                // only the Timer is paused.
                if (optionsMenuNavigation != null)
                {
                    // The options menu's stored previous pause state is set to GAME_PAUSED,
                    // matching the Timer pause applied on the next line.
                    optionsMenuNavigation.PreviousPauseState = Timer.EPauseState.GAME_PAUSED;
                }
                Timer.Instance.Pause(Timer.EPauseState.GAME_PAUSED);
                // All request arguments are read before the request, so the delegate below sends
                // the values that are current at the moment of the retry.
                string missionId = StateManager.Instance.MissionSelectionManager.MissionId;
                UIAssasinId hirelingId = StateManager.Instance.ProfileManager.LastSelectedHirelingId;
                
                UIAssasinId profileAssasinId = StateManager.Instance.ProfileManager.CurrentAssassinId;
                string campaignId = StateManager.Instance.MissionSelectionManager.CurrentSelectedMissionCampaignId;
                int heroicMissionRank = StateManager.Instance.MissionSelectionManager.HeroicMissionRank;
                AsyncCallback callback = OnRetryMissionCallback;
                Assets.Scripts.UI.Network.UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncCallback)
                {
                    StateManager.Instance.ProfileManager.OpenMission(missionId, profileAssasinId, hirelingId, campaignId, heroicMissionRank, true, _asyncCallback, null);
                }, null, callback);
            }
            else
            {
                UIMissionResult missionResult = UiMain.Instance.GetSubSystemByType<UIMissionResult>();
                missionResult.SetVisible(false);
                Main.Instance.RetryCurrentMission();
            }
        }

        /// <summary>
        /// Continues after a mission result. When the profile cannot take more mission rewards, the
        /// inventory-full popup is shown first, and OnPlayNextMission runs only if the player
        /// chooses to keep going.
        /// </summary>
        public static void PlayNextMission()
        {
            if (StateManager.Instance.ProfileManager.Profile.CanReciveMissionRewards())
            {
                OnPlayNextMission();
            }
            else
            {
                ShowInventoryAndMailIsFullPopup(OnPlayNextMission);
            }
        }

        /// <summary>
        /// Returns to the Animus mission without any server call. It stops an Everyplay recording,
        /// closes the popup, purges the screen manager and turns profile updates back on before
        /// loading. Unlike GoToAnimus, it does not reset consumed items.
        /// </summary>
        public static void GoToAnimusNoNetwork()
        {
            if (EveryplayManager.IsRecording)
            {
                EveryplayManager.StopRecording(false);
            }
            UIScreenManager.Instance.HideCurrentPopupScreen(null);
            UIScreenManager.Instance.PurgeManager();
            StateManager.Instance.ProfileManager.EnableUpdates = true;
            Main.Instance.LoadMission(BuildDefinition.AnimusMission);
        }

        /// <summary>
        /// Leaves the current mission for the Animus. Online, the server is first asked to remove
        /// the hireling and mission, and OnHirelingRemovedGoToAnimus loads the Animus only if that
        /// succeeds. Offline, the screen manager is purged and the Animus loads at once, without
        /// closing the current popup.
        /// </summary>
        public static void GoToAnimus()
        {
            // Consumed items are reset before either branch, so they are cleared even if the
            // removal request later fails.
            LogicMain.MissionResult.ResetConsumedItems();
            if (EveryplayManager.IsRecording)
            {
                EveryplayManager.StopRecording(false);
            }
            if (Engine.Helpers.Verify(Main.Instance.IsNetworkEnabled, "No datastore - working offline?!"))
            {
                string campaignId = StateManager.Instance.MissionSelectionManager.CurrentSelectedMissionCampaignId;
                string missionId = StateManager.Instance.MissionSelectionManager.MissionId;
                UIAssasinId profileAssasinId = StateManager.Instance.ProfileManager.CurrentAssassinId;
                AsyncCallback callback = OnHirelingRemovedGoToAnimus;
                int heroicMissionRank = StateManager.Instance.MissionSelectionManager.HeroicMissionRank;
                Assets.Scripts.UI.Network.UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncResult)
                {
                    // The mission id is sent only once UiMain reports that a mission has been
                    // succeeded; otherwise null is passed in its place.
                    StateManager.Instance.ProfileManager.RemoveHirelingAndMission(campaignId, (!UiMain.Instance.HasSucceededMissionOnce) ? null : missionId, profileAssasinId, heroicMissionRank, _asyncResult, null);
                }, null, callback);
            }
            else
            {
                UIScreenManager.Instance.PurgeManager();
                StateManager.Instance.ProfileManager.EnableUpdates = true;
                Main.Instance.LoadMission(BuildDefinition.AnimusMission);
            }
        }

        /// <summary>
        /// Entry point for starting the selected mission, and it does nothing while the contracts
        /// tutorial category is active. Campaign missions go through the tutorial popup check,
        /// while other missions start directly, so contract missions never see the tutorial offer
        /// from here. In every case, a full inventory or mail first shows the keep-and-start popup,
        /// and its continue button resumes the same path.
        /// </summary>
        public static void StartCurrentSelectedMissionWithTutorialPopup()
        {
            if (UiMain.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs26Contracts))
            {
                return;
            }
            bool canReceiveRewards = StateManager.Instance.ProfileManager.Profile.CanReciveMissionRewards();
            if (StateManager.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
            {
                if (canReceiveRewards)
                {
                    OnStartCurrentSelectedMissionWithTutorialPopup();
                }
                else
                {
                    ShowInventoryAndMailIsFullPopup(OnStartCurrentSelectedMissionWithTutorialPopup);
                }
            }
            else if (canReceiveRewards)
            {
                StartCurrentSelectedMission();
            }
            else
            {
                ShowInventoryAndMailIsFullPopup(StartCurrentSelectedMission);
            }
        }

        /// <summary>
        /// Runs AskForDownloadAndProceed as a coroutine on Main, because this static class has no
        /// MonoBehaviour of its own to run it.
        /// </summary>
        public static void StartCurrentSelectedMission()
        {
            Main.Instance.StartCoroutine(AskForDownloadAndProceed());
        }

        /// <summary>
        /// Decides whether to offer a tutorial mission before the selected one. A campaign mission
        /// uses its own tutorial description. Otherwise, the first UIDataMapper description is
        /// taken whose entitlement exists, whose required entitlements the profile holds, and whose
        /// GUID LocalStorage has not marked as shown. With no candidate, or one already shown, the
        /// mission starts directly; otherwise a popup offers to start it or to play the tutorial
        /// first.
        /// </summary>
        private static void ShowStartTutorialMissionPopup(MissionInfo _mission, bool _isCampaignMission)
        {
            TutorialEntitlementDescription tutorialEntitlementDescription = null;
            if (_isCampaignMission)
            {
                tutorialEntitlementDescription = _mission.GetTutorialDescription();
            }
            else
            {
                int i;
                // The loop stops at the first match, so list order sets the priority. Descriptions
                // whose entitlement lookup returns null are skipped.
                for (i = 0; i < UIDataMapper.Instance.TutorialEntitlementDescription.Count; i++)
                {
                    TutorialEntitlementDescription candidateDescription = UIDataMapper.Instance.TutorialEntitlementDescription[i];
                    EntitlementDefinition entitlement = candidateDescription.EntitlementGUID.GetEntitlementByGUID();
                    if (entitlement != null && StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlements(entitlement.RequiredEntitlements))
                    {
                        LocalStorage localStorage = LocalStorage.Instance;
                        int guid = candidateDescription.EntitlementGUID.Guid;
                        if (!localStorage.WasEntitlementShown(guid.ToString()))
                        {
                            tutorialEntitlementDescription = candidateDescription;
                            break;
                        }
                    }
                }
            }
            // guidId is empty when no description was found, and the branches below only use it
            // when a description exists.
            string guidId = tutorialEntitlementDescription != null ? tutorialEntitlementDescription.EntitlementGUID.Guid.ToString() : string.Empty;
            // Any stored mission-after-tutorial is cleared before the choice is made.
            StateManager.Instance.MissionSelectionManager.ClearMissionAfterTutorial();
            // When the selected mission is itself the tutorial mission, its entitlement is marked
            // shown, so the check below skips the popup and starts it directly.
            if (tutorialEntitlementDescription != null && _mission != null && tutorialEntitlementDescription.MissionId == _mission.baseName)
            {
                LocalStorage.Instance.SetEntitlementShown(guidId, true);
            }
            // A campaign description that was shown earlier also lands here, because the campaign
            // branch above never consulted LocalStorage.
            if (tutorialEntitlementDescription == null || LocalStorage.Instance.WasEntitlementShown(guidId))
            {
                StartCurrentSelectedMission();
            }
            else
            {
                MissionInfo tutorialMission = StateManager.Instance.TemplateManager.CampaignCatalog.GetMissionById(tutorialEntitlementDescription.MissionId);
                // Both buttons mark the entitlement shown, so whichever one the player picks, this
                // offer is not made again for the same GUID.
                PopUpButtonConfiguration[] buttons = new PopUpButtonConfiguration[2]
                {
                    new PopUpButtonConfiguration()
                    {
                        ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                        Label = LocalizationManager.Instance.Get(StringId.InGamePopUpStartMissionBtn, null),
                        OnButtonPressed = delegate
                        {
                            UIScreenManager.Instance.HideCurrentPopupScreen(null);
                            LocalStorage.Instance.SetEntitlementShown(guidId , true);
                            StartCurrentSelectedMission();
                        }
                    },
                    new PopUpButtonConfiguration()
                    {
                        ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        Label = LocalizationManager.Instance.Get(StringId.InGamePopUpPlayTutorialBtn, null),
                        OnButtonPressed = delegate
                        {
                            UIScreenManager.Instance.HideCurrentPopupScreen(null);
                            LocalStorage.Instance.SetEntitlementShown(guidId , true);
                            // The tutorial mission is stored through the campaign or the contract
                            // setter, matching the kind of mission originally selected, and is
                            // then started through the normal StartCurrentSelectedMission path.
                            if (_isCampaignMission)
                            {
                                StateManager.Instance.MissionSelectionManager.SetCampaignMissionTutorialMisison(tutorialMission);
                            }
                            else
                            {
                                StateManager.Instance.MissionSelectionManager.SetContractMissionTutorialMisison(tutorialMission);
                            }
                            StartCurrentSelectedMission();
                        }
                    },
                };
                // The feature name comes from the entitlement's localization key and fills the
                // unlocked_feature_name placeholder in the description.
                EntitlementDefinition tutorialEntitlement = tutorialEntitlementDescription.EntitlementGUID.GetEntitlementByGUID();
                string featureName = LocalizationManager.Instance.Get((StringId)tutorialEntitlement.NameLocaKey.Key, null);
                PopUpConfiguration config = new PopUpConfiguration
                {
                    Aligntarget = UIPopup.EContentAlignTarget.Top,
                    Heading = tutorialMission.LocaName(),
                    Buttons = buttons,
                    ShowCloseButton = false,
                    OnCloseButtonClicked = delegate
                    {
                        UIScreenManager.Instance.HideCurrentPopupScreen(null);
                    },
                    Data = new TutorialMissionPopUpContent.TutorialMissionPopUpData
                    {
                        MissionName = tutorialMission.baseName,
                        Description = LocalizationManager.Initialize().Get(StringId.InGamePopUpPlayTutorialText, new StringMapper
                        {
                            {
                                "unlocked_feature_name",
                                new UINGUIFormattedText(featureName)
                            }
                        })
                    }
                };
                UIScreenManager.Instance.ShowPopUpScreen(config);
            }
        }

        /// <summary>
        /// Coroutine that asks before downloading the scene bundles for the selected mission's
        /// location set. A null bundle list means nothing needs downloading, so the open request is
        /// sent at once. Otherwise it shows an OK/Cancel popup with the total size and polls each
        /// frame until a button sets the flags. It then either downloads and opens the mission or,
        /// on cancel, returns to the Animus unless the player is already there.
        /// </summary>
        private static IEnumerator AskForDownloadAndProceed()
        {
            BBList<AssetBundleData.AssetBundleInfo> sceneBundles = UIDownloadScreen.Instance.GetSceneBundles(StateManager.Instance.MissionSelectionManager.CurrentMissionLocationSet);
            if (sceneBundles == null)
            {
                SendOpenMissionDataAsync();
                yield break;
            }
            bool abort = false;
            bool wait = true;
            // Both buttons share this handler. Each button's Data carries true for OK and false
            // for Cancel, so abort becomes the negation. Cancel also restores any mission stored
            // to follow a tutorial before the popup is hidden. Clearing wait lets the polling loop
            // below exit on its next frame.
            PopUpButtonConfiguration.ButtonPressHandler handler = delegate(object data)
            {
                wait = false;
                abort = !(bool)data;
                if (abort)
                {
                    PrepareCampaignMissionAfterTutorial();
                }
                UIScreenManager.Instance.HideCurrentPopupScreen(null);
            };
            // An empty but non-null list still shows the prompt, with a size of 0.
            long totalSize = 0L;
            for (int i = 0; i < sceneBundles.Count; i++)
            {
                totalSize += sceneBundles[i].AssetBundleFileSize;
            }
            // The byte total is divided by one million and rounded to the nearest whole number by
            // adding 0.5 before truncating. For example, 2,600,000 bytes gives 2.6 + 0.5 = 3.1,
            // shown as 3, and 400,000 bytes gives 0.
            int sizeMiB = (int)((float)totalSize / 1000000f + 0.5f);
            StringMapper args = new StringMapper
            {
                {
                    "size",
                    sizeMiB
                }
            };
            string description = LocalizationManager.Instance.Get((StringId)5644, args);
            PopUpConfiguration cfg = new PopUpConfiguration
            {
                Heading = LocalizationManager.Instance.Get((StringId)5643, null),
                Aligntarget = UIPopup.EContentAlignTarget.Heading,
                ShowCloseButton = false,
                Data = new ErrorContent.ErrorData
                {
                    Description = description
                },
                Buttons = new PopUpButtonConfiguration[]
                {
                    new PopUpButtonConfiguration
                    {
                        Data = false,
                        Label = LocalizationManager.Instance.Get(StringId.GUIButtonLabelCancel, null),
                        OnButtonPressed = handler
                    },
                    new PopUpButtonConfiguration
                    {
                        Data = true,
                        Label = LocalizationManager.Instance.Get(StringId.GUIButtonLabelOK, null),
                        OnButtonPressed = handler
                    }
                }
            };
            UIScreenManager.Instance.ShowPopUpScreen(cfg);
            while (wait)
            {
                // Yielding 0 resumes on the next frame, so the coroutine waits without blocking
                // while the popup is up.
                yield return 0;
            }
            if (!abort)
            {
                // One WaitForEndOfFrame instance is reused for all the waits below.
                WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
                // When offline, the error popup is shown and nothing is downloaded.
                if (!Main.Instance.IsNetworkEnabled)
                {
                    PopUpConfiguration config = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.NoNetworkConnection, ErrorCategory.GeneralCategory, null);
                    UIScreenManager.Instance.ShowPopUpScreen(config);
                    yield break;
                }
                // The download screen is opened and polled until its scene is loaded and its
                // details panel is fully visible. Any atlas controller then refreshes its atlases,
                // and the download starts only after the screen reports that it is initialized.
                UIDownloadScreen.Instance.Open();
                while (!UIDownloadScreen.Instance.IsSceneLoaded || !UIDownloadScreen.Instance.Details.FullyVisible)
                {
                    yield return endOfFrame;
                }
                if (retinaProAtlasController.sharedInstance != null)
                {
                    retinaProAtlasController.sharedInstance.refreshAll();
                }
                while (!UIDownloadScreen.Instance.IsInitialized)
                {
                    yield return endOfFrame;
                }
                // The download runs as its own coroutine on Main. Its completion delegate closes
                // the download screen and then sends the open request, so the mission is opened
                // only after the download callback fires.
                Main.Instance.StartCoroutine(UIDownloadScreen.Instance.DownloadData(sceneBundles, delegate
                {
                    UIDownloadScreen.Instance.Close(false);
                    SendOpenMissionDataAsync();
                }));
            }
            else if (!Main.Instance.SceneLoader.InAnimus)
            {
                // Cancelling outside the Animus goes back through GoToAnimus, including its server
                // request; cancelling inside the Animus leaves the player where they are.
                GoToAnimus();
            }
            yield break;
        }

        /// <summary>
        /// Returns true when a mission was stored to follow a tutorial. The stored campaign mission
        /// is restored as the campaign selection, or else the stored contract mission as the
        /// contract selection. The stored value is then cleared so it is used only once. Returns
        /// false, changing nothing, when no mission is stored.
        /// </summary>
        private static bool PrepareCampaignMissionAfterTutorial()
        {
            if (!StateManager.Instance.MissionSelectionManager.HaveMissionAfterTutorial)
            {
                return false;
            }
            MissionInfo campaignMissionAfterTutorial = StateManager.Instance.MissionSelectionManager.CampaignMissionAfterTutorial;
            if (campaignMissionAfterTutorial != null)
            {
                StateManager.Instance.MissionSelectionManager.CampaignMission = campaignMissionAfterTutorial;
            }
            else if (StateManager.Instance.MissionSelectionManager.ContractMissionAfterTutorial != null)
            {
                StateManager.Instance.MissionSelectionManager.ContractMission = StateManager.Instance.MissionSelectionManager.ContractMissionAfterTutorial;
            }
            StateManager.Instance.MissionSelectionManager.ClearMissionAfterTutorial();
            return true;
        }

        private static void InvokeMissionRequested(bool _failureOccured)
        {
            // The delegate is copied to a local before the null check, so a subscriber removing
            // itself between the check and the call cannot cause a null invocation.
            Action<bool> onMissionRequested = UIMissionHelper.OnMissionRequested;
            if (onMissionRequested != null)
            {
                onMissionRequested(_failureOccured);
            }
        }

        /// <summary>
        /// Sends the open-mission request for the current selection and loads the mission the
        /// server returns. Listeners hear false before sending. On error they hear true, and the
        /// mission list is revalidated when the player is in the Animus. On success, the last
        /// profile date is saved if leaving the Animus, profile updates are switched off, and the
        /// token's mission file, goals and elite flag are loaded.
        /// </summary>
        private static void SendOpenMissionDataAsync()
        {
            InvokeMissionRequested(false);
            // The avatar is unfixed unless a debug avatar selection has been used, which leaves a
            // debug choice in place for the new mission.
            if (!Main.Instance.BuildDefinition.HasUsedDebugAvatarSelection)
            {
                Main.Instance.BuildDefinition.AvatarFixed = false;
            }
            // Arguments are captured now, so later changes to the selection do not affect this
            // request.
            string missionId = StateManager.Instance.MissionSelectionManager.MissionId;
            UIAssasinId hirelingId = StateManager.Instance.ProfileManager.LastSelectedHirelingId;
            UIAssasinId profileAssasinId = StateManager.Instance.ProfileManager.CurrentAssassinId;
            string campaignId = StateManager.Instance.MissionSelectionManager.CurrentSelectedMissionCampaignId;
            int heroicMissionRank = StateManager.Instance.MissionSelectionManager.HeroicMissionRank;
            AsyncCallback callback = delegate(IAsyncResult _asyncResult)
            {
                if (_asyncResult.IsError())
                {
                    InvokeMissionRequested(true);
                    if (Main.Instance.SceneLoader.InAnimus)
                    {
                        UIScreenManager.Instance.ValidateMissionListOnError();
                    }
                }
                else
                {
                    if (Main.Instance.SceneLoader.InAnimus)
                    {
                        StateManager.Instance.ProfileManager.SaveLastProfileDateBeforeMission();
                    }
                    MissionToken missionToken = ((IAsyncDataResult<OpenMissionResponse>)_asyncResult).Result().missionToken;
                    StateManager.Instance.ProfileManager.EnableUpdates = false;
                    Main.Instance.LoadMission(missionToken.missionFile, missionToken.missionGoals, missionToken.eliteMission);
                }
            };
            Assets.Scripts.UI.Network.UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncCallback)
            {
                StateManager.Instance.ProfileManager.OpenMission(missionId, profileAssasinId, hirelingId, campaignId, heroicMissionRank, false, _asyncCallback, null);
            }, null, callback);
        }

        /// <summary>
        /// Completes a retry, and an error result ends here with nothing restarted. Otherwise the
        /// response is handed to ProfileManager. An AcierErrorException from reading or handling it
        /// is caught, and the mission is retried anyway after the result screen is hidden.
        /// </summary>
        private static void OnRetryMissionCallback(IAsyncResult _asyncResult)
        {
            if (_asyncResult.IsError())
            {
                return;
            }
            AsyncDataResult<OpenMissionResponse> asyncDataResult = (AsyncDataResult<OpenMissionResponse>)_asyncResult;
            try
            {
                OpenMissionResponse response = asyncDataResult.Result();
                StateManager.Instance.ProfileManager.HandleOpenMissionResponse(response);
            }
            catch (AcierErrorException)
            {
            }
            UIMissionResult missionResult = UiMain.Instance.GetSubSystemByType<UIMissionResult>();
            missionResult.SetVisible(false);
            Main.Instance.RetryCurrentMission();
        }

        /// <summary>
        /// Runs after the hireling-and-mission removal started by GoToAnimus. Only on success does
        /// it exclude the result screen, close the popup, purge screens, re-enable profile updates
        /// and load the Animus. An error leaves the player on the current screen.
        /// </summary>
        private static void OnHirelingRemovedGoToAnimus(IAsyncResult _asyncResult)
        {
            if (!_asyncResult.IsError())
            {
                UIMissionResult missionResult = UiMain.Instance.GetSubSystemByType<UIMissionResult>();
                missionResult.Exclude();
                UIScreenManager.Instance.HideCurrentPopupScreen(null);
                UIScreenManager.Instance.PurgeManager();
                StateManager.Instance.ProfileManager.EnableUpdates = true;
                Main.Instance.LoadMission(BuildDefinition.AnimusMission);
            }
        }

        /// <summary>
        /// Moves from a finished mission to another contract. It updates the popup bookkeeping and
        /// asks the server to remove the hireling and mission. On success,
        /// OnRemovePrepareNextMission picks the next mission; on error, nothing else happens.
        /// </summary>
        private static void StartNextContractMission()
        {
            ProfileManager profileManager = StateManager.Instance.ProfileManager;
            // Once LastMissionWasSuccess is true it is not overwritten here, so a success followed
            // by a failure still leaves it true.
            if (!AppRatingPopup.LastMissionWasSuccess)
            {
                AppRatingPopup.LastMissionWasSuccess = (Assets.Scripts.Mission.MissionManager.Instance.MissionState == global::Mission.EMissionState.Success);
            }
            CallToActionPopup.RecordMissionData();
            FriendHirelingPopup.ResetMissionData();
            string campaignId = StateManager.Instance.MissionSelectionManager.CurrentSelectedMissionCampaignId;
            Assets.Scripts.UI.Network.UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncResult)
            {
                // Unlike in GoToAnimus, the mission id, assassin and rank are read when the
                // delegate runs rather than captured beforehand. The mission id is again sent only
                // after a first success.
                profileManager.RemoveHirelingAndMission(campaignId, (!UiMain.Instance.HasSucceededMissionOnce) ? null : StateManager.Instance.MissionSelectionManager.MissionId, profileManager.CurrentAssassinId, StateManager.Instance.MissionSelectionManager.HeroicMissionRank, _asyncResult, null);
            },
            null, delegate(IAsyncResult _ar)
            {
                if (!_ar.IsError())
                {
                    OnRemovePrepareNextMission();
                }
            });
        }

        /// <summary>
        /// Picks a contract from the current rank's missions that differs from the one just played,
        /// opens it with a random hireling and loads it. If no other mission exists, the hireling
        /// selection is cleared and the player goes back to the Animus.
        /// </summary>
        private static void OnRemovePrepareNextMission()
        {
            string currentMissionId = StateManager.Instance.MissionSelectionManager.MissionId;
            ProfileManager profileManager = StateManager.Instance.ProfileManager;
            AcierProtocol.Mission[] missions = profileManager.CurrrentRankMissions.missions;
            // The scan starts at a random offset and wraps with the modulo, so each mission is
            // visited once in a rotated order. For example, with 4 missions and Random.value 0.6,
            // startIndex is 2 + 1 = 3, giving the order 3, 0, 1, 2. With no missions the loop
            // never runs and the fallback branch is taken.
            int startIndex = (int)(UnityEngine.Random.value * (float)missions.Length) + 1;
            AcierProtocol.Mission selectedMission = null;
            for (int i = 0; i < missions.Length; i++)
            {
                AcierProtocol.Mission mission = missions[(startIndex + i) % missions.Length];
                if (mission.id != currentMissionId)
                {
                    if (!Main.Instance.BuildDefinition.HasUsedDebugAvatarSelection)
                    {
                        Main.Instance.BuildDefinition.AvatarFixed = false;
                    }
                    selectedMission = mission;
                    break;
                }
            }
            if (selectedMission != null)
            {
                string missionId = selectedMission.id;
                AcierProtocol.Mission contractMission = StateManager.Instance.MissionSelectionManager.ContractMission;
                AsyncCallback openMissionCallback = OnOpenNextMissionCallback;
                // If the next mission shares region, mood and era with the current contract,
                // OnOpenNextMissionCallback uses FastLoadMission. Any difference switches to
                // OnOpenLoadMissionCallback and a full LoadMission.
                if (contractMission.locationSet.region != selectedMission.locationSet.region || contractMission.locationSet.mood != selectedMission.locationSet.mood || contractMission.locationSet.era != selectedMission.locationSet.era)
                {
                    openMissionCallback = OnOpenLoadMissionCallback;
                }
                // The selection is replaced before the request is sent.
                StateManager.Instance.MissionSelectionManager.ContractMission = selectedMission;
                if (profileManager.Hirelings != null && profileManager.Hirelings.Length > 0)
                {
                    // The hireling index comes from scaling Random.value by the array length and
                    // truncating. With no hirelings, the previous LastSelectedHirelingId is kept.
                    profileManager.LastSelectedHirelingId = profileManager.Hirelings[(int)(UnityEngine.Random.value * (float)profileManager.Hirelings.Length)].hirelingId;
                }
                UIAssasinId profileAssasinId = profileManager.CurrentAssassinId;
                profileManager.EnableUpdates = false;
                // The empty campaign id and the chosen mission's own rank stand where a selected
                // mission passes its campaign id and heroic rank.
                string campaignId = string.Empty;
                AsyncCallback callback = openMissionCallback;
                Assets.Scripts.UI.Network.UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncCallback)
                {
                    profileManager.OpenMission(missionId, profileAssasinId, profileManager.LastSelectedHirelingId, campaignId, selectedMission.rank, false, _asyncCallback, null);
                }, null, callback);
            }
            else
            {
                profileManager.LastSelectedHirelingId = new UIAssasinId(string.Empty);
                GoToAnimus();
            }
        }

        /// <summary>
        /// Full-load completion for a next contract in a different location set. After
        /// MissionResponsePrepare succeeds, the result screen is excluded and Main loads the
        /// token's mission file, goals and elite flag.
        /// </summary>
        private static void OnOpenLoadMissionCallback(IAsyncResult _ar)
        {
            if (!MissionResponsePrepare(_ar))
            {
                return;
            }
            UIMissionResult missionResult = UiMain.Instance.GetSubSystemByType<UIMissionResult>();
            missionResult.Exclude();
            OpenMissionResponse openMissionResponse = ((AsyncDataResult<OpenMissionResponse>)_ar).Result();
            Main.Instance.LoadMission(openMissionResponse.missionToken.missionFile, openMissionResponse.missionToken.missionGoals, openMissionResponse.missionToken.eliteMission);
        }

        /// <summary>
        /// Matches OnOpenLoadMissionCallback but calls FastLoadMission; it is chosen when the
        /// location set is unchanged.
        /// </summary>
        private static void OnOpenNextMissionCallback(IAsyncResult _ar)
        {
            if (!MissionResponsePrepare(_ar))
            {
                return;
            }
            UIMissionResult missionResult = UiMain.Instance.GetSubSystemByType<UIMissionResult>();
            missionResult.Exclude();
            OpenMissionResponse openMissionResponse = ((AsyncDataResult<OpenMissionResponse>)_ar).Result();
            Main.Instance.FastLoadMission(openMissionResponse.missionToken.missionFile, openMissionResponse.missionToken.missionGoals, openMissionResponse.missionToken.eliteMission);
        }

        /// <summary>
        /// Profile updates are re-enabled first. A mission stored to follow a tutorial takes
        /// priority and goes through the download prompt; otherwise another contract is chosen at
        /// random.
        /// </summary>
        private static void OnPlayNextMission()
        {
            ProfileManager profileManager = StateManager.Instance.ProfileManager;
            profileManager.EnableUpdates = true;
            if (PrepareCampaignMissionAfterTutorial())
            {
                StartCurrentSelectedMission();
            }
            else
            {
                StartNextContractMission();
            }
        }

        /// <summary>
        /// Serves as the continue action after the inventory-full popup. It passes the campaign
        /// mission together with the campaign flag, so for contract selections the tutorial
        /// candidate comes from UIDataMapper instead.
        /// </summary>
        public static void OnStartCurrentSelectedMissionWithTutorialPopup()
        {
            MissionSelectionManager missionSelectionManager = StateManager.Instance.MissionSelectionManager;
            ShowStartTutorialMissionPopup(missionSelectionManager.CampaignMission, missionSelectionManager.IsSelectedMissionCampaign);
        }

        /// <summary>
        /// Shared first step of both next-mission callbacks, returning false on error so they stop.
        /// Otherwise it notifies UiMain, stores the token as the profile's mission ticket, and
        /// prepares avatar data with the assassin, hireling and module named in the token.
        /// </summary>
        private static bool MissionResponsePrepare(IAsyncResult _ar)
        {
            if (_ar.IsError())
            {
                return false;
            }
            ProfileManager profileManager = StateManager.Instance.ProfileManager;
            AsyncDataResult<OpenMissionResponse> asyncDataResult = (AsyncDataResult<OpenMissionResponse>)_ar;
            OpenMissionResponse openMissionResponse = asyncDataResult.Result();
            UiMain.Instance.OnEnterNextMission();
            profileManager.MissionTicket = openMissionResponse.missionToken.token;
            AvatarData.Instance.PrepareMission(
                profileManager.Profile.GetAssassin(openMissionResponse.missionToken.assassinId),
                profileManager.GetHireling(openMissionResponse.missionToken.hirelingId),
                openMissionResponse.missionToken.module);
            return true;
        }

        /// <summary>
        /// Warns that inventory and mail are full before a mission starts. The manage button and
        /// the close button only hide the popup, which drops the pending action. The keep-and-start
        /// button hides the popup and then runs _onContinueAction, if one was given. A general info
        /// prompt sound plays as the popup is shown.
        /// </summary>
        private static void ShowInventoryAndMailIsFullPopup( Action _onContinueAction)
        {
            List<PopUpButtonConfiguration> buttonList = new List<PopUpButtonConfiguration>
            {
                new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(StringId.GUITextPleaseManageInventory, null),
                    OnButtonPressed = delegate
                    {
                        UIScreenManager.Instance.HideCurrentPopupScreen(null);
                    },
                    SoundIntent = EButtonIntent.Cancel
                }
            };
            buttonList.Add(new PopUpButtonConfiguration
            {
                ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                Label = LocalizationManager.Instance.Get(StringId.InGamePopUpKeepAndStartBtn, null),
                SoundIntent = EButtonIntent.Accept,
                OnButtonPressed = delegate(object _data)
                {
                    UIScreenManager.Instance.HideCurrentPopupScreen(null);
                    if (_onContinueAction != null)
                    {
                        _onContinueAction();
                    }
                }
            });
            PopUpConfiguration cfg = new PopUpConfiguration
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = delegate
                {
                    UIScreenManager.Instance.HideCurrentPopupScreen(null);
                },
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = LocalizationManager.Instance.Get(StringId.InGamePopUpKeepAndStartHeading, null),
                Buttons = buttonList.ToArray(),
                Data = new ErrorContent.ErrorData
                {
                    Description = LocalizationManager.Instance.Get(StringId.InGamePopUpKeepAndStartText, null)
                }
            };
            AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_prompt_general_info);
            UIScreenManager.Instance.ShowPopUpScreen(cfg);
        }
    }
}
