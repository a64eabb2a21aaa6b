/*
 * Action kinds with explicit numbers, Invalid being -1. No member uses 1, 2 or 21 to 24.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
	public enum ActionType
	{
		Invalid = -1,
		Default = 0,

		LootChestTable = 3,
		LootChestGround = 4,

		Seduce = 5,

		ToHayStack = 6,
		FromHayStack = 7,

		SitOnBench = 8,
		GetUpBench = 9,

		KillFromHayStack = 10,
		KillFromBench = 11,

		HealAtDoctor = 12,

		DeployBomb = 13,

		AssassinateAir = 14,
		SeduceWalk = 15,
		HireCourtesans = 16,
		AssassinateStealth = 17,
		AssassinateLeap = 18,
		DeliverItem = 19,
		Blackjack = 20,

		SearchHaystack = 25,
		Threat = 26,
		PigeonDelivery = 27,

		ThrowSand = 28,

		AnimusUnsheathWeapon = 29,
		Perceive = 30,

		/// <summary>
		/// Knockout shares 20 with Blackjack, and Interact shares 4 with LootChestGround, so each
		/// pair compares equal.
		/// </summary>
		Knockout = Blackjack,
		Interact = LootChestGround
	};
}
