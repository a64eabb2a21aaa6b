/*
 * Melee attack kinds: four directional swings (1 to 4), special attacks (10 to 14), and
 * ComboKillBase at 1100.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
	public enum AttackMeleeType
	{
		Invalid = 0,

		UpLeft  = 1,
		UpRight = 2,

		DownLeft = 3,
		DownRight = 4,

		StunningStrike = 10,
		Dagger = 11,
		WaveOfFury = 12,
		FanOfKnives = 13,
		ShreddingArmor = 14,

		ComboKillBase = 1100,
		// The names the combat code uses for these attacks.
		Normal_01 = UpLeft,
		HeavyAttack_01 = DownLeft,
		SlamAttack_01 = StunningStrike,
		WaveAttack_01 = WaveOfFury,
		/// <summary>
		/// Assassination_01 and ComboKill both equal ComboKillBase, which is 1100.
		/// </summary>
		Assassination_01 = ComboKillBase,
		ComboKill = ComboKillBase,
	};
}
