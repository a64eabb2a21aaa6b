// Part of the game-server stand-in: mission info, start (a token and the mission file of the data folder), revive and end (the statics' reward).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>A campaign mission of the statics' catalogue (its id is its base name), or one of the assassin's own missions.</summary>
		private static string BaseName(UserProfile _profile, Statics _statics, string _assassinId, string _campaignId, string _missionId)
		{
			if (!string.IsNullOrEmpty(_campaignId))
			{
				CampaignCatalog.Campaign campaign = _statics.campaignCatalog == null ? null : _statics.campaignCatalog.campaigns.FirstOrDefault(c => c.id == _campaignId);
				MissionInfo info = campaign == null ? null : campaign.missions.SelectMany(m => m.missions).FirstOrDefault(m => m.baseName == _missionId);
				if (info == null)
					throw new Fault(ErrorCategory.SERVER_MISSION, ErrorCode.MISSION_NOT_FOUND);
				return info.baseName;
			}
			Mission mission = OwnMissions(_profile, _assassinId).FirstOrDefault(m => m.id == _missionId);
			if (mission == null)
				throw new Fault(ErrorCategory.SERVER_MISSION, ErrorCode.MISSION_NOT_FOUND);
			return mission.baseName;
		}

		private static Mission[] OwnMissions(UserProfile _profile, string _assassinId)
		{
			MissionCollection.AssassinMissions own = _profile.missionCollection.assassinMissions.FirstOrDefault(a => a.assassinId == _assassinId);
			return own == null ? new Mission[0] : own.rankMissions.SelectMany(r => r.missions).ToArray();
		}

		private GetMissionInfoResponse MissionInfo(UserProfile _profile, GetMissionInfoRequest _request)
		{
			FindAssassin(_profile, _request.assassinId);
			string baseName = BaseName(_profile, m_statics, _request.assassinId, _request.campaignId, _request.missionId);
			MissionGoals goals = Goals(ReadMission(baseName));
			bool hasChallenge = goals.missionGoals.Any(g => g.goalType == EMissionGoal.Challenge);
			return new GetMissionInfoResponse { missionGoals = goals, missionRewardPreview = Reward(RankReward(baseName, _request.rank), hasChallenge ? RankReward(baseName, _request.rank, true) : null) };
		}

		/// <summary>The mission file is Missions/&lt;base name&gt;.bin of the data folder.</summary>
		private MissionFile ReadMission(string _baseName)
		{
			string path = Path.Combine(DataDir, "Missions", _baseName + ".bin");
			if (!File.Exists(path))
				throw new Fault(ErrorCategory.SERVER_MISSION, ErrorCode.MISSION_NOT_FOUND);
			using (FileStream stream = File.OpenRead(path))
				return Wire.Read<MissionFile>(stream);
		}

		/// <summary>
		/// The mission's goals as the client reads them (UIMissionGoals; the details show the first objective's): an objective goal for
		/// each objective of the mission file, the primary ones first and of those the ones active from the start (no ActivateAtId), with
		/// its node's id, its kind and its description's text id. An optional objective with a hidden description is a challenge (the
		/// game reports it met in the EndMission's succeededChallengeIds, ObjectiveBase.UpdateChallengeSuccess), shown as such.
		/// </summary>
		private static MissionGoals Goals(MissionFile _file)
		{
			var objectives = new List<Tuple<EObjective, ObjectiveBaseContent>>();
			Objectives(_file.RootNode, objectives);
			return new MissionGoals
			{
				missionGoals = objectives.OrderBy(o => !o.Item2.IsPrimaryObjective).ThenBy(o => o.Item2.MissionBaseContent.ActivateAtId != -2).Select((o, i) => new MissionGoals.MissionGoal
				{
					id = i + 1, objectiveId = o.Item2.MissionBaseContent.ID, type = o.Item1, hidden = o.Item2.HideDescription && !IsChallenge(o.Item2),
					goalType = IsChallenge(o.Item2) ? EMissionGoal.Challenge : EMissionGoal.Objective_EMissionGoal,
					description = new LangKey { neutral = int.Parse(o.Item2.Description) },
				}).ToArray(),
			};
		}

		private static bool IsChallenge(ObjectiveBaseContent _objective) => _objective.IsOptionalObjective && _objective.HideDescription;

		/// <summary>The objectives of the node and its children: a component's Objective&lt;kind&gt;Content that is set, holding the objective's base.</summary>
		private static void Objectives(SerializedNode _node, List<Tuple<EObjective, ObjectiveBaseContent>> _found)
		{
			foreach (SerializedNodeComponent component in _node.Components)
				foreach (PropertyInfo content in component.GetType().GetProperties().Where(p => p.Name.StartsWith("Objective") && p.Name.EndsWith("Content") && p.GetValue(component) != null))
				{
					EObjective kind;
					if (Enum.TryParse(content.Name.Substring(9, content.Name.Length - 16), out kind))
						_found.Add(Tuple.Create(kind, ObjectiveBase(content.GetValue(component))));
				}
			foreach (SerializedNode child in _node.Children)
				Objectives(child, _found);
		}

		/// <summary>The objective's base within its content (as ObjectiveKillContent.ObjectiveTargetContent.ObjectiveBaseContent).</summary>
		private static ObjectiveBaseContent ObjectiveBase(object _content)
		{
			if (_content == null || _content is ObjectiveBaseContent)
				return (ObjectiveBaseContent)_content;
			return _content.GetType().GetProperties().Where(p => p.PropertyType.Name.StartsWith("Objective")).Select(p => ObjectiveBase(p.GetValue(_content))).FirstOrDefault(b => b != null);
		}

		private OpenMissionResponse OpenMission(Player _player, OpenMissionRequest _request)
		{
			FindAssassin(_player.Profile, _request.assassinId);
			string baseName = BaseName(_player.Profile, m_statics, _request.assassinId, _request.campaignId, _request.missionId);
			MissionFile file = ReadMission(baseName);
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			var token = new MissionToken
			{
				token = Guid.NewGuid().ToString("N"), missionId = _request.missionId, campaignId = _request.campaignId, userId = _player.Profile.id,
				assassinId = _request.assassinId, hirelingId = _request.hirelingId, rank = _request.rank, createdAt = now, expiresAt = now + 24 * 3600 * 1000L,
				missionFile = file, missionGoals = Goals(file),
			};
			_player.Missions[token.token] = token;
			return new OpenMissionResponse { missionToken = token };
		}

		private static MissionToken FindToken(Player _player, string _token)
		{
			MissionToken token;
			if (_token == null || !_player.Missions.TryGetValue(_token, out token))
				throw new Fault(ErrorCategory.SERVER_MISSION, ErrorCode.MISSION_TOKEN_INVALID);
			return token;
		}

		private ReviveResponse Revive(Player _player, ReviveRequest _request)
		{
			FindToken(_player, _request.missionToken);
			Globals globals = m_statics.globals;
			if (globals == null || !globals.reviveFeatureEnabled)
				throw new Fault(ErrorCategory.SERVER_MISSION, ErrorCode.MISSION_REVIVE_FEATURE_DISABLED);
			Pay(_player.Profile, globals.reviveCosts != null ? globals.reviveCosts.resources.Where(c => c.type == _request.paymentResource) : null, ErrorCategory.SERVER_MISSION, ErrorCode.NOT_ENOUGH_RESOURCES);
			return new ReviveResponse();
		}

		/// <summary>The statics' completion (or challenge) reward of the mission at that rank, or null.</summary>
		private StoryMissionRewardMapping.Entry.RankEntry RankReward(string _baseName, int _rank, bool _challenge = false)
		{
			var entry = m_statics.storyMissionRewardMapping == null ? null : m_statics.storyMissionRewardMapping.entries.FirstOrDefault(e => e.name == _baseName);
			return entry == null ? null : (_challenge ? entry.challengeRewards : entry.completionRewards).FirstOrDefault(r => r.rankIdx == _rank);
		}

		/// <summary>The completion reward; the final amounts add the challenge reward, given when the challenge is met (in the preview: when the mission has one).</summary>
		private static MissionReward Reward(StoryMissionRewardMapping.Entry.RankEntry _rank, StoryMissionRewardMapping.Entry.RankEntry _challenge)
		{
			long xp = _rank != null ? _rank.xp : 0, sc = _rank != null ? _rank.softCurrency : 0;
			return new MissionReward { baseXp = xp, baseSc = sc, xpWithoutChallenge = xp, scWithoutChallenge = sc,
				finalXp = xp + (_challenge != null ? _challenge.xp : 0), finalSc = sc + (_challenge != null ? _challenge.softCurrency : 0) };
		}

		/// <summary>The token is used up. A won mission pays its reward (soft currency and the entitlements of its loot templates to the player, experience to the assassin: levels and skill points by the statics) and counts for the open quest of its rank.
		/// The challenge reward (and its loot templates' entitlements) comes with it when the mission has challenges and the game reports each met.</summary>
		private EndMissionResponse EndMission(Player _player, EndMissionRequest _request)
		{
			MissionToken token = FindToken(_player, _request.missionToken);
			UserProfile profile = _player.Profile;
			_player.Missions.Remove(token.token);
			Count(profile, ECounterType.MissionsFinished, 1);
			if (!_request.won)
				return new EndMissionResponse { missionReward = new MissionReward() };
			string baseName = BaseName(profile, m_statics, token.assassinId, token.campaignId, token.missionId);
			int[] challenges = token.missionGoals.missionGoals.Where(g => g.goalType == EMissionGoal.Challenge).Select(g => g.id).ToArray();
			bool met = challenges.Length > 0 && _request.missionResult != null && challenges.All(_request.missionResult.succeededChallengeIds.Contains);
			var rank = RankReward(baseName, token.rank);
			var challenge = met ? RankReward(baseName, token.rank, true) : null;
			MissionReward reward = Reward(rank, challenge);
			Earn(profile, EResourceType.SoftCurrency, reward.finalSc);
			foreach (var paid in new[] { rank, challenge }.Where(r => r != null))
				Grant(profile, paid.lootTemplates);
			AdvanceQuest(profile, token);
			Count(profile, ECounterType.EarnedSoftCurrency, reward.finalSc);
			Assassin assassin = profile.assassins.assassins.FirstOrDefault(a => a.id == token.assassinId);
			if (assassin != null)
			{
				assassin.xp += reward.finalXp;
				var levels = m_statics.xpPerLevelTable == null ? new XpPerLevelTable.Entry[0] : m_statics.xpPerLevelTable.entries;
				int maxLevel = m_statics.globals != null && m_statics.globals.maxAssassinLevel > 0 ? m_statics.globals.maxAssassinLevel : int.MaxValue;
				while (assassin.level < maxLevel && levels.Any(l => l.level == assassin.level + 1 && l.xp <= assassin.xp))
				{
					assassin.level++;
					assassin.skillPoints += m_statics.globals != null ? m_statics.globals.numSkillpointsPerLevelup : 0;
				}
			}
			foreach (Mission mission in OwnMissions(profile, token.assassinId).Where(m => m.id == token.missionId))
				mission.wasWon = true;
			return new EndMissionResponse { missionReward = reward };
		}

		private static RemoveHirelingAndMissionResponse RemoveMission(UserProfile _profile, RemoveHirelingAndMissionRequest _request)
		{
			if (string.IsNullOrEmpty(_request.missionId) || !string.IsNullOrEmpty(_request.campaignId))
				return new RemoveHirelingAndMissionResponse();	// a mission left unwon (the game names none) or a campaign's: no contract to remove
			MissionCollection.AssassinMissions own = _profile.missionCollection.assassinMissions.FirstOrDefault(a => a.assassinId == _request.assassinId);
			MissionCollection.RankMissions rank = own == null ? null : own.rankMissions.FirstOrDefault(r => r.missions.Any(m => m.id == _request.missionId));
			if (rank == null)
				throw new Fault(ErrorCategory.SERVER_MISSION, ErrorCode.MISSION_NOT_FOUND);
			rank.missions = rank.missions.Where(m => m.id != _request.missionId).ToArray();
			return new RemoveHirelingAndMissionResponse();
		}
	}
}
