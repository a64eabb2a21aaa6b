/*
 * Upper-body action kinds numbered 1 to 8 and 10, with Invalid at -1.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
	public enum ActionTypeUpperBody
	{
		Invalid = -1,

		UnsheathWeapon = 1,
		SheathWeapon,
		Pickpocket,

		ThrowSmokeBomb,
		SeduceWalk,

		ReceiveItem = 6,

		SplinterBomb,
		CoinThrow,

		UnsheathCrossbow = 10
	};
}
