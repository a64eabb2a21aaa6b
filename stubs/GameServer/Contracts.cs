// Part of the game-server stand-in: the contract missions, picked at random from the statics' mission catalogue, per assassin and rank.
using System;
using System.Linq;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>Replaces the assassin's contracts of that rank with the statics' count of missions of that rank, drawn without repeats.</summary>
		private void Contracts(UserProfile _profile, string _assassinId, int _rank)
		{
			MissionCatalog catalog = m_serverStatics.missionCatalog ?? new MissionCatalog(); // the server's side of the statics holds the mission catalogue
			int count = m_statics.globals != null ? m_statics.globals.missionsInContractList : 3;
			Mission[] missions = catalog.missions.SelectMany(l => l.missions.Where(m => m.rank == _rank).Select(m => new { l.location, m }))
				.OrderBy(x => s_random.Next()).Take(count).Select(x => new Mission
			{
				id = Guid.NewGuid().ToString("N"), type = ERuntimeMissionType.RandomMission, baseName = x.m.baseName, rank = _rank, locationSet = x.location,
				objectiveBaseType = x.m.objectiveBaseType, objectiveType = x.m.objective, objectiveLangKey = x.m.objectiveLangKey, missionKind = x.m.missionKind, difficulty = x.m.difficulty,
				missionDescription = new LangKey { neutral = x.m.missionDescription }, missionFlavorTextLoca = new LangKey { neutral = x.m.missionFlavorTextLoca },
			}).ToArray();
			MissionCollection collection = _profile.missionCollection;
			MissionCollection.AssassinMissions own = collection.assassinMissions.FirstOrDefault(a => a.assassinId == _assassinId);
			if (own == null)
				collection.assassinMissions = collection.assassinMissions.Append(own = new MissionCollection.AssassinMissions { assassinId = _assassinId }).ToArray();
			MissionCollection.RankMissions rank = own.rankMissions.FirstOrDefault(r => r.rankIdx == _rank);
			if (rank == null)
				own.rankMissions = own.rankMissions.Append(rank = new MissionCollection.RankMissions { rankIdx = _rank }).ToArray();
			rank.missions = missions;
		}

		/// <summary>A paid refresh: the statics' cost, then a new draw for the assassin's rank.</summary>
		private RefreshMissionListResponse RefreshMissions(UserProfile _profile, RefreshMissionListRequest _request)
		{
			FindAssassin(_profile, _request.assassinId);
			Pay(_profile, m_statics.globals != null && m_statics.globals.refreshMissionListCost != null ? m_statics.globals.refreshMissionListCost.resources : null, ErrorCategory.SERVER_MISSION, ErrorCode.NOT_ENOUGH_RESOURCES);
			Contracts(_profile, _request.assassinId, _request.rank);
			return new RefreshMissionListResponse();
		}
	}
}
