/*
 * Icon kinds grouped by hundreds: 100 is combat entry, 200s are interactions, 300s awareness, 400s
 * conditions, 500s combat annotations, and 600s mission target indicators.
 */
using UnityEngine;

public enum IconMaterial
{
	/// <summary>
	/// Zero is the default of an unset IconMaterial field, so such a field reads as Invalid.
	/// </summary>
	Invalid = 0,

	CombatEnter = 100,
	InteractHaystack = 200,
	InteractAssassinate = 201,
	InteractAttack = 202,
	InteractDoctor = 203,
	InteractAccept = 204,
	InteractReject = 205,
	InteractDeliver = 206,
	InteractCodex = 207,
	InteractCourtesans = 208,
	InteractSeduce = 209,
	InteractFreeCaptured = 210,
	InteractObject = 211,
	InteractUnavailableExposed = 212,
	InteractBuyMedicine = 213,
	InteractLeapOfFaith = 214,
	InteractLockpick = 215,

	AwarenessLow = 300,
	AwarenessHigh = 301,
	AwarenessMomentOfChaos = 302,
	AwarenessAlarmed = 303,

	ConditionSidetracked = 400,
	ConditionStunned = 401,
	ConditionStickyBomb = 402,

	CombatAnnotationStun = 500,
	CombatAnnotationBleed = 501,
	CombatAnnotationDodge = 502,

	MissionTargetIndicatorAlly = 600,
	MissionTargetIndicatorDestination = 601,
	MissionTargetIndicatorKill = 602,
	MissionTargetIndicatorTarget = 603,

	// Names callers use: no icon; the kill offered to a player hidden in a hiding spot.
	None = Invalid,
	/// <summary>
	/// Hidden shares 201 with InteractAssassinate, so the two compare equal.
	/// </summary>
	Hidden = InteractAssassinate,
};
