/*
 * Enumerations shared by combat logic: kinds of combat behaviour, a three-valued flag, interaction
 * states and their results, and the modes for entering and leaving combat.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
	public enum ECombatBehaviourType
	{
		Invalid = 0,
		InitAttack = 1,
		InitUnaware = 2,
		InitWithSkill = 3,
		Idle = 4,
		Attack = 5,
		Parry = 6,
		GetHit = 7,
		Die = 8,
		SkillAct = 9,
		SkillReact = 10,
		External = 11,
		Taunt = 12
	}

	/// <summary>
	/// Unset at -1 lets a flag record that no value was given, kept apart from False at 0.
	/// </summary>
	public enum Flag
	{
		Unset = -1,
		False = 0,
		True = 1
	}

	public enum IAState
	{
		None = 0,
		Parry = 1,
		Combo = 2,
		Counter = 3
	}

	public enum IAResult
	{
		Unknown = 0,
		Success = 1,
		Failed = 2
	}

	public enum EnterCombatMode
	{
		Normal = 0,
		Attack = 1,
		Unaware = 2,
		External = 3,
		Skill = 4,
		Auto = 5
	}

	public enum ExitCombatMode
	{
		Invalid = 0,
		EnemiesTooFar = 1,
		PlayerFlee = 2,
		SmokeBomb = 3,
		Disguise = 4,
		EndOfCombatImminent = 5,

		/// <summary>
		/// None and NotInProgress are aliases of Invalid, so all three compare equal at 0.
		/// </summary>
		None = Invalid,
		NotInProgress = Invalid,
	}
}
