// Part of the game-server stand-in: the debug menu's cheat requests, each applying its plain effect to the profile.
using System;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>Level, experience and skill points go to the named assassin, resources and counters to the profile (param2 is their type); other cheats change nothing.</summary>
		private static CheatResponse Cheat(UserProfile _profile, CheatRequest _request)
		{
			switch (_request.type)
			{
				case CheatRequest.CheatType.LEVEL_UP:
					FindAssassin(_profile, _request.assassinId).level += Math.Max(1, _request.param1);
					break;
				case CheatRequest.CheatType.ADD_XP:
					FindAssassin(_profile, _request.assassinId).xp += _request.param1;
					break;
				case CheatRequest.CheatType.ADD_SKILLPOINTS:
					FindAssassin(_profile, _request.assassinId).skillPoints += _request.param1;
					break;
				case CheatRequest.CheatType.ADD_RESOURCES:
					Earn(_profile, (EResourceType)_request.param2, _request.param1);
					break;
				case CheatRequest.CheatType.INC_COUNTER:
					Count(_profile, (ECounterType)_request.param2, _request.param1);
					break;
			}
			return new CheatResponse();
		}
	}
}
