// Part of the game-server stand-in: the friends' assassins offered to each of the player's assassins as hirelings, and one looked up by its hireling id.
using System.Linq;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>Every assassin of every friend is a hireling (its id the hireling id) of each of the player's assassins.</summary>
		private static void Hirelings(Player _player)
		{
			HirelingAssassin[] hirelings = _player.Friends.SelectMany(f => f.Profile.assassins.assassins.Select(a => new HirelingAssassin
			{
				hirelingId = a.id, userIdHash = f.Profile.userIdHash, userName = f.Profile.userName, hirelingType = HirelingAssassin.EHirelingType.Friend,
				humanoidGuid = a.humanoidGuid, headGuid = a.headGuid, classTypeId = a.classTypeId, level = a.level, weaponGuid = a.weaponGuid, colorSetting = a.colorSetting, assassinName = a.assassinName,
			})).ToArray();
			foreach (Assassin own in _player.Profile.assassins.assassins)
				own.hirelingAssassins = new HirelingAssassins { hirelingAssassins = hirelings };
		}

		/// <summary>A hireling of the asking assassin: its owner's assassin as it stands.</summary>
		private GetForeignAssassinResponse Hireling(UserProfile _profile, GetForeignAssassinRequest _request)
		{
			HirelingAssassins offered = FindAssassin(_profile, _request.assassinId).hirelingAssassins;
			HirelingAssassin hireling = offered == null ? null : offered.hirelingAssassins.FirstOrDefault(h => h.hirelingId == _request.hirelingId);
			if (hireling == null)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.ASSASSIN_NOT_FOUND);
			return ForeignAssassin(new GetForeignAssassinRequest { userIdHash = hireling.userIdHash, assassinId = hireling.hirelingId });
		}
	}
}
