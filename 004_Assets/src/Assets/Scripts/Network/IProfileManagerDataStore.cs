using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AcierProtocol;
using LORNEREX.Mobile.Net;

namespace Assets.Scripts.Network
{
    //This interface class encapsulates interaction with player profiles.
    public interface IProfileManagerDataStore
    {
        /// <summary>
        /// Invokes UserProfile.GetUpdate
        /// This is used to get the data of the player profile such as friends,items,missions from server
        /// </summary>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        /// <param name="_callDepth">A parameter for internal request resending limiting.</param>
        void UpdateUserProfile(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0);

        /// <summary>
        /// Invokes UserProfile.GetUpdate
        /// This is used to get the data of the player profile such as friends,items,missions from server
        /// It allows to specificy from which part of profile the data should be fetched
        /// </summary>
        /// <param name="_needInventory">if set to <c>true</c> [need inventory].</param>
        /// <param name="_needAssassins">if set to <c>true</c> [need assassins].</param>
        /// <param name="_needResources">if set to <c>true</c> [need resources].</param>
        /// <param name="_needMissions">if set to <c>true</c> [need missions].</param>
        /// <param name="_needCounter">if set to <c>true</c> [need counter].</param>
        /// <param name="_needAchievements">if set to <c>true</c> [need achievements].</param>
        /// <param name="_needTutorial">if set to <c>true</c> [need tutorial].</param>
        /// <param name="_needEntitlements">if set to <c>true</c> [need entitlements].</param>
        /// <param name="_needUserSettings">if set to <c>true</c> [need user settings].</param>
        /// <param name="_needProgressionQuests">if set to <c>true</c> [need progression quests].</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        /// <param name="_callDepth">A parameter for internal request resending limiting.</param>
        void UpdateUserProfile(bool _needInventory, bool _needAssassins, bool _needResources, bool _needMissions, bool _needCounter,
            bool _needAchievements, bool _needTutorial, bool _needEntitlements, bool _needUserSettings, bool _needProgressionQuests, bool _needEventsProgress,
            AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0);

        /// <summary>
        /// Invokes UserProfile.ModifyUserSettings
        /// This is used to modify the player personal settings such as language and rendering quality
        /// </summary>
        /// <param name="_userSettings">The user setting messages to be sent to the server.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ModifyUserSettings(UserSettings _userSettings,
							AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ModifyName
        /// This is used to modify the name of the player with approval of server and database management
        /// </summary>
        /// <param name="_profileName">Name of the new profile.</param>
        /// <param name="_socialNetwork">The social network.</param>
        /// <param name="_origin">The origin of the request. In other words where is this invoked.</param>
        /// <param name="_forceFacebookLinkToCurrent">if set to <c>true</c> [force facebook link to current].</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void ModifyPlayerProfileName(string _profileName, ESocialNetwork _socialNetwork, [Optional, DefaultParameterValue(null)] string _fbAccessToken,
									[Optional, DefaultParameterValue(EModuleOrigin.ModuleOrigin_Invalid)] EModuleOrigin _origin, bool _forceFacebookLinkToCurrent = false,
                                    AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetStatics
        /// This is used to get the static data of the whole game such as prices of items, products in the store,
        /// item configurations,mission configurations etc. No need to call this too often since it is downloadable in different ways
        /// </summary>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        /// <param name="_callDepth">A parameter for internal request resending limiting.</param>
        void GetStatics(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0);
        
