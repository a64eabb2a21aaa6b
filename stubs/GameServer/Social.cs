// Part of the game-server stand-in: mail, friends, achievements, quests, events and leaderboards.
using System;
using System.Linq;
using AcierProtocol;

namespace GameServer
{
	public class Mail
	{
		public MailHeader Header;
		public MailBody Body;
	}

	public partial class GameServer
	{
		private static void Deliver(Player _to, Player _from, EMailAttachmentType _type, MailAttachment _attachment, string _subject, string _body = "")
		{
			string id = Guid.NewGuid().ToString("N");
			_to.Mails.Add(new Mail
			{
				Header = new MailHeader
				{
					headerId = id, senderName = _from.Profile.userName, senderId = _from.Profile.id, receiverName = _to.Profile.userName, receiverId = _to.Profile.id,
					folder = EMailFolder.MailFolderSocial, type = EMailType.MailTypePlayer2Player, subject = _subject, creationDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
					expirationDate = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds(), hasAttachment = _attachment != null, attachmentType = _type,
				},
				Body = new MailBody { bodyId = id, body = _body, attachment = _attachment },
			});
		}

		private static GetMailHeadersResponse MailHeaders(Player _player, GetMailHeadersRequest _request)
		{
			var headers = _player.Mails.Select(m => m.Header).Where(h => h.creationDate > _request.lastTimestamp);
			if (_request.maxHeaders > 0)
				headers = headers.Take(_request.maxHeaders);
			return new GetMailHeadersResponse { headers = new MailHeaders { headers = headers.ToArray() } };
		}

		private static Mail FindMail(Player _player, string _id)
		{
			Mail mail = _player.Mails.FirstOrDefault(m => m.Header.headerId == _id);
			if (mail == null)
				throw new Fault(ErrorCategory.SERVER_MAIL, ErrorCode.MAIL_HEADER_NOT_FOUND);
			mail.Header.isRead = true;
			return mail;
		}

		/// <summary>Accepting a gift adds what it holds; accepting a friend request makes both players friends. The mail goes either way.</summary>
		private ProcessMailResponse ProcessMail(Player _player, ProcessMailRequest _request)
		{
			Mail mail = FindMail(_player, _request.mailId);
			MailAttachment attachment = mail.Body.attachment;
			if (attachment == null)
				throw new Fault(ErrorCategory.SERVER_MAIL, ErrorCode.MAIL_HAS_NO_ATTACHMENT);
			if (_request.accept && attachment.gift != null)
			{
				MailGift gift = attachment.gift;
				if (gift.elements != null && _player.Profile.Inventory.elements.Length + gift.elements.elements.Length > _player.Profile.Inventory.maxSize)
					throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_FULL_INVENTORY);
				foreach (Resource resource in gift.resources != null ? gift.resources.resources : new Resource[0])
					Earn(_player.Profile, resource.type, resource.amount);
				foreach (InventoryElement element in gift.elements != null ? gift.elements.elements : new InventoryElement[0])
					AddElement(_player.Profile, element);
			}
			if (_request.accept && attachment.friendRequest != null)
			{
				Player sender = m_byIdentity.Values.FirstOrDefault(p => p.Profile.id == attachment.friendRequest.userId);
				if (sender == null)
					throw new Fault(ErrorCategory.SERVER_FRIENDLIST, ErrorCode.FRIEND_NOT_FOUND);
				if (!_player.Friends.Contains(sender))
				{
					_player.Friends.Add(sender);
					sender.Friends.Add(_player);
				}
			}
			_player.Mails.Remove(mail);
			return new ProcessMailResponse { removeMail = true };
		}

		private static DeleteMailsResponse DeleteMails(Player _player, DeleteMailsRequest _request)
		{
			string[] failed = _request.mailIds.Where(id => _player.Mails.RemoveAll(m => m.Header.headerId == id) == 0).ToArray();
			return new DeleteMailsResponse { failedIds = failed };
		}

		/// <summary>A mail to a friend arrives in the friend's box with its subject and text.</summary>
		private static SendMailResponse SendMail(Player _player, SendMailRequest _request)
		{
			Player friend = _player.Friends.FirstOrDefault(f => f.Profile.id == _request.receiverId);
			if (friend == null)
				throw new Fault(ErrorCategory.SERVER_MAIL, ErrorCode.MAIL_RECEIVER_NOT_FRIEND);
			Deliver(friend, _player, EMailAttachmentType.MailAttachmentTypeNone, null, _request.subject, _request.body);
			return new SendMailResponse();
		}

