// Part of the game-server stand-in: the rank quests (chains made from the server's statics' quest generation mapping, advanced by won missions), the weekly events and their challenges (finished by the profile's counters).
using System;
using System.Linq;
using AcierProtocol;
using Strategy = AcierProtocol.QuestGenerationMapping.Strategy;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>The server's side of the statics (as a statics update carries it) holds the quest generation mapping.</summary>
		private QuestGenerationMapping QuestMapping
		{
			get { return m_serverStatics.questGenerationMapping ?? new QuestGenerationMapping(); }
		}

		private static uint Between(QuestGenerationMapping.MinMaxRegion _range)
		{
			return _range == null ? 1 : (uint)s_random.Next((int)_range.minValue, (int)Math.Max(_range.minValue, _range.maxValue) + 1);
		}

		/// <summary>
		/// Each heroic rank a configuration names has a chain of quests, made anew once the last one expired (at midnight, UTC): its length from
		/// the configuration, each quest from a strategy of that rank for its place in the chain (its times to complete, texts and reward); the first is open.
		/// </summary>
		private void RankQuests(UserProfile _profile)
		{
			DateTimeOffset now = DateTimeOffset.UtcNow;
			ProgressionQuests quests = _profile.progressionQuests ?? (_profile.progressionQuests = new ProgressionQuests());
			foreach (QuestGenerationMapping.Configuration configuration in QuestMapping.configurations)
				foreach (int rank in configuration.heroicIndices.Where(r => !quests.rankQuests.Any(q => q.rankIdx == r && (long)q.expiresAtTimeStamp > now.ToUnixTimeMilliseconds())))
				{
					var chain = new ProgressionQuests.RankQuests { rankIdx = rank, expiresAtTimeStamp = (ulong)new DateTimeOffset(now.UtcDateTime.Date.AddDays(1)).ToUnixTimeMilliseconds() };
					uint length = Between(configuration.chainLength);
					for (int i = 0; i < length; i++)
					{
						Strategy[] strategies = QuestMapping.strategies.Where(s => s.heroicIndices.Contains(rank) && (s.slotLocations.Length == 0 || s.slotLocations.Any(l => l.minValue <= i && i <= l.maxValue))).ToArray();
						if (strategies.Length == 0)
							break;
						Strategy strategy = strategies[s_random.Next(strategies.Length)];
						chain.questChain = chain.questChain.Append(new ProgressionQuests.RankQuests.Quest
						{
							numberOfTimesToPerform = Between(strategy.timesToComplete), titleLocaKey = strategy.titleLocaKey, descriptionLocaKey = (uint)strategy.descriptionLocaKey,
							status = i == 0 ? EQuestStatus.InProgress : EQuestStatus.Created, reward = new MissionGoalLoot { elements = new InventoryElements { elements = new[] { Roll(strategy.reward) } } },
						}).ToArray();
					}
					quests.rankQuests = quests.rankQuests.Where(q => q.rankIdx != rank).Append(chain).ToArray();
				}
		}

		/// <summary>
		/// A won mission counts once for the open quest of its rank when it is of the kind the quest's strategy (the one with the quest's texts)
		/// names: each list of the strategy's template that is filled must hold the mission's value. The quest is finished at its number of times.
		/// </summary>
		private void AdvanceQuest(UserProfile _profile, MissionToken _token)
		{
			ProgressionQuests.RankQuests chain = _profile.progressionQuests == null ? null : _profile.progressionQuests.rankQuests.FirstOrDefault(r => r.rankIdx == _token.rank);
			ProgressionQuests.RankQuests.Quest quest = chain == null ? null : chain.questChain.ElementAtOrDefault((int)chain.currentQuestIndex);
			Strategy strategy = quest == null || quest.status != EQuestStatus.InProgress ? null : QuestMapping.strategies.FirstOrDefault(s => s.titleLocaKey == quest.titleLocaKey && (uint)s.descriptionLocaKey == quest.descriptionLocaKey);
			if (strategy == null)
				return;
			LocationSet location;
			MissionInfo info;
			if (!string.IsNullOrEmpty(_token.campaignId))
			{
				MissionsAtLocation at = m_statics.campaignCatalog.campaigns.First(c => c.id == _token.campaignId).missions.First(l => l.missions.Any(m => m.baseName == _token.missionId));
				location = at.location;
				info = at.missions.First(m => m.baseName == _token.missionId);
			}
			else
			{
				Mission own = OwnMissions(_profile, _token.assassinId).First(m => m.id == _token.missionId);
				location = own.locationSet;
				info = new MissionInfo { baseName = own.baseName, difficulty = own.difficulty, missionKind = own.missionKind, objectiveBaseType = own.objectiveBaseType };
			}
			Strategy.Template t = strategy.template ?? new Strategy.Template();
			if (In(t.regions, location.region) && In(t.eras, location.era) && In(t.moods, location.mood) && In(t.difficulties, info.difficulty) && In(t.missionKinds, info.missionKind)
			    && In(t.baseObjectiveTypes, info.objectiveBaseType) && (t.storyConditions.Length == 0 || t.storyConditions.Any(c => c.campaignId == _token.campaignId && c.missionName == info.baseName))
			    && ++quest.progress >= quest.numberOfTimesToPerform)
				quest.status = EQuestStatus.Finished;
		}

		private static bool In<T>(T[] _allowed, T _value)
		{
			return _allowed.Length == 0 || _allowed.Contains(_value);
		}


		/// <summary>
		/// The events of Server/Events.json, each running this week by the server's clock (Monday 00:00 UTC to the next). A profile
		/// without progress in the event that Server/EventsProgress.json names (mainEventId: the event's "id" property) starts it there:
		/// its challenges count from the counters' present values, its score from 0; its score rewards are the event's three tiers.
		/// </summary>
		private Events WeeklyEvents(UserProfile _profile)
		{
			DateTime now = (DateTimeOffset.UtcNow + ClockOffset).UtcDateTime;
			var week = new DateTimeOffset(now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7)), TimeSpan.Zero);
			if (!string.IsNullOrEmpty(m_eventsProgress.mainEventId) && (_profile.eventsProgress == null || _profile.eventsProgress.mainEventId != m_eventsProgress.mainEventId))
				_profile.eventsProgress = new EventsProgress
				{
					mainEventId = m_eventsProgress.mainEventId,
					eventRewards = Enumerable.Range(1, 3).Select(n => EventReward(m_events.events.Single(e => Property(e, "id") == m_eventsProgress.mainEventId), n)).ToArray(),
					challengeEvents = m_eventsProgress.challengeEvents.Select(c => new EventsProgress.ChallengeEvent
					{
						challengeId = c.challengeId, challengeCounter = c.challengeCounter, startCounterValue = CounterValue(_profile, c.challengeCounter),
						timesToComplete = c.timesToComplete, rewardScore = c.rewardScore, rewardLoot = c.rewardLoot, challengeIndex = c.challengeIndex,
					}).ToArray(),
				};
			return new Events { events = m_events.events.Select(e => new Event
			{
				name = e.name, type = e.type, properties = e.properties, lootProperties = e.lootProperties,
				startTimeUTC = week.ToUnixTimeMilliseconds(), endTimeUTC = week.AddDays(7).ToUnixTimeMilliseconds(),
			}).ToArray() };
		}

		/// <summary>An event's reward tier as the client reads it: its score marker "reward.m.N"; its loot "reward.N"'s resource, "reward.mu.N" times.</summary>
		private static EventsProgress.EventReward EventReward(Event _event, int _tier)
		{
			Resource resource = _event.lootProperties.Single(l => l.name == "reward." + _tier).value.resourceTemplate.maxResource;
			return new EventsProgress.EventReward { scoreMarker = long.Parse(Property(_event, "reward.m." + _tier)), rewardLoot = new MissionGoalLoot
				{ resources = new[] { new ResourceFromTemplate { resource = new Resource { type = resource.type, amount = resource.amount * long.Parse(Property(_event, "reward.mu." + _tier)) } } } } };
		}

		private static string Property(Event _event, string _name)
		{
			return _event.properties.Where(p => p.name == _name).Select(p => p.value).FirstOrDefault();
		}

		/// <summary>A weekly challenge in progress is finished once its counter went its number of times past the value it started at.</summary>
		private static void Challenges(UserProfile _profile)
		{
			foreach (EventsProgress.ChallengeEvent challenge in _profile.eventsProgress != null ? _profile.eventsProgress.challengeEvents : new EventsProgress.ChallengeEvent[0])
				if (challenge.status == EEventChallengeStatus.Challenge_InProgress && CounterValue(_profile, challenge.challengeCounter) - challenge.startCounterValue >= challenge.timesToComplete)
					challenge.status = EEventChallengeStatus.Challenge_Finished;
		}
	}
}
