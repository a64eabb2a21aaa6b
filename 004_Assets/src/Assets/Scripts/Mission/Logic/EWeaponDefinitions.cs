/*
 * Enums for weapon category, type and state; each Count entry equals the number of real values
 * declared before it.
 */
namespace Assets.Scripts.Mission.Logic
{
	public enum EWeaponCategory
	{
		Melee = 0,
		Ranged,

		/// <summary>
		/// Count is 2 because Melee is 0 and Ranged is 1; Num is an alias of it.
		/// </summary>
		Count,

		Num = Count,
	}

	public enum EWeaponType
	{
		Invalid = -1,
		Sword = 0,
		Bow,
		Crossbow,
		/// <summary>
		/// Count is 3 after Sword 0, Bow 1 and Crossbow 2; Invalid at -1 lies outside that range.
		/// </summary>
		Count,

		/// <summary>
		/// SwordOneHanded is an alias of Sword at 0, so it adds no value and does not shift Count.
		/// </summary>
		SwordOneHanded = Sword,
	}

	public enum EWeaponState
	{
		Invalid = -1,
		Sheathed = 0,
		Unsheathed = 1,
		Detached = 2,
	}
}