        /// <summary>
        /// Invokes UserProfile.BuyResources
        /// This is used to buy resources with virtual money from server
        /// </summary>
        /// <param name="_resourceAmounts">The resources to be bought.</param>
        /// <param name="_origin">The origin of the request. In other words where is this invoked.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void BuyResources(Dictionary<int, long> _resourceAmounts, EModuleOrigin _origin,
                          AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.TrainAssassin
        /// This is used to train assassins with skill points that has been gained by Pve or Pvp
        /// </summary>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_skillTierClass">The skill tier class.</param>
        /// <param name="_tierId">The tier identifier.</param>
        /// <param name="_tierSkillType">Type of the tier skill.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void TrainAssassin(string _assassinId, AssassinSkillInTraining.SkillClass _skillTierClass,
            int _tierId, AssassinSkillInTraining.SkillType _tierSkillType,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.TrainAssassinTut
        /// This is used to train assassins in tutorial without spending any skill points
        /// </summary>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_skillTierClass">The skill tier class.</param>
        /// <param name="_tierId">The tier identifier.</param>
        /// <param name="_tierSkillType">Type of the tier skill.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void TrainAssassinDuringTutorial(string _assassinId, AssassinSkillInTraining.SkillClass _skillTierClass,
           int _tierId, AssassinSkillInTraining.SkillType _tierSkillType,
           AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.UnlockTier
        /// This is used to unlock a tier in skill tree of an assassin that enables to use more skills
        /// </summary>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_tierId">The tier identifier.</param>
        /// <param name="_skillClass">The skill class.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void UnlockTier(string _assassinId, int _tierId, AssassinSkillInTraining.SkillClass _skillClass,
				AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Invokes the passive skill unlock for the tier of an assassin's skill tree, the passive
		/// counterpart of UnlockTier. It takes the same assassin, tier and skill class arguments,
		/// so a tier id valid for UnlockTier is the kind of value expected here.
		/// </summary>
		void UnlockPassiveSkill(string _assassinId, int _tierId, AssassinSkillInTraining.SkillClass _skillClass,
				AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.EquipAssassin
        /// This is used to equip an item to an assassin that enhance the power of the assassin generally
        /// </summary>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_elementId">The element identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void EquipElement(string _assassinId, string _elementId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.UnequipAssassin
        /// This is used to unequip an item from an assassin
        /// </summary>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_elementId">The element identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void UnequipElement(string _assassinId, string _elementId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.SellItem
        /// This is used to item which effects the assassins damage etc. Can sell with all different statuses and makes back a money.
        /// This money can be used to buy new items.
        /// </summary>
        /// <param name="_itemId">The item identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void SellItem(string _itemId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Invokes UserProfile.OpenMission
		/// Signals the server to start a mission for a user profile that has been chosen by player from game client.
		/// </summary>
		/// <param name="_missionGuid">The mission identifier.</param>
		/// <param name="_assassinId">This identifier of the assassin that is partnering the player in mission.</param>
		/// <param name="_hirelingId">The hireling identifier that is went ahead as a birdfriend in mission.</param>
		///  <param name="_campaignId">The campaign that mission is a part of. Can be null for PvP missions</param>
		/// <param name="_rank">Rank of the mission for determining loot generation for PvE. It can be None for PvP, infinite back mission and other continue missions.</param>
		/// <param name="_isRetry">if set to <c>true</c> from beggining of the mission.</param>
		/// <param name="_callback">Request callback.</param>
		/// <param name="_scheduler">The scheduler where callback is executed.</param>
         void OpenMission(string _missionGuid, string _assassinId, string _hirelingId, string _campaignId, int _rank, bool _isRetry,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Invokes UserProfile.EndMission
		/// Signals the server that player has ended a mission and tells server is mission successful
		/// </summary>
		/// <param name="_missionResult">Results of the mission such as scores,items found,kills, assassin actions.</param>
		/// <param name="_ticket">The ticket of the mission.</param>
		/// <param name="_won">if set to <c>true</c> [won].</param>
		/// <param name="_callback">Request callback.</param>
		/// <param name="_scheduler">The scheduler where callback is executed.</param>
        void EndMission(MissionResult _missionResult, string _ticket, bool _won,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        
        /// <summary>
        /// Invokes UserProfile.GetMissionInfo
        /// This is used to get mission loot prediction in game between cities for mission details view
        /// </summary>
        /// <param name="_missionGuid">The mission unique global identifier.</param>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_hirelingId">The hireling identifier.</param>
        /// <param name="_campaignId">The campaign identifier.</param>
        /// <param name="_rank">The rank.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void GetMissionInfo(string _missionGuid, string _assassinId, string _hirelingId, string _campaignId, int _rank, 
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Invokes UserProfile.RemoveHirelingAndMission
		/// This is used to remove ongoing mission and set to a new mission branch in PvE
		/// </summary>
		/// <param name="_campaignId">The campaign identifier which should be removed ongoing mission.</param>
		/// <param name="_missionId">The mission identifier that should be added as next mission.</param>
		/// <param name="_assassinId">The assassin identifier.</param>
		/// <param name="_rank">The rank.</param>
		/// <param name="_callback">Request callback.</param>
		/// <param name="_scheduler">The scheduler where callback is executed.</param>
        void RemoveHirelingAndMission(string _campaignId, string _missionId, string _assassinId, int _rank, 
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Invokes UserProfile.RefreshMissionList
		/// This is used to force server to regenerate mission list for a certain rank of PvE campaigns
		/// Mostly used for refreshing Pve campaigns (costs soft money)
		/// </summary>
		/// <param name="_assassinId">The assassin identifier.</param>
		/// <param name="_rank">The rank of PvE.</param>
		/// <param name="_callback">Request callback.</param>
		/// <param name="_scheduler">The scheduler where callback is executed.</param>
        void RefreshMissionList(string _assassinId, int _rank, 
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.Revive
        /// This is used to revive through invoking server on an critically injured/dead profile
        /// Revive cost is calculated out of track
        /// </summary>
        /// <param name="_missionToken">The mission token.</param>
        /// <param name="_paymentResource">The payment resource.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void Revive(string _missionToken, EResourceType _paymentResource,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.CreateAssassin
        /// This is used to create new assassin for player with unique avatar type, name, initial skill tree.
        /// </summary>
        /// <param name="_avatarType">Type of the avatar.</param>
        /// <param name="_headGuid">The head identifier.</param>
        /// <param name="_customName">Name of the custom.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void CreateAssassin(Assassin.EClassTypeId _avatarType, string _headGuid, string _customName, 
			int _firstNameLocaId, int _lastNameLocaId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Invokes UserProfile.DeleteAssassin
		/// This is used to delete assassin from a profile.
		/// </summary>
		/// <param name="_assassinId">The assassin identifier.</param>
		/// <param name="_callback">Request callback.</param>
		/// <param name="_scheduler">The scheduler where callback is executed.</param>
		void DeleteAssassin(string _assassinId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetForeignAvatar
        /// This is used to get a foreign assassin which will be displayed in foreign assassin profile view.
        /// </summary>
        /// <param name="_userIdHash">The user identifier hash.</param>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void GetForeignAssassinByAssassinId(string _userIdHash, string _assassinId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetForeignAvatar
        /// This is used to get a foreign assassin which will be displayed in foreign assassin profile view.
        /// </summary>
        /// <param name="_hirelingId">The hireling identifier.</param>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void GetForeignAssassinByHirelingId(string _hirelingId, string _assassinId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetForeignAvatar
        /// This is used to get a foreign assassin which will be displayed in foreign assassin profile view.
        /// </summary>
        /// <param name="_userId">The user identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void GetForeignAssassinByUserId(string _userId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ResetSkillTree
        /// This is used to reset the skill tree of an assassin after payment with resources.
        /// </summary>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_skillClass">The skill class.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ResetSkillTree(string _assassinId, AssassinSkillInTraining.SkillClass _skillClass,
				AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Sets the extended class of an assassin to the given class type. The payment resource
		/// picks which resource type pays for the change, the same way Revive and the slot
		/// purchases take an EResourceType for payment.
		/// </summary>
		void SetExtendedClass(string _assassinId, Assassin.EClassTypeId classType, EResourceType _resource,
				AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.UpdateSkillWheel
        /// This is used to update the skill wheel of an assassin which is the visual skills that is 
        /// placed in 4 fields up,down,left,right. One per field.
        /// </summary>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="skillWheel">The skill wheel.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void UpdateSkillWheel(string _assassinId, SkillWheel skillWheel,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        
        /// <summary>
        /// Invokes UserProfile.PurchaseInGameShopItem
        /// This is used to purchase some item in in-game shop which deprecated since there is no in-game shop anymore.
        /// Only meta-game bundle purchases coming from iTunes-Store or Google Play-Store remains.
        /// </summary>
        /// <param name="_costs">The costs.</param>
        /// <param name="_shopItemId">The shop item identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void PurchaseInGameShopItem(Resources _costs, string _shopItemId, 
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Buys one more assassin slot. The count of slots already purchased is sent along with the
		/// request, so it has to reflect the profile as last received from the server, or the
		/// request is made against a stale count.
		/// </summary>
		void PurchaseAssassinSlot(int _numAlreadyPurchasedSlots, EResourceType _paymentResource, 
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Buys inventory slots, paid with the chosen resource type. Unlike PurchaseAssassinSlot,
		/// the integer here is the number of slot purchases requested rather than the number
		/// already owned.
		/// </summary>
		void PurchaseInventorySlot(int _numSlotPurchases, EResourceType _paymentResource,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Sends an App Store receipt to the server for checking. The product, transaction and
		/// original transaction ids travel together with the receipt data, and the currency code,
		/// cost and formatted price are passed as strings exactly as the store reported them.
		/// </summary>
		void VerifyReceipt(string _productId, string _transactionId, string _originalTransactionId, string _receiptData,
			string _currencyCode, string _cost, string _formattedPrice,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Google Play counterpart of VerifyReceipt. Instead of transaction ids it carries the
		/// receipt signature next to the receipt data, and the price fields are passed as strings
		/// in the same way.
		/// </summary>
		void VerifyGoogleReceipt(string _productId, string _receiptSignature, string _receiptData,
			string _currencyCode, string _cost, string _formattedPrice,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Queries the server for the link status of a social network account, identified by its
		/// access token.
		/// </summary>
		void QueryFbStatus(string _accessToken, ESocialNetwork _socialNetwork,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Same status query as QueryFbStatus, but keyed by the social network user id instead of
		/// an access token.
		/// </summary>
		void QueryFbStatusById(string _facebookId, ESocialNetwork _socialNetwork,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetMailHeaders
        /// This is used to get list of mails as headers without actual message content 
        /// </summary>
        /// <param name="_lastTimeStamp">The time stamp of the last request.</param>
        /// <param name="_maxHeaders">Maximum headers which should be requested from server.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void GetMailHeaders(long _lastTimeStamp, int _maxHeaders = 0,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetMailBody
        /// This is used to get a certain mail header's message body
        /// </summary>
        /// <param name="_headerId">The header identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void GetMailBody(string _headerId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.SendMail
        /// This is used to send mail in profile and make player friends with user. This supersedes friend request
        /// </summary>
        /// <param name="_receiverId">The user identifier (hash).</param>
        /// <param name="_subject">The subject of the mail.</param>
        /// <param name="_body">The body of the mail message.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void SendMail(string _receiverId, string _subject, string _body,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.DeleteMails
        /// This is used to delete mails from mail box such as intrusion in mail box, incoming friend request, information etc.
        /// </summary>
        /// <param name="_headerIds">The header ids.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void DeleteMails(List<string> _headerIds,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.SendFriendRequest
        /// This is used to send friend request to a certain user
        /// </summary>
        /// <param name="_userId">The user identifier (hash).</param>
        /// <param name="_origin">The origin of the request. In other words where is this invoked.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void SendFriendRequest(string _userId, EModuleOrigin _origin,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ProcessMail
        /// This is used to process mails mostly friend request either accept or reject the friend request.
        /// </summary>
        /// <param name="_headerId">The header identifier.</param>
        /// <param name="_accept">if set to <c>true</c> [accept].</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ProcessMail(string _headerId, bool _accept,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetMyFriends
        /// This is used to get the messages that contain the friends of the player.
        /// </summary>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void GetMyFriends(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.RemoveFriend
        /// This is used to remove friend from player.
        /// </summary>
        /// <param name="_userId">The user identifier (hash).</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void RemoveFriend(string _userId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Marks the given rank of an achievement as read. It is addressed the same way as
		/// ClaimAchievement, by achievement id plus rank index.
		/// </summary>
		void ReadAchievement(string _achievmentId, int _rankIdx,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ClaimAchievement
        /// This is used to claim once an achievement is completed and get the reward in the profile.
        /// </summary>
        /// <param name="_achievmentId">The achievment identifier.</param>
        /// <param name="_rankIdx">Index of the rank of the achievement.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void ClaimAchievement(string _achievmentId, int _rankIdx, AsyncCallback _callback = null,
			IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ReachNewAchievements
        /// This is used to increase the counter of new achievements internally & see the popup messages for achievements if enough increased.
        /// </summary>
        /// <param name="_achievementIds">The achievement ids.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ReachNewAchievements(List<string> _achievementIds,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.SetTutorialStep
        /// This is used to update the tutorial step internally.
        /// </summary>
        /// <param name="_category">The category.</param>
        /// <param name="_counter">The counter.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void SetTutorialStep(ETutorialCategory _category, int _counter, 
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.SkipTutorial
        /// This is used to skip the tutorial internally from the profile also for server side management.
        /// </summary>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void SkipTutorial(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.SetTutorialFinished
        /// This is used to set a tutorial category finished internally.
        /// </summary>
        /// <param name="_category">The category.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void SetTutorialFinished(ETutorialCategory _category,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetProductPricings
        /// This is used to receive the pricing information for valid product ids.
        /// </summary>
        /// <param name="_productIds">The product ids, theses identifiers from apple or google towards metagame bundles.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        /// <param name="_callDepth">A parameter for internal request resending limiting.</param>
		void GetProductPricings(string[] _productIds,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 5);

        /// <summary>
        /// Invokes UserProfile.PurchaseProductFromShop
        /// This is used to purchase metagame products in platform dependent stores.
        /// </summary>
        /// <param name="_productId">The product identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        /// <param name="_callDepth">A parameter for internal request resending limiting.</param>
		void PurchaseProductFromShop(string _productId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0);

        /// <summary>
        /// Invokes UserProfile.OpenMysteryBox
        /// This is used open mystery box in the profile which can give rolls of items and free mystery boxes.
        /// Decrease the count of mystery boxes if so and forces generation of loot from server.
        /// </summary>
        /// <param name="_quality">The quality of the mystery box.</param>
        /// <param name="_mysteryBoxType">Type of the mystery box.</param>
        /// <param name="_assassinId">The assassin identifier.</param>
        /// <param name="_itemId">The item identifier.</param>
        /// <param name="_startChain">if set to <c>true</c> [start chain].</param>
        /// <param name="_overspending">if set to <c>true</c> [overspending].</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void OpenMysteryBox(Quality.EQuality _quality, EMysteryBoxType _mysteryBoxType,
			string _assassinId, string _itemId,
			bool _startChain, bool _overspending,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ClaimMysteryBox
        /// This is used to claim the rewarded mystery box.
        /// </summary>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ClaimMysteryBox(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetMysteryBoxInfo
        /// This is used to get mystery box info such as count of mystery boxes player has.
        /// </summary>
        /// <param name="_callback">The callback.</param>
        /// <param name="_scheduler">The scheduler.</param>
        void GetMysteryBoxInfo(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ClaimQuestReward
        /// This is used to claim the reward of PvE progression. Meta-game bundles from beating PvE.
        /// </summary>
        /// <param name="_rankIdx">Index of the rank.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ClaimQuestReward(int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ClaimWeekyRankReward
        /// This is used to claim the weekly reward after completing a branch in PvE during a week. Meta-game bundles are the reward.
        /// </summary>
        /// <param name="_challengeId">The challenge identifier.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ClaimWeeklyEventReward(string _challengeId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.GetLeaderBoards
        /// This is used to get the leader-boards of PvP if the player has played enough PvP so that the profile can be used in leader-boards
        /// </summary>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void GetLeaderBoards(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Requests a profile reset from the server. It takes no arguments, so it always acts on
		/// the current session's profile.
		/// </summary>
		void GetResetProfile(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.Forge
        /// This is used to forge an weapon out of items in the inventory and or forge costs such as mods etc.
        /// </summary>
        /// <param name="_elementIds">The element ids.</param>
        /// <param name="_expectedCost">The expected cost of the forge.</param>
        /// <param name="_expectedItemLevel">Expected item level.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void Forge(List<string> _elementIds, Resource _expectedCost, int _expectedItemLevel,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ForgeReroll
        /// This is used to reroll the item after forging. Kind of dismantle process does not exist for items so to
        /// make it happen has to receive it from server
        /// </summary>
        /// <param name="_expectedCost">The expected cost of the reroll.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
        void ForgeReroll(Resource _expectedCost, 
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ForgeTut
        /// This is used to forge an weapon out of items in the inventory and or forge costs such as mods etc in tutorial way.
        /// </summary>
        /// <param name="_elementIds">The element ids.</param>
        /// <param name="_expectedCost">The expected cost of the forge.</param>
        /// <param name="_expectedItemLevel">Expected item level.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ForgeDuringTutorial(List<string> _elementIds, Resource _expectedCost, int _expectedItemLevel,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Invokes UserProfile.ForgeRerollTut
        /// This is used to reroll the item after forging. Kind of dismantle process does not exist for items so to
        /// make it happen has to receive it from server.It works for tutorial.
        /// </summary>
        /// <param name="_expectedCost">The expected cost of the reroll.</param>
        /// <param name="_callback">Request callback.</param>
        /// <param name="_scheduler">The scheduler where callback is executed.</param>
		void ForgeRerollDuringTutorial(Resource _expectedCost,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Fetches the social timeline for the given language.
		/// </summary>
		void GetTwitterTimeline(ELanguages _language,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Collects the rewards granted for watched ads into the profile.
		/// </summary>
		void CollectAdRewards(AsyncCallback _callback = null,
			IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Sends a cheat request of the given type. The assassin id defaults to an empty string and
		/// the parameters default to null, so cheat types that need neither can omit them.
		/// </summary>
		void UserProfileCheat(CheatRequest.CheatType _cheatType,
			string _assassinId = "",
			CheatParameters _params = null,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Looks up a mission by its name. The elite flag picks between the elite and normal
		/// variant of that mission.
		/// </summary>
		void GetMissionByName(string _name, bool _isElite,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Asks the server to run a loot roll for the given roll code. The give-loot flag decides
		/// whether the rolled items are actually added to the profile.
		/// </summary>
		void SimulateLootRoll(string _rollCode,  bool _giveLoot,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
    }
}
