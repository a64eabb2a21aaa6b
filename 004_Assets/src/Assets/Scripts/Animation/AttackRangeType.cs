/*
 * Ranged attack values: StartAim 1, ReleaseArrow 2, WeaponReady 3.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
	public enum AttackRangeType
	{
		Invalid = 0,

		StartAim = 1,
		ReleaseArrow,

		WeaponReady,
	};
}
