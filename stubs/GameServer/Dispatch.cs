// Part of the game-server stand-in: answers each request field of the envelope with the matching response field.
using System;
using System.Collections.Generic;
using AcierProtocol;

namespace GameServer
{
	/// <summary>A request the server can't honour: it goes back as the envelope's error.</summary>
	public class Fault : Exception
	{
		public readonly ErrorCategory Category;
		public readonly ErrorCode Code;

		public Fault(ErrorCategory _category, ErrorCode _code) : base(_code.ToString())
		{
			Category = _category;
			Code = _code;
		}
	}

	public partial class GameServer
	{
		private readonly Dictionary<string, Player> m_byToken = new Dictionary<string, Player>();
		private readonly Dictionary<string, Player> m_byIdentity = new Dictionary<string, Player>();

		private Response Dispatch(Request q)
		{
			var r = new Response { serverTime = (DateTimeOffset.UtcNow + ClockOffset).ToUnixTimeMilliseconds() };
			try
			{
				// Asked before a session exists.
				if (q.discoveryServiceRequest != null) r.discoveryServiceResponse = Discovery();
				if (q.getTwitterTimelineRequest != null) r.getTwitterTimelineResponse = new GetTwitterTimelineResponse { twitterFeed = m_timeline };
				if (q.checkVersionRequest != null) r.checkVersionResponse = CheckVersion(q.checkVersionRequest);
				if (q.getStaticsRequest != null) r.getStaticsResponse = new GetStaticsResponse { statics = m_statics };
				if (q.getQualitySettingsRequest != null) r.getQualitySettingsResponse = new GetQualitySettingsResponse { qualitySettings = m_quality, qualitySettingsName = "Default" };
				Player p = null;
				if (q.registerUserRequest != null) r.registerUserResponse = Register(q.registerUserRequest, out p);
				if (q.authAccountRequest != null) r.authAccountResponse = Authenticate(q.authAccountRequest, out p);
				if (p == null && !string.IsNullOrEmpty(q.sessionToken))
					m_byToken.TryGetValue(q.sessionToken, out p);
				if (p == null)
				{
					if (r.discoveryServiceResponse == null && r.getTwitterTimelineResponse == null && r.checkVersionResponse == null
					    && r.getStaticsResponse == null && r.getQualitySettingsResponse == null)
						throw new Fault(ErrorCategory.SERVER_SESSION, ErrorCode.SESSION_INVALID);
					return r;
				}
				UserProfile u = p.Profile;

				// Profile and account.
				if (q.getUserProfileRequest != null) r.getUserProfileResponse = new GetUserProfileResponse();
				if (q.modifyProfileNameRequest != null) r.modifyProfileNameResponse = ModifyName(u, q.modifyProfileNameRequest);
				if (q.modifyUserSettingsRequest != null) r.modifyUserSettingsResponse = ModifySettings(u, q.modifyUserSettingsRequest);
				if (q.getResetProfileRequest != null) r.getResetProfileResponse = ResetProfile(p);
				if (q.setTutorialStepRequest != null) r.setTutorialStepResponse = SetTutorialStep(u, q.setTutorialStepRequest);
				if (q.setTutorialFinishedRequest != null) r.setTutorialFinishedResponse = SetTutorialFinished(u, q.setTutorialFinishedRequest);

				// Assassins and skills.
				if (q.createAssassinRequest != null) r.createAssassinResponse = CreateAssassin(u, q.createAssassinRequest);
				if (q.deleteAssassinRequest != null) r.deleteAssassinResponse = DeleteAssassin(u, q.deleteAssassinRequest);
				if (q.equipElementRequest != null) r.equipElementResponse = Equip(u, q.equipElementRequest, r.serverTime);
				if (q.unequipElementRequest != null) r.unequipElementResponse = Unequip(u, q.unequipElementRequest);
				if (q.trainAssassinRequest != null) r.trainAssassinResponse = Train(u, q.trainAssassinRequest.assassinId, q.trainAssassinRequest.skillClass, q.trainAssassinRequest.tierId, q.trainAssassinRequest.skillType, true, new TrainAssassinResponse());
				if (q.trainAssassinDuringTutorialRequest != null) r.trainAssassinDuringTutorialResponse = Train(u, q.trainAssassinDuringTutorialRequest.assassinId, q.trainAssassinDuringTutorialRequest.skillClass, q.trainAssassinDuringTutorialRequest.tierId, q.trainAssassinDuringTutorialRequest.skillType, false, new TrainAssassinDuringTutorialResponse());
				if (q.unlockTierRequest != null) r.unlockTierResponse = UnlockTier(u, q.unlockTierRequest);
				if (q.unlockPassiveSkillRequest != null) r.unlockPassiveSkillResponse = UnlockPassive(u, q.unlockPassiveSkillRequest);
				if (q.resetSkillTreeRequest != null) r.resetSkillTreeResponse = ResetSkillTree(u, q.resetSkillTreeRequest);
				if (q.setExtendedClassTypeRequest != null) r.setExtendedClassTypeResponse = SetExtendedClass(u, q.setExtendedClassTypeRequest);
				if (q.updateSkillWheelRequest != null) r.updateSkillWheelResponse = UpdateSkillWheel(u, q.updateSkillWheelRequest);
				if (q.getForeignAssassinRequest != null) r.getForeignAssassinResponse = q.getForeignAssassinRequest.type == EForeignAssassinType.FOREIGN_ASSASSIN_TYPE_BY_HIRELING ? Hireling(u, q.getForeignAssassinRequest) : ForeignAssassin(q.getForeignAssassinRequest);

				// Shop, inventory and forge.
				if (q.purchaseInGameItemRequest != null) r.purchaseInGameItemResponse = Purchase(u, q.purchaseInGameItemRequest);
				if (q.purchaseAssassinSlotRequest != null) r.purchaseAssassinSlotResponse = PurchaseAssassinSlot(u, q.purchaseAssassinSlotRequest);
				if (q.purchaseInventorySlotRequest != null) r.purchaseInventorySlotResponse = PurchaseInventorySlot(u, q.purchaseInventorySlotRequest);
				if (q.sellItemRequest != null) r.sellItemResponse = Sell(u, q.sellItemRequest);
				if (q.forgeRequest != null) r.forgeResponse = new ForgeResponse { rolledElement = Forge(p, q.forgeRequest.elementIds) };
				if (q.forgeDuringTutorialRequest != null) r.forgeDuringTutorialResponse = new ForgeDuringTutorialResponse { rolledElement = Forge(p, q.forgeDuringTutorialRequest.elementIds) };
				if (q.forgeRerollRequest != null) r.forgeRerollResponse = new ForgeRerollResponse { rolledElement = Reroll(p) };
				if (q.forgeRerollDuringTutorialRequest != null) r.forgeRerollDuringTutorialResponse = new ForgeRerollDuringTutorialResponse { rolledElement = Reroll(p) };
				if (q.openMysteryBoxRequest != null) r.openMysteryBoxResponse = new OpenMysteryBoxResponse { mysteryBoxChain = OpenMysteryBox(p, q.openMysteryBoxRequest) };
				if (q.claimMysteryBoxRequest != null) r.claimMysteryBoxResponse = ClaimMysteryBox(p);
				if (q.getMysteryBoxInfoRequest != null) r.getMysteryBoxInfoResponse = new GetMysteryBoxInfoResponse { mysteryBoxChain = p.MysteryBoxChain };
				if (q.collectAdRewardsRequest != null) r.collectAdRewardsResponse = CollectAdRewards(u);
				if (q.verifyGoogleReceiptRequest != null) r.verifyGoogleReceiptResponse = VerifyReceipt(u, q.verifyGoogleReceiptRequest.inAppPurchaseData, q.verifyGoogleReceiptRequest.inAppPurchaseSignature);
				// An App Store receipt carries no signature of the store stand-in (the game runs as Android), so it is refused.
				if (q.verifyReceiptRequest != null) r.verifyReceiptResponse = new VerifyReceiptResponse { transactionId = q.verifyReceiptRequest.transactionId, vallaraTransactionId = VerifyReceipt(u, q.verifyReceiptRequest.receiptData, string.Empty).vallaraTransactionId };

				// Missions.
				if (q.getMissionInfoRequest != null) r.getMissionInfoResponse = MissionInfo(u, q.getMissionInfoRequest);
				if (q.openMissionRequest != null) r.openMissionResponse = OpenMission(p, q.openMissionRequest);
				if (q.endMissionRequest != null) r.endMissionResponse = EndMission(p, q.endMissionRequest);
				if (q.reviveRequest != null) r.reviveResponse = Revive(p, q.reviveRequest);
				if (q.refreshMissionListRequest != null) r.refreshMissionListResponse = RefreshMissions(u, q.refreshMissionListRequest);
				if (q.removeHirelingAndMissionRequest != null) r.removeHirelingAndMissionResponse = RemoveMission(u, q.removeHirelingAndMissionRequest);

				// Mail, friends, achievements, quests, events, leaderboards.
				if (q.getMailHeadersRequest != null) r.getMailHeadersResponse = MailHeaders(p, q.getMailHeadersRequest);
				if (q.getMailBodyRequest != null) r.getMailBodyResponse = new GetMailBodyResponse { mailBody = FindMail(p, q.getMailBodyRequest.mailId).Body };
				if (q.processMailRequest != null) r.processMailResponse = ProcessMail(p, q.processMailRequest);
				if (q.deleteMailsRequest != null) r.deleteMailsResponse = DeleteMails(p, q.deleteMailsRequest);
				if (q.sendMailRequest != null) r.sendMailResponse = SendMail(p, q.sendMailRequest);
				if (q.sendFriendRequestRequest != null) r.sendFriendRequestResponse = SendFriendRequest(p, q.sendFriendRequestRequest);
				if (q.getMyFriendsRequest != null) r.getMyFriendsResponse = new GetMyFriendsResponse { friends = FriendProfiles(p) };
				if (q.removeFriendRequest != null) r.removeFriendResponse = RemoveFriend(p, q.removeFriendRequest);
				if (q.claimAchievementRequest != null) r.claimAchievementResponse = ClaimAchievement(u, q.claimAchievementRequest);
				if (q.claimQuestRewardRequest != null) r.claimQuestRewardResponse = ClaimQuestReward(u, q.claimQuestRewardRequest);
				if (q.claimWeeklyEventRewardRequest != null) r.claimWeeklyEventRewardResponse = ClaimWeeklyEventReward(u, q.claimWeeklyEventRewardRequest);
				if (q.getLeaderBoardsRequest != null) r.getLeaderBoardsResponse = LeaderBoards(p);
				if (q.cheatRequest != null) r.cheatResponse = Cheat(u, q.cheatRequest);

				Achieve(p.Profile);
				RankQuests(p.Profile);
				r.events = WeeklyEvents(p.Profile);
				Challenges(p.Profile);
				p.Profile.pirate = true; // the licence verdict is always 'refused'
				p.Profile.friends = FriendProfiles(p);
				Hirelings(p);
				r.sessionToken = p.Token;
				r.userProfile = p.Profile;
			}
			catch (Fault f)
			{
				r.error = new Error { category = f.Category, code = f.Code };
			}
			return r;
		}
	}
}
