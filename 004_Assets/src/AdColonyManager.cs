using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Database;
using Assets.Scripts.Native;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.Screens.Popup.UserConfirmationPopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using SolraDor.Utils;
using AcierProtocol;

using ErrorCode = AcierProtocol.ErrorCode;

public class AdColonyManager
{
     /// <summary>
     /// App ID id to identify the game, created on on AdColony
     /// </summary>
     private const string m_appId = "YOUR_ADCOLONY_APP_ID";

     // live zone key
     private const string m_zoneKey = "YOUR_ADCOLONY_ZONE_KEY";
     string m_zoneId = "YOUR_ADCOLONY_ZONE_ID";

     /// <summary>
     /// Read once at construction and passed to AdColony.Configure as the app version.
     /// </summary>
     private readonly string _version = Application.version;
     private static AdColonyManager s_instance;
     private AdColonyManager.ERewardType _rewardType;
     private static bool s_isVideoAvailable = false;

     /// <summary>
     /// AdColony Video zones are listed there with a zoneKey(string) as key and a video type.
     /// key as string has to be unique.
     /// </summary>
     private Dictionary<string, ADCVideoZone> _videoZones = new Dictionary<string, ADCVideoZone>();

     public AdColonyManager()
     {
     }

     /// <summary>
     /// True from video start until video finish. Init also resets it.
     /// </summary>
     public static bool HasTriggeredAdColonyVideo
     {
         get;
         set;
     }

     public event Action<string, int> CollectRewardsSuccessfulCallback;
     public event Action CollectRewardsFailedCallback;
     public event Action<bool> OnVideoFinishedCallback;

     public enum ERewardType
     {
        MysteryBox,
        Revive
     }

     public static bool IsVideoAvailable
     {
         get
         {
             // Both the platform gate and the last AdColony availability report must hold.
             return IsAvailable && s_isVideoAvailable;
         }
         
     }
 
     public static bool OverrideAdColonyAvailability
     {
         get;
         set;
     }

    public static bool EnableAdColonyOverride
    {
        get;
        set;
    }

     public static bool IsAvailable
     {

        get
        {
            // True only in non-shipping builds with both override flags set. Instance returns null
            // and every public entry point does nothing otherwise.
            return !NativeTools.IsShipping() && OverrideAdColonyAvailability && EnableAdColonyOverride;
        }
        
     }

     

     public static AdColonyManager Instance
     {
         get
         {
             // Always return null if not platform does not support it
             if(!IsAvailable)
                 return null;

             // Created lazily and then kept. Callers must handle null whenever IsAvailable is
             // false.
             return s_instance ?? (s_instance = new AdColonyManager());
         }
     }

     public void Init()
     {
         // No changes are done when the AdColony platform is not available
         HasTriggeredAdColonyVideo = false;

         if (!IsAvailable)
             return;

         if (!NativeTools.IsShipping())
         {
             // This must run before ConfigureAdColonyPlugin, which registers m_zoneId with
             // AdColony.
             m_zoneId = "YOUR_ADCOLONY_TEST_ZONE_ID";
         }

         // Configure AdColony.
         ConfigureAdColonyPlugin();

         // These subscribe to static AdColony events. Init is expected once per instance, because
         // a second call would add every handler again and each would then run twice.
         AddOnVideoStartedMethod(OnVideoStarted);
         AddOnVideoFinishedMethod(OnVideoFinished);
         AddOnV4VCResultMethod(OnV4VCResult);
         AddOnAdAvailabilityChangeMethod(OnAdAvailabilityChange);

         // set adcolony custom id.
         byte[] appIdAsBytes = System.Text.Encoding.UTF8.GetBytes(StateManager.Instance.ProfileManager.Profile.id);
         // The profile id is sent as Base64 of its UTF-8 bytes, so the custom id holds only ASCII.
         // For example, "ab" gives bytes 0x61 0x62 and then "YWI=". A null id throws in GetBytes.
         string base64Str = Convert.ToBase64String(appIdAsBytes);
         
         AdColony.SetCustomID(base64Str);
     }

