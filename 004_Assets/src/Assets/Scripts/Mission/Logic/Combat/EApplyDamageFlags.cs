/*
 * Bit flags that select which damage modifiers apply, plus named presets built by OR-ing single
 * bits. Single bits are powers of two, so the order they are declared in, with SimulateOnly before
 * ApplyGunpowder, does not matter.
 */
using System;

namespace Assets.Scripts.Mission.Logic.Combat
{
	[Flags]
	public enum EApplyDamageFlags
	{
		None = 0,
		ApplyStrengthDmg = 1,
		ApplyDeflect = 2,
		ApplyCriticalDmg = 4,
		ApplyArmour = 8,
		ApplyAnonymous = 0x10,
		ApplySkills = 0x20,
		ApplyKillMove = 0x40,
		ForceCriticalDamage = 0x80,
		ApplyHirelingLevelScaling1 = 0x100,
		ApplyHirelingLevelScaling2 = 0x200,
		ApplyHirelingLevelScaling3 = 0x400,
		ApplyHirelingLevelScaling4 = 0x800,
		IsSkillOrigin = 0x1000,
		SimulateOnly = 0x4000,
		ApplyGunpowder = 0x2000,
		/// <summary>
		/// Presets are sums of single bits: StandardAttack 45 = 1+4+8+32 (strength, critical,
		/// armour, skills), and StandardDeflect 47 adds ApplyDeflect 2 to it.
		/// </summary>
		StandardAttack = 45,
		StandardDeflect = 47,
		/// <summary>
		/// 239 = 128+64+32+8+4+2+1, so this preset sets every bit from ApplyStrengthDmg to
		/// ForceCriticalDamage except ApplyAnonymous 16.
		/// </summary>
		KillMoveDeflect = 239,
		/// <summary>
		/// SkillNormal 4104 = IsSkillOrigin 4096 + ApplyArmour 8; SkillBomb 12296 adds
		/// ApplyGunpowder 8192 to that; RangedAttack 12 = armour 8 + critical 4;
		/// SkillDamageOverTime is IsSkillOrigin alone.
		/// </summary>
		SkillNormal = 4104,
		SkillBomb = 12296,
		RangedAttack = 12,
		SkillDamageOverTime = 4096
	}
}
