namespace Assets.Scripts.Mission.Logic
{
	/// <summary>
	/// The hands a character draws a weapon with; Max sizes the per-slot arrays.
	/// </summary>
	public enum EWeaponHandSlot
	{
		Melee = 0,
		Ranged,

		Max
	}
}