     /// <summary>
     /// Main method to call to play an AdColonyVideo.
     /// Directly show the video (when reward popup is disabled)
     /// or offer a video before playing it. 
     /// When a reward is available and offer is false it sends an event to AdColony to 
     /// indicate the video has to start before displaying.
     /// </summary>
     /// <param name="_rewardType">Reward type that will determines if we can revive.</param>
     /// <param name="_showPopUpAfter">If AdColony should show its popup after the ad is played.</param>
     /// <param name="_offerV4VcBeforePlay">If an offer should be shown before the ad is played.</param>
     public void ShowAdColonyVideo(ERewardType _rewardType, bool _offerV4VcBeforePlay = false, bool _showPopUpAfter = false)
     {
        if(!IsAvailable)
            return;

        // Stored on the instance and read later in OnV4VCResult, so the result is judged by the
        // reward type of the most recent call.
        this._rewardType = _rewardType;

         // If we want to offer before play
         if(_offerV4VcBeforePlay && IsVideoAvailableByZoneKey(m_zoneKey))
         {
             // Show our custom popup, AdColony will be triggered after.
             ShowAdPopup();
         }
         else
         {
             // The offer flag is always false on this path, so a V4VC zone plays through ShowV4VC
             // and never through OfferV4VC.
             ShowVideoAdByZoneKey(m_zoneKey, false, _showPopUpAfter);
         }
     }

     /// <summary>
     /// Overload of the main method. Register to the internal event.
     /// </summary>
     /// <param name="_rewardType">Reward type that will determines if we can revive.</param>
     /// <param name="_showPopupAfter">If AdColony should show its popup after the ad is played.</param>
     /// <param name="_offerV4VcBeforePlay">If an offer should be shown before the ad is played.</param>
     public void ShowAdColonyVideoWithCallback(ERewardType _rewardType, bool _offerV4VcBeforePlay = false, bool _showPopupAfter = false)
     {
        if(!IsAvailable)
            return;

         // Each call adds another pair of handlers. They remove themselves only when a collect
         // callback fires, so a second call before any result makes each handler run twice.
         RegisterToAdColonyCallbacks();

         ShowAdColonyVideo(_rewardType, _offerV4VcBeforePlay, _showPopupAfter);
     }

     #region AdColony Methods

     // Add/remove the AdColony event when a video starts
     public void AddOnVideoStartedMethod(AdColony.VideoStartedDelegate onVideoStarted)
     {
         AdColony.OnVideoStarted += onVideoStarted;
     }
     public void RemoveOnVideoStartedMethod(AdColony.VideoStartedDelegate onVideoStarted)
     {
         AdColony.OnVideoStarted -= onVideoStarted;
     }

     // Add/remove the AdColony event when a video ends
     public void AddOnVideoFinishedMethod(AdColony.VideoFinishedDelegate onVideoFinished)
     {
         AdColony.OnVideoFinished += onVideoFinished;
     }
     public void RemoveOnVideoFinishedMethod(AdColony.VideoFinishedDelegate onVideoFinished)
     {
         AdColony.OnVideoFinished -= onVideoFinished;
     }

     void AddOnV4VCResultMethod(AdColony.V4VCResultDelegate onV4VCResult)
     {
         AdColony.OnV4VCResult += onV4VCResult;
     }

     void AddOnAdAvailabilityChangeMethod(AdColony.AdAvailabilityChangeDelegate onAdAvailabilityChange)
     {
         AdColony.OnAdAvailabilityChange += onAdAvailabilityChange;
     }

     #endregion

     #region Callbacks

     /// <summary>
     /// Sets the boolean to enable pause when an ad is played.
     /// </summary>
     void OnVideoStarted()
     {
         HasTriggeredAdColonyVideo = true;
     }

     /// <summary>
     /// Sets the boolean to enable pause and calls the callback when an ad is finished playing.
     /// </summary>
     /// <param name="_adWasShown">If the ad passed via AdColony reward or killswitch.</param>
     void OnVideoFinished(bool _adWasShown)
     {
         // The callback runs before the flag is reset, so handlers still see
         // HasTriggeredAdColonyVideo as true.
         if(OnVideoFinishedCallback != null)
             OnVideoFinishedCallback(_adWasShown);

         HasTriggeredAdColonyVideo = false;
     }

