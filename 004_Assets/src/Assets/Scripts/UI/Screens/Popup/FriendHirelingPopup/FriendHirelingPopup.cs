/*
 * Static flow that can ask the player to add a hireling's owner as a friend before the mission
 * popup queue continues. RecordMissionData captures the hireling and the is-friend flag from the
 * mission state, or clears them. Show checks ShouldOpen and either opens the popup or proceeds at
 * once. Pressing add hides the popup and sends a blocking friend request; on success, a
 * notification appears and the flow proceeds. Errors go to a FriendErrorHandler built with
 * callbacks that re-show the popup or proceed. Proceed clears the recorded data and advances
 * PopupQueue.
 */
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.SocialScreen;
using Assets.Scripts.UI.State;
using AcierProtocol;
using System;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Screens.Popup.FriendHirelingPopup
{
    public class FriendHirelingPopup
    {
        /// <summary>
        /// Shared by RecordMissionData, Show and the request callbacks; being static, only one
        /// hireling is tracked at a time.
        /// </summary>
        public static HirelingAssassin Hireling { get; set; }
        public static bool HirelingIsFriend { get; set; }

        /// <summary>
        /// Created on the first request and reused for later ones.
        /// </summary>
        private static FriendErrorHandler ErrorHandlerAddFriend;


        /// <summary>
        /// All four must hold: a hireling was recorded, it is not already a friend, its type is
        /// ASSASSIN, and the player has the friending entitlement.
        /// </summary>
        public static bool ShouldOpen()
        {
            return Hireling != null
                  && !HirelingIsFriend
                  && Hireling.hirelingType == HirelingAssassin.EHirelingType.ASSASSIN
                  && StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.FriendingEntitlementGUID);
        }

        public static void Show()
        {
            // When the popup should not open, the queue is advanced immediately so the flow
            // continues without it.
            if (ShouldOpen() == false) { Proceed(); return; }

            var buttons = new[]
            {
                new PopUpButtonConfiguration
                {
                    Label = LocalizationManager.Instance.Get(StringId.FRIEND_MISSION_ASSASSIN_ADD),
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    OnButtonPressed = delegate (System.Object _data)
                    {
                        // The popup is hidden before sending; moving on is then left to the
                        // response or the error handler.
                        UIScreenManager.Instance.HideCurrentPopupScreen();
                        RequestFriendHireling();
                    },
                    Data = true
                }
            };

            PopUpConfiguration popupConfiguration = new PopUpConfiguration
            {
                Aligntarget = UIPopup.EContentAlignTarget.Heading,
                Heading = LocalizationManager.Instance.Get(StringId.FRIEND_MISSION_ASSASSIN_TITLE),
                Buttons = buttons,
                ShowCloseButton = true,
                OnCloseButtonClicked = delegate()
                {
                    // Closing counts as declining: the popup is hidden and the flow moves on.
                    UIScreenManager.Instance.HideCurrentPopupScreen();
                    Proceed();
                },
                Data = new FriendHirelingContent.FriendHirelingData
                {
                    Hireling = Hireling
                }
            };

            UIScreenManager.Instance.ShowPopUpScreen(popupConfiguration);
        }

        private static void Proceed()
        {
            // Clearing the hireling first means a later Show finds nothing to open until
            // RecordMissionData runs again.
            ResetMissionData();
            if (ErrorHandlerAddFriend != null)
            {
                ErrorHandlerAddFriend.AddedFriendHash = null;
            }
            Mission.UI.UiMain.Instance.FlowHandler.PopupQueue.Proceed();
        }

        private static void RequestFriendHireling()
        {
            if (ErrorHandlerAddFriend == null)
            {
                // The converter ignores its argument and always returns the current hireling's
                // user name.
                ErrorHandlerAddFriend = new FriendErrorHandler(ConvertAlreadyFriendHashToUsername, () => Show(), () => Proceed());
            }

            ErrorHandlerAddFriend.AddedFriendHash = Hireling.userIdHash;
            // BlockedNetworkRequest sends the friend request for the stored hash with
            // HIRELING_MANAGER as origin, routing errors to the handler and the result to
            // OnResponseFriendHireling.
            UINetworkAdaptor.BlockedNetworkRequest(result => 
                                                   StateManager.Instance.ProfileManager.SendFriendRequest(    Hireling.userIdHash, EModuleOrigin.HIRELING_MANAGER, result),
                                                   ErrorHandlerAddFriend,
                                                   OnResponseFriendHireling);
        }

        static void OnResponseFriendHireling(IAsyncResult _response)
        {
            // Only success is handled here; errors are left to ErrorHandlerAddFriend and its show
            // and proceed callbacks.
            if (_response.IsError() == false)
            {
                // Hireling is still set at this point, because Proceed, which clears it, runs only
                // after the notification.
                FriendUtil.NotificationGeneric(StringId.DRAFT_NOTIFICATION_ADD_FRIEND_MESSAGE, new StringMapper
                {
                    {"player_name", Hireling.userName}
                });

                Proceed();
            }
        }

        private static string ConvertAlreadyFriendHashToUsername(string _userIdHash)
        {
            return Hireling.userName;
        }

        #region Record mission datas
        public static void RecordMissionData()
        {
            // Recording needs a build without a fixed avatar and a mission that is not a timed
            // rounds-survival objective; if either fails, or the token says the hireling cannot be
            // befriended, the state is reset.
            if (Main.Instance.BuildDefinition.AvatarFixed == false &&
                Main.Instance.SceneLoader.CurrentMissionDescription.ObjectiveType != EObjectiveType.RoundsSurvivalTimed)
            {
                var profileManager = StateManager.Instance.ProfileManager;

                if (StateManager.Instance.ProfileManager.MissionToken.hirelingCanBeFriend)
                {
                    UIAssasinId hirelingId = profileManager.LastSelectedHirelingId;
                    // The hireling is looked up by the last selected hireling id, and the friend
                    // flag comes from the mission token.
                    Hireling = profileManager.GetHireling(hirelingId);
                    HirelingIsFriend = profileManager.MissionToken.hirelingIsFriend;
                    return;
                }
            }
            // End of recording
            ResetMissionData();
        }

        public static void ResetMissionData()
        {
            Hireling = null;
            HirelingIsFriend = false;
        }
        #endregion
    }
}
