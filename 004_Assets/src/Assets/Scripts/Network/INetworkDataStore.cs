/*
 * Declares the contract the client uses for server requests: profile, statics, assassin training,
 * missions, mail, friends, achievements, tutorial, mystery boxes, forging, ads and cheats. Each
 * request returns an IAsyncDataResult of its own response type. Nearly all of them end with an
 * optional AsyncCallback and IAsyncCallbackScheduler that default to null, so a caller can keep
 * the returned result object, be called back, or both. UserProfileCheat and GetMissionByName
 * return results without that callback pair. UpdateStaticsVersion, Update and AbandonUserProfile
 * are plain synchronous calls.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using LORNEREX.Mobile.Net;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// The optional defaults declared here are the ones used for any call made through an
    /// INetworkDataStore reference, whatever defaults an implementing class declares. C# also
    /// compiles them into each call site, so changing one here means rebuilding the callers.
    /// </summary>
    public interface INetworkDataStore
    {
        IAsyncDataResult<DiscoveryServiceResponse> GetDiscoveryService(EServerEnvironment _serverEnvironment, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<GetTwitterTimelineResponse> GetTwitterTimeline(ELanguages _language, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// A call such as GetPlayerProfile() or GetPlayerProfile(_callback: cb) binds to this
        /// overload, because the other overload needs all eleven flags supplied.
        /// </summary>
        IAsyncDataResult<GetUserProfileResponse> GetPlayerProfile(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// The eleven flags are required positional bools of the same type. A swapped pair still
        /// compiles, so named arguments are the only guard against mixing up sections.
        /// </summary>
        IAsyncDataResult<GetUserProfileResponse> GetPlayerProfile(bool _needInventory, bool _needAssassins, bool _needResources, bool _needMissions, bool _needCounter, bool _needAchievements, bool _needTutorial, bool _needEntitlements, bool _needSettings, bool _needProgressionQuests, bool _needEventsProgress, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<ModifyUserSettingsResponse> ModifyUserSettings(UserSettings _userSettings, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// A caller passing the callback positionally must first supply _accessToken, _origin and
        /// _forceLinkToCurrent, which default to null, ModuleOrigin_Invalid and false. Named
        /// arguments let a caller skip them.
        /// </summary>
        IAsyncDataResult<ModifyProfileNameResponse> ModifyPlayerProfileName(string _profileName, ESocialNetwork _socialNetwork, string _accessToken = null, EModuleOrigin _origin = EModuleOrigin.ModuleOrigin_Invalid, bool _forceLinkToCurrent = false, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Synchronous, and holds the statics version as a long, the same type GetStatics takes for
        /// _cachedStaticsVersion.
        /// </summary>
        void UpdateStaticsVersion(long _version);
        /// <summary>
        /// When the caller omits the cached version, -1 is passed.
        /// </summary>
        IAsyncDataResult<GetStaticsResponse> GetStatics(long _cachedStaticsVersion = -1, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Amounts are keyed by int and held as long, so one request can carry several resource
        /// kinds. Unlike in ModifyPlayerProfileName, _origin has no default here.
        /// </summary>
        IAsyncDataResult<BuyResourcesResponse> BuyResources(Dictionary<int, long> _resourceAmounts, EModuleOrigin _origin, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        IAsyncDataResult<TrainAssassinResponse> TrainAssassin(string _assassinId, AssassinSkillInTraining.SkillClass _skillTierClass, int _tierId, AssassinSkillInTraining.SkillType _tierSkillType, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Takes exactly the same arguments as TrainAssassin but yields a separate response type,
        /// so a handler written for one result type does not accept the other.
        /// </summary>
        IAsyncDataResult<TrainAssassinDuringTutorialResponse> TrainAssassinDuringTutorial(string _assassinId, AssassinSkillInTraining.SkillClass _skillTierClass, int _tierId, AssassinSkillInTraining.SkillType _tierSkillType, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// UnlockTier and UnlockPassiveSkill both take assassin id, tier id, then skill class.
        /// TrainAssassin puts the class before the tier id instead.
        /// </summary>
        IAsyncDataResult<UnlockTierResponse> UnlockTier(string _assassinId, int _tierId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<UnlockPassiveSkillResponse> UnlockPassiveSkill(string _assassinId, int _tierId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// EquipElement and UnequipElement take two string ids in the same order, assassin first
        /// and element second. Swapping them still compiles.
        /// </summary>
        IAsyncDataResult<EquipElementResponse> EquipElement(string _assassinId, string _elementId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<UnequipElementResponse> UnequipElement(string _assassinId, string _elementId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        IAsyncDataResult<SellItemResponse> SellItem(string _itemId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        IAsyncDataResult<GetMissionInfoResponse> GetMissionInfo(string _missionGuid, string _assassinId, string _hirelingId, string _campaignId, int _rank, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Repeats GetMissionInfo's five arguments and adds _isRetry, so the identifiers used to
        /// fetch mission info can be passed straight through here.
        /// </summary>
        IAsyncDataResult<OpenMissionResponse> OpenMission(string _missionGuid, string _assassinId, string _hirelingId, string _campaignId, int _rank, bool _isRetry, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<ShareMissionResponse> ShareMission(string _missionId, string _receiverId, string _missionFullName, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Parameter order here is campaign, mission, assassin, rank, while GetMissionInfo uses
        /// mission, assassin, hireling, campaign, rank. All ids are strings, so the compiler does
        /// not catch a mix-up.
        /// </summary>
        IAsyncDataResult<RemoveHirelingAndMissionResponse> RemoveHirelingAndMission(string _campaignId, string _missionId, string _assassinId, int _rank,  AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        
        /// <summary>
        /// Takes the MissionResult together with a separate string and the win flag. All three are
        /// required.
        /// </summary>
        IAsyncDataResult<EndMissionResponse> EndMission(MissionResult _missionResult, string _ticket, bool _won, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<RefreshMissionListResponse> RefreshMissionList(string _assassinId, int _rank, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// The payment resource is an EResourceType, the same type that PurchaseAssassinSlot,
        /// PurchaseInventorySlot, SetExtendedClass and EarlyAccessClass take for what they charge.
        /// </summary>
        IAsyncDataResult<ReviveResponse> Revive(string _missionToken, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Every argument before the callback pair is required, including the int
        /// _numAssassinsBefore supplied alongside the name and head choices.
        /// </summary>
        IAsyncDataResult<CreateAssassinResponse> CreateAssassin(Assassin.EClassTypeId _avatarType, string _headGuid, string _customName, int _firstNameLocaId, int _lastNameLocaId, int _numAssassinsBefore, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<DeleteAssassinResponse> DeleteAssassin(string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// The three GetForeignAssassin lookups differ only in the key they take. All of them yield
        /// GetForeignAssassinResponse, so one handler can serve any of them.
        /// </summary>
        IAsyncDataResult<GetForeignAssassinResponse> GetForeignAssassinByAssassinId(
            string _userIdHash, string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<GetForeignAssassinResponse> GetForeignAssassinByHirelingId(
            string _hirelingId, string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// The only lookup of the three that takes a single id and no assassin id.
        /// </summary>
        IAsyncDataResult<GetForeignAssassinResponse> GetForeignAssassinByUserId(
            string _userId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<ResetSkillTreeResponse> ResetSkillTree(string _assassinId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<SetExtendedClassTypeResponse> SetExtendedClass(string _assassinId, Assassin.EClassTypeId classType, EResourceType _resource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Takes the whole SkillWheel value for one assassin rather than a single slot change.
        /// </summary>
        IAsyncDataResult<UpdateSkillWheelResponse> UpdateSkillWheel(string _assassinId, SkillWheel skillWheel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        
        /// <summary>
        /// Costs are passed as Resources, a different type from the single Resource that the forge
        /// calls take.
        /// </summary>
        IAsyncDataResult<PurchaseInGameItemResponse> PurchaseInGameShopItem(Resources _costs, string _shopItemId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<PurchaseAssassinSlotResponse> PurchaseAssassinSlot(int _numAlreadyPurchasedSlots, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Both slot purchases take an int count and a payment resource, but under different names:
        /// _numAlreadyPurchasedSlots and _numSlotPurchases.
        /// </summary>
        IAsyncDataResult<PurchaseInventorySlotResponse> PurchaseInventorySlot(int _numSlotPurchases, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        
        IAsyncDataResult<EarlyAccessClassResponse> EarlyAccessClass(Assassin.EClassTypeId _classType, EResourceType _currency, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// QueryFBStatus takes an access token and QueryFBStatusById takes an id string. Both pair
        /// it with an ESocialNetwork and return different response types.
        /// </summary>
        IAsyncDataResult<FBStatusResponse> QueryFBStatus(string _accessToken, ESocialNetwork _socialNetwork, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<FBStatusByIdResponse> QueryFBStatusById(string _facebookId, ESocialNetwork _socialNetwork, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// _lastTimeStamp is required, and _maxHeaders is 0 when the caller omits it.
        /// </summary>
        IAsyncDataResult<GetMailHeadersResponse> GetMailHeaders(long _lastTimeStamp, int _maxHeaders = 0, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<GetMailBodyResponse> GetMailBody(string _headerId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<SendMailResponse> SendMail(string _receiverId, string _subject, string _body, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Takes a List of header ids, so several mails go in one request. GetMailBody and
        /// ProcessMail each take a single header id.
        /// </summary>
        IAsyncDataResult<DeleteMailsResponse> DeleteMails(List<string> _headerIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<SendFriendRequestResponse> SendFriendRequest(string _userId, EModuleOrigin _origin, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<ProcessMailResponse> ProcessMail(string _headerId, bool _accept, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<GetMyFriendsResponse> GetMyFriends(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<RemoveFriendResponse> RemoveFriend(string _userId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        IAsyncDataResult<ReadAchievementResponse> ReadAchievement(string _achievmentId, int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Takes the same id and rank index as ReadAchievement and returns its own response type.
        /// </summary>
        IAsyncDataResult<ClaimAchievementResponse> ClaimAchievement(string _achievmentId, int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        /// <summary>
        /// Takes a List of ids, so several achievements are reported in one call.
        /// </summary>
        IAsyncDataResult<ReachNewAchievementsResponse> ReachNewAchievements(List<string> _achievementIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// SetTutorialStep and SetTutorialFinished both key on ETutorialCategory. SkipTutorial
        /// takes no category at all.
        /// </summary>
        IAsyncDataResult<SetTutorialStepResponse> SetTutorialStep(ETutorialCategory _category, int _counter, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<SkipTutorialResponse> SkipTutorial(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<SetTutorialFinishedResponse> SetTutorialFinished(ETutorialCategory _category, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Six required arguments come before the callback pair. Two of them are adjacent bools, so
        /// named arguments help keep _startChain and _overspending apart.
        /// </summary>
        IAsyncDataResult<OpenMysteryBoxResponse> OpenMysteryBox(Quality.EQuality _quality, EMysteryBoxType _mysteryBoxType, string assassinId, string _itemId, bool _startChain, bool _overspending, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<ClaimMysteryBoxResponse> ClaimMysteryBox(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<GetMysteryBoxInfoResponse> GetMysteryBoxInfo(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        IAsyncDataResult<ClaimQuestRewardResponse> ClaimQuestReward(int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        
        IAsyncDataResult<ClaimWeeklyEventRewardResponse> ClaimWeeklyEventReward(string _challengeId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        IAsyncDataResult<GetLeaderBoardsResponse> GetLeaderBoards(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<GetResetProfileResponse> GetResetProfile(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        
        /// <summary>
        /// Forge and ForgeDuringTutorial share the element id list, cost and item level arguments.
        /// ForgeReroll and its tutorial variant take only the cost.
        /// </summary>
        IAsyncDataResult<ForgeResponse> Forge(List<string> _elementIds, Resource _expectedCost, int _expectedItemLevel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<ForgeRerollResponse> ForgeReroll(Resource _expectedCost, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<ForgeDuringTutorialResponse> ForgeDuringTutorial(List<string> _elementIds, Resource _expectedCost, int _expectedItemLevel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);
        IAsyncDataResult<ForgeRerollDuringTutorialResponse> ForgeRerollDuringTutorial(Resource _expectedCost, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Takes a single receipt string and no origin or resource argument.
        /// </summary>
        IAsyncDataResult<VerifyAppResponse> VerifyApp(string _appReceipt, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        IAsyncDataResult<CollectAdRewardsResponse> CollectAdRewards(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Unlike the other requests, the two cheat calls take no callback or scheduler, so callers
        /// work with the returned IAsyncDataResult directly. _assassinId and _params may be
        /// omitted.
        /// </summary>
        IAsyncDataResult<CheatResponse> UserProfileCheat(CheatRequest.CheatType _cheatType, string _assassinId = "", CheatParameters _params = null);
        /// <summary>
        /// Returns the same CheatResponse type as UserProfileCheat and also has no callback pair.
        /// Both of its arguments are required.
        /// </summary>
        IAsyncDataResult<CheatResponse> GetMissionByName(string _name, bool _isElite);
        /// <summary>
        /// Unlike the two cheat calls above it, this one keeps the callback and scheduler pair.
        /// </summary>
        IAsyncDataResult<SimulateLootRollResponse> SimulateLootRoll(string _rollCode, bool _giveLoot, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Synchronous and parameterless, and returns nothing, unlike the request methods.
        /// </summary>
        void Update();

        /// <summary>
        /// Returns a bool directly rather than an IAsyncDataResult, so its outcome is known as soon
        /// as the call returns.
        /// </summary>
        bool AbandonUserProfile();
    }
}
