// Part of the game-server stand-in: the reward for a watched rewarded video, from the server's ad reward table (Server/AdColonyRewardMapping.json).
using System.Linq;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>The ad reward table's entry of the player's highest rank draws a quality by its weights; a shop payout of that quality whose box type or item category its loot filter names goes to the inventory.</summary>
		private CollectAdRewardsResponse CollectAdRewards(UserProfile _profile)
		{
			var entry = m_adRewards.rankEntries.Where(e => e.rankIdx <= _profile.maxRankIdx).OrderBy(e => e.rankIdx).LastOrDefault();
			if (entry == null || entry.lootFilter == null || entry.lootFilter.lootTypes == null)
				throw new Fault(ErrorCategory.ADCOLONY, ErrorCode.ADCOLONY_REWARDS_SERVER_CONSUMPTION_FAILED);
			double draw = s_random.NextDouble() * entry.rarityWeightEntries.Sum(w => w.weight);
			Quality.EQuality quality = (entry.rarityWeightEntries.FirstOrDefault(w => (draw -= w.weight) < 0) ?? entry.rarityWeightEntries.Last()).quality;
			LootTypes types = entry.lootFilter.lootTypes;
			var pick = Payouts().FirstOrDefault(x => x.l.quality == quality
					&& (x.l.mysteryBoxTemplate != null ? types.mysteryBoxTypes.Contains(x.l.mysteryBoxTemplate.type) : x.l.itemTemplate != null && types.itemCategories.Contains(x.l.itemTemplate.category)));
			if (pick.l == null)
				throw new Fault(ErrorCategory.ADCOLONY, ErrorCode.ADCOLONY_REWARDS_SERVER_CONSUMPTION_FAILED);
			AddElement(_profile, Element(pick.l, quality, pick.l.guid, pick.b.nameLangKey, pick.b.descLangKey));
			return new CollectAdRewardsResponse();
		}
	}
}