		/// <summary>The request arrives as a mail with a friend-request attachment in the other player's box.</summary>
		private SendFriendRequestResponse SendFriendRequest(Player _player, SendFriendRequestRequest _request)
		{
			Player other = m_byIdentity.Values.FirstOrDefault(p => p.Profile.userIdHash == _request.userIdHash);
			if (other == null || other == _player)
				throw new Fault(ErrorCategory.SERVER_FRIENDLIST, ErrorCode.FRIEND_NOT_FOUND);
			if (_player.Friends.Contains(other))
				throw new Fault(ErrorCategory.SERVER_MAIL, ErrorCode.MAIL_ALREADY_FRIENDS);
			var request = new MailFriendRequest { userName = _player.Profile.userName, userId = _player.Profile.id, userlevel = _player.Profile.level };
			Deliver(other, _player, EMailAttachmentType.MailAttachmentTypeFriendRequest, new MailAttachment { friendRequest = request }, "");
			return new SendFriendRequestResponse();
		}

		private static FriendProfiles FriendProfiles(Player _player)
		{
			return new FriendProfiles
			{
				// The player's own entry comes with the list: the friends screen finds the player in it.
				friendProfiles = new[] { _player }.Concat(_player.Friends).Select(f => new FriendProfile
				{
					id = f.Profile.id, userIdHash = f.Profile.userIdHash, userName = f.Profile.userName, level = f.Profile.level,
					numAssassins = f.Profile.assassins.assassins.Length, friendType = EFriendType.FriendTypeBidirectional,
					friendAssassin = f.Profile.assassins.assassins.Select(a => new FriendAssassin { id = a.id, classTypeId = a.classTypeId, extendedClassTypeId = a.extendedClassTypeId, assassinName = a.assassinName,
						headGuid = a.headGuid, humanoidGuid = a.humanoidGuid, colorSetting = a.colorSetting }).ToArray(),
				}).ToArray(),
			};
		}

		private RemoveFriendResponse RemoveFriend(Player _player, RemoveFriendRequest _request)
		{
			Player friend = _player.Friends.FirstOrDefault(f => f.Profile.id == _request.friendId || f.Profile.userIdHash == _request.friendId);
			if (friend == null)
				throw new Fault(ErrorCategory.SERVER_FRIENDLIST, ErrorCode.FRIEND_NOT_FOUND);
			_player.Friends.Remove(friend);
			friend.Friends.Remove(_player);
			return new RemoveFriendResponse();
		}
		/// <summary>Each rank of the statics' achievements whose counter conditions the profile meets (all, or one of them) becomes claimable.</summary>
		private void Achieve(UserProfile _profile)
		{
			if (m_statics.achievementMapping == null)
				return;
			foreach (AchievementMapping.Definition definition in m_statics.achievementMapping.achievements)
				foreach (AchievementMapping.RankDefinition rank in definition.ranks)
				{
					Func<AchievementMapping.Condition, bool> met = c => CounterValue(_profile, c.counterType) >= c.goal;
					if (!(rank.combinationType == EAchievementConditionCombinationType.CombinationTypeAll ? rank.conditions.All(met) : rank.conditions.Any(met)))
						continue;
					Achievement achievement = _profile.achievements.entries.FirstOrDefault(a => a.definitionId == definition.id);
					if (achievement == null)
						_profile.achievements.entries = _profile.achievements.entries.Append(achievement = new Achievement { definitionId = definition.id }).ToArray();
					if (!achievement.ranks.Any(r => r.idx == rank.idx))
						achievement.ranks = achievement.ranks.Append(new AchievementRank { idx = rank.idx, state = EAchievementState.AchievementClaimable }).ToArray();
				}
		}

		/// <summary>A claimable rank of the profile's achievement becomes claimed.</summary>
		private static ClaimAchievementResponse ClaimAchievement(UserProfile _profile, ClaimAchievementRequest _request)
		{
			Achievement achievement = _profile.achievements == null ? null : _profile.achievements.entries.FirstOrDefault(a => a.definitionId == _request.achievementId);
			if (achievement == null)
				throw new Fault(ErrorCategory.SERVER_ACHIEVEMENT, ErrorCode.ACHIEVEMENT_NOT_EXISTING);
			AchievementRank rank = achievement.ranks.FirstOrDefault(r => r.idx == _request.rankIdx);
			if (rank == null || rank.state == EAchievementState.AchievementNotReached)
				throw new Fault(ErrorCategory.SERVER_ACHIEVEMENT, rank == null ? ErrorCode.ACHIEVEMENT_RANK_NOT_REACHED : ErrorCode.ACHIEVEMENT_NOT_REACHED);
			if (rank.state == EAchievementState.AchievementClaimed)
				throw new Fault(ErrorCategory.SERVER_ACHIEVEMENT, ErrorCode.ACHIEVEMENT_ALREADY_CLAIMED);
			rank.state = EAchievementState.AchievementClaimed;
			return new ClaimAchievementResponse { claimedAchievement = achievement };
		}