     /// <summary>
     /// Callback when V4VC is played and finished.
     /// </summary>
     /// <param name="_success">If the ad passed via AdColony reward or killswitch.</param>
     /// <param name="_name">Currency name.</param>
     /// <param name="_amount">The reward amount.</param>
     void OnV4VCResult(bool _success, string _name, int _amount)
     {
        // The timestamp is recorded for every result, including failures and Revive.
        LocalStorage.Instance.CTACounterSetTimestamp(LocalStorage.CTACounterLastAdColony);

         // Revive results stop here, so no reward is collected and neither collect callback fires.
         // Handlers added by ShowAdColonyVideoWithCallback stay registered until a later
         // MysteryBox result removes them.
         if(_rewardType == ERewardType.Revive)
             return;

         if (_success)
         {
             // we want to show the blocker here we call every call before setting up the request
             UINetworkAdaptor.BlockedNetworkRequest(
                 delegate(AsyncCallback _asyncResult)
                 { StateManager.Instance.ProfileManager.CollectAdRewards(_asyncResult); },
                 null,
                 delegate(IAsyncResult _response)
                 {
                     // This stays null when the server response is not an error.
                     ErrorState error = null;
                     if (_response.IsError())
                     {
                         error = new ErrorState()
                         {
                             ErrorCode = ErrorCode.ADCOLONY_REWARDS_SERVER_CONSUMPTION_FAILED,
                             ErrorGroup = ErrorCategory.ADCOLONY
                         };
                     }

                     // either we fail to reach the server or we reach it and it fails
                     if (error != null)
                     {
                         PopUpConfiguration popup = UIErrorHelper.GetDefaultPopUpConfiguration(error.ErrorCode, error.ErrorGroup);
                         Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popup);

                         // With ShowAdColonyVideoWithCallback in use, OnAdWatchedFailed runs here
                         // and shows its own CollectAdRewardsFailed popup as well.
                         if(CollectRewardsFailedCallback != null)
                             CollectRewardsFailedCallback();

                     }
                     else
                     {
                         if(CollectRewardsSuccessfulCallback != null)
                             CollectRewardsSuccessfulCallback(_name, _amount);
                     }
                 }
             );
         }
         else
         {
             // Here the callback fires before the popup is shown. In the server-failure branch
             // above it fires after.
             if(CollectRewardsFailedCallback != null)
                 CollectRewardsFailedCallback();

             PopUpConfiguration popup = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.ADCOLONY_V4VC_TRANSACTION_FAILED,
                 ErrorCategory.ADCOLONY);
             Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popup);
         }
     }

     /// <summary>
     /// The callback for when the availability of the video zone by id changes; for V4VC ads, indicates
     /// whether it is possible to actually offer an ad for a reward.
     /// </summary>
     /// <param name="_avail">If the zone is available or not.</param>
     /// <param name="_zoneId">Id of the video zone</param>
     void OnAdAvailabilityChange(bool _avail, string _zoneId)
     {
         // One static flag covers every zone and the zone id is ignored. The last change from any
         // zone wins.
         s_isVideoAvailable = _avail;
     }

     #endregion

     #region Ad Play Helpers
     /// <summary>
     /// Main method when rewards for video/CTA are enabled for players.
     /// Offers a player the possibility to play an add for a reward.
     /// </summary>
     void ShowAdPopup()
     {
         PopUpConfiguration pc = new PopUpConfiguration
         {
             Heading = LocalizationManager.Instance.Get(StringId.RewardsOfferAdColonyHeading),
             Aligntarget = UIPopup.EContentAlignTarget.Heading,
             ShowCloseButton = false,
             Data = new UserConfirmationContent.ConfirmationData()
             {
                 Description = LocalizationManager.Instance.Get(StringId.RewardsOfferAdColonyContent)
             },
             Buttons = new PopUpButtonConfiguration[]
             {
                 new PopUpButtonConfiguration()
                 {
                     ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                     Label = LocalizationManager.Instance.Get(StringId.UIButtonNoThanks),
                     OnButtonPressed = delegate(object _o)
                     {
                         Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                     },
                 },
                 new PopUpButtonConfiguration()
                 {
                     ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                     Label = LocalizationManager.Instance.Get(StringId.UIButtonYes),
                     OnButtonPressed = delegate(object _o)
                     {
                         Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                         // This call uses the default offer flag of false, so the video plays
                         // directly instead of reopening this popup. The reward type is forced to
                         // MysteryBox.
                         ShowAdColonyVideo(ERewardType.MysteryBox);
                     }
                 }
             }
         };
         Singleton<UIScreenManager>.Instance.ShowPopUpScreen(pc);
     }


     /// <summary>
     /// Method to call the ADC video according to the ZoneKey.
     /// </summary>
     /// <param name="_zoneIdKey">The zone key assigned when the zone was registerd.</param>
     /// <param name="_offerV4VcBeforePlay">If an offer should be triggered before the ad is triggered.</param>
     /// <param name="_showPopUpAfter">If AdColony should show its popup after the ad is played.</param>
     void ShowVideoAdByZoneKey(string _zoneIdKey, bool _offerV4VcBeforePlay = false, bool _showPopUpAfter = false)
     {
         ADCVideoZone vz = GetVideoZoneObjectByKey(_zoneIdKey);
         string zoneId = GetZoneIdByKey(_zoneIdKey);

         // The zone is dereferenced only after this check. An unknown key returns false here, so a
         // null vz never reaches the branches below.
         if (IsVideoAvailableByZoneKey(_zoneIdKey))
         {
             if(vz.zoneType == ADCVideoZoneType.Interstitial)
                 AdColony.ShowVideoAd(zoneId);
             else if( vz.zoneType == ADCVideoZoneType.V4VC)
             {
                 if(_offerV4VcBeforePlay)
                     AdColony.OfferV4VC(_showPopUpAfter, zoneId);
                 else
                     AdColony.ShowV4VC(_showPopUpAfter, zoneId);
             }
             else
             {
                 // This shows when the zone is registered with a type other than Interstitial or
                 // V4VC.
                 PopUpConfiguration pc = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.ADCOLONY_ZONE_UNAVAILABLE, ErrorCategory.ADCOLONY);
                 Singleton<UIScreenManager>.Instance.ShowPopUpScreen(pc);
             }
         }
         else
         {
             // This class is not a MonoBehaviour, so the coroutine is hosted on Main.
             // DetermineError never yields before finishing, so the popups are shown during the
             // StartCoroutine call itself.
             Main.Instance.StartCoroutine(DetermineError());
         }
     }

    IEnumerator DetermineError()
    {
        ErrorState errorObject = null;
        NetworkReachability internet = Application.internetReachability;
        // Only NotReachable produces the connection error. Any other reachability shows the
        // generic popup asking the player to try later.
        switch (internet)
        {
            case NetworkReachability.NotReachable:
                errorObject = new ErrorState()
                {
                    ErrorCode = AcierProtocol.ErrorCode.NoNetworkConnection,
                    ErrorGroup = ErrorCategory.Reachability
                };
                break;
            default:
                PopUpConfiguration configFor = new PopUpConfiguration()
                {
                    Data = new ErrorContent.ErrorData()
                    {
                        Description = LocalizationManager.Instance.Get(StringId.RewardsOfferAdColonyFooter)
                    },
                    OnCloseButtonClicked = delegate()
                    {
                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                    },
                    Aligntarget = UIPopup.EContentAlignTarget.Top,
                    Heading =  LocalizationManager.Instance.Get(StringId.ErrorPopupHeading),
                    Buttons = new PopUpButtonConfiguration[] {
                        new PopUpButtonConfiguration()
                        {
                            Label = LocalizationManager.Instance.Get(StringId.PopupButtonOk),
                            ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                            OnButtonPressed = (_o) =>
                            {
                                Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                            }
                        }
                    }

                };
                Singleton<UIScreenManager>.Instance.ShowPopUpScreen(configFor);
                break;
        }

        // errorObject is only set in the NotReachable branch, so at most one of the two popups is
        // shown.
        if(errorObject != null)
        {
            PopUpConfiguration popup = UIErrorHelper.GetDefaultPopUpConfiguration(errorObject.ErrorCode, errorObject.ErrorGroup);
            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popup);
        }

        yield break;
    }

    #endregion
    
    #region Rewards popup
 void RegisterToAdColonyCallbacks()
 {
    CollectRewardsSuccessfulCallback += OnAdWatchedSuccessful;
    CollectRewardsFailedCallback += OnAdWatchedFailed;
 }

 void DeregisterToAdColonyCallbacks()
 {
    CollectRewardsSuccessfulCallback -= OnAdWatchedSuccessful;
    CollectRewardsFailedCallback -= OnAdWatchedFailed;
 }

 void OnAdWatchedSuccessful(string _type, int _amount)
 {
     // Deregistering first stops this handler from firing again on the next result.
     DeregisterToAdColonyCallbacks();

     PopUpConfiguration pc = new PopUpConfiguration
    { 
           ShowCloseButton = true,
           OnCloseButtonClicked = delegate()
           {
               Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
           },
           Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
           Heading = LocalizationManager.Instance.Get(StringId.RewardsCongratulationsHeading),
           Buttons = new PopUpButtonConfiguration[]
           {
                new PopUpButtonConfiguration()
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    Label = LocalizationManager.Instance.Get(StringId.PopupButtonOk),
                    OnButtonPressed = delegate(object _o)
                    {
                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                    },
                }

           },
           Data = new ErrorContent.ErrorData()
           {
               Description = LocalizationManager.Instance.Get(StringId.RewardsCongratulationsContentReward,
                     new StringMapper
                    {
                        { "NumItems",  _amount}
                     }
                )            
           }
    };

    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(pc);
 }

 /// <summary>
 /// Deregistering here too keeps the handler count balanced whichever outcome arrives.
 /// </summary>
 void OnAdWatchedFailed()
 {
     DeregisterToAdColonyCallbacks();
     PopUpConfiguration popup = UIErrorHelper.GetDefaultPopUpConfiguration(ErrorCode.ADCOLONY_REWARDS_SERVER_CONSUMPTION_FAILED, ErrorCategory.ADCOLONY);
     Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popup);
 }
 #endregion


  #region Helpers

     /// <summary>
     /// Configure AdColony with the zone added to the manager.
     /// </summary>
     void ConfigureAdColonyPlugin()
     {
         // The zone must be in the dictionary before Configure, because Configure receives the
         // zone id array built from it.
         AddZoneToManager(m_zoneKey, m_zoneId, ADCVideoZoneType.V4VC);

         AdColony.Configure(_version, m_appId, GetVideoZoneIdsAsStringArray());
     }
     /// <summary>
     /// Add a new zone to the manager.
     /// </summary>
     /// <param name="_zoneKey">Key used to refere to the zone and contact it in the game.</param>
     /// <param name="_zoneId">The zone ID <see>http://sdk.adcolony.com/simple_video.rb</see></param>
     /// <param name="_videoZoneType">The type of zone: Regular Video/V4VC.</param>
     void AddZoneToManager(string _zoneKey, string _zoneId, ADCVideoZoneType _videoZoneType)
     {
         // Force key to lower-case (avoid routines all over)
         _zoneKey = _zoneKey.ToLower();

         // Check that the key is not already added.
         if(ContainsZoneKey(_zoneKey))
         {
            // A duplicate key is ignored and the first zone id is kept.
            return;
         }

         // Add a new video zone.
         _videoZones.Add(_zoneKey, new ADCVideoZone(_zoneId, _videoZoneType));
     }

     /// <summary>
     /// Method to check if an video is available depending on its zone key.
     /// </summary>
     /// <returns><c>true</c>if the Ad is available.</returns>
     bool IsVideoAvailableByZoneKey(string _zoneKey)
     {
         bool isAvailable = false;

         if(ContainsZoneKey(_zoneKey))
         {
             ADCVideoZone vz = GetVideoZoneObjectByKey(_zoneKey);

             if(vz != null)
             {
                 if(vz.zoneType == ADCVideoZoneType.Interstitial)
                 {
                     // Zone types other than Interstitial and V4VC leave the result false.
                     isAvailable = AdColony.IsVideoAvailable(vz.zoneId);
                 }
                 else if(vz.zoneType == ADCVideoZoneType.V4VC)
                 {
                     isAvailable = AdColony.IsV4VCAvailable(vz.zoneId);
                 }
             }
         }
         return isAvailable;
     }

     /// <summary>
     /// Get a specific zone video by its key.
     /// </summary>
     /// <returns>The video zone object that holds the zoneId and its VideoZoneType </returns>
     /// <param name="_key">The zone key assigned when the zone was registerd.</param>
     ADCVideoZone GetVideoZoneObjectByKey(string _key)
     {
         // Keys are lowercased on every lookup, so "Zone" and "zone" refer to the same entry.
         _key = _key.ToLower();
         return ContainsZoneKey(_key) ? _videoZones[_key] : null;
     }

     /// <summary>
     /// Method to get the zone id from a specified zone key
     /// </summary>
     /// <returns>The zone id, or an empty string when the key is unknown.</returns>
     /// <param name="_key">Provided zone key</param>
     string GetZoneIdByKey(string _key)
     {
         _key = _key.ToLower();
         // An unknown key yields an empty string rather than null.
         return ContainsZoneKey(_key) ? _videoZones[_key].zoneId : string.Empty;
     }

     /// <summary>
     /// Method to check if the key provided is already there on the list.
     /// </summary>
     /// <param name="_key">The zone key assigned when the zone was registerd.</param>
     /// <returns>If the video zone exists in the manager List.</returns>
     bool ContainsZoneKey(string _key)
     {
         _key = _key.ToLower();
         return _videoZones.ContainsKey(_key);
     }

     /// <summary>
     /// Method to return the list of video zone as a string[]
     /// </summary>
     /// <returns>The array of zone as string[].</returns>
     string[] GetVideoZoneIdsAsStringArray()
     {

         var d = _videoZones;
         // The array order follows the dictionary's enumeration order.
         var strArray = new string[_videoZones.Count];
         int i = 0;
         foreach(var kvp in d)
         {
             strArray[i] = kvp.Value.zoneId;
             i++;
         }

         return strArray;
     }

     #endregion
}