		private static void Loot(UserProfile _profile, MissionGoalLoot _loot)
		{
			if (_loot == null)
				return;
			foreach (ResourceFromTemplate resource in _loot.resources.Where(r => r.resource != null))
				Earn(_profile, resource.resource.type, resource.resource.amount);
			foreach (InventoryElement element in _loot.elements != null ? _loot.elements.elements : new InventoryElement[0])
				AddElement(_profile, element);
		}

		/// <summary>The finished quest of the rank's chain pays its reward and is claimed; the next one opens.</summary>
		private static ClaimQuestRewardResponse ClaimQuestReward(UserProfile _profile, ClaimQuestRewardRequest _request)
		{
			ProgressionQuests.RankQuests chain = _profile.progressionQuests == null ? null : _profile.progressionQuests.rankQuests.FirstOrDefault(r => r.rankIdx == _request.rankIdx);
			ProgressionQuests.RankQuests.Quest quest = chain == null ? null : chain.questChain.ElementAtOrDefault((int)chain.currentQuestIndex);
			if (quest == null)
				throw new Fault(ErrorCategory.SERVER_USERPROFILE, ErrorCode.NO_QUEST_IN_PROGRESS);
			if (quest.status != EQuestStatus.Finished)
				throw new Fault(ErrorCategory.SERVER_USERPROFILE, ErrorCode.UNCLAIMABLE_QUESTS);
			Loot(_profile, quest.reward);
			quest.status = EQuestStatus.Claimed;
			chain.currentQuestIndex++;
			ProgressionQuests.RankQuests.Quest next = chain.questChain.ElementAtOrDefault((int)chain.currentQuestIndex);
			if (next != null && next.status == EQuestStatus.Created)
				next.status = EQuestStatus.InProgress;
			return new ClaimQuestRewardResponse();
		}

		/// <summary>The finished challenge of the weekly event pays its loot and score and is claimed; each event reward whose score marker the score passed is paid.</summary>
		private static ClaimWeeklyEventRewardResponse ClaimWeeklyEventReward(UserProfile _profile, ClaimWeeklyEventRewardRequest _request)
		{
			EventsProgress.ChallengeEvent challenge = _profile.eventsProgress == null ? null : _profile.eventsProgress.challengeEvents.FirstOrDefault(c => c.challengeId == _request.challengeId);
			if (challenge == null || challenge.status != EEventChallengeStatus.Challenge_Finished)
				throw new Fault(ErrorCategory.SERVER_USERPROFILE, ErrorCode.UNCLAIMABLE_QUESTS);
			Loot(_profile, challenge.rewardLoot);
			challenge.status = EEventChallengeStatus.Challenge_Claimed;
			long before = _profile.eventsProgress.score;
			_profile.eventsProgress.score += challenge.rewardScore;
			EventsProgress.EventReward[] reached = _profile.eventsProgress.eventRewards.Where(e => before < e.scoreMarker && e.scoreMarker <= _profile.eventsProgress.score).ToArray();
			foreach (EventsProgress.EventReward reward in reached)
				Loot(_profile, reward.rewardLoot);
			return new ClaimWeeklyEventRewardResponse { challengeRewardInInventory = challenge.rewardLoot != null, mainEventRewardInInventory = reached.Any(r => r.rewardLoot != null) };
		}

		/// <summary>The player and the friends, by event score; with an event running, its board: every player in it, and the player and the friends in it, by event score.</summary>
		private GetLeaderBoardsResponse LeaderBoards(Player _player)
		{
			var response = new GetLeaderBoardsResponse { globalLeaderBoardResult = new GlobalLeaderBoardResult { friendsleaderBoards = Board(_player, _player.Friends.Append(_player)) }, lastUpdatedSince = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
			string eventId = m_eventsProgress.mainEventId;
			Func<Player, bool> inEvent = f => f.Profile.eventsProgress != null && f.Profile.eventsProgress.mainEventId == eventId;
			if (!string.IsNullOrEmpty(eventId))
				response.latestEventLeaderBoardResult = new EventLeaderBoardResult { eventsleaderBoards = Board(_player, m_byIdentity.Values.Where(inEvent)), friendsleaderBoards = Board(_player, _player.Friends.Append(_player).Where(inEvent)) };
			return response;
		}

		private static LeaderBoardUser[] Board(Player _player, System.Collections.Generic.IEnumerable<Player> _players)
		{
			return _players.OrderByDescending(f => Score(f)).Select((f, i) => new LeaderBoardUser
			{
				position = i + 1, userName = f.Profile.userName, userId = f.Profile.id, userIdHash = f.Profile.userIdHash, score = Score(f), rank = f.Profile.maxRankIdx,
				friend = _player.Friends.Contains(f), currentUser = f == _player,
			}).ToArray();
		}

		private static long Score(Player _player)
		{
			return _player.Profile.eventsProgress != null ? _player.Profile.eventsProgress.score : 0;
		}
	}
}
