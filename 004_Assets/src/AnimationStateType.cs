/*
 * Animation state kinds, numbered in order from Accelerate = 0 to Unknown = 19.
 */
using UnityEngine;


public enum AnimationStateType
{
	Accelerate = 0,
	ApproachLink,
	Balance,
	BenchEnter,
	CombatInitInstigator,
	CombatInitTarget,
	Decelerate,
	FollowPath,
	HayStackEnter,
	JumpDown,
	JumpHorizontal,
	RunPassOver,
	PushTarget,
	PlayGeneric,
	Knockdowned,
	SmokeBombed,
	ThrowSmokeBomb,
	RooftopGardenEnter,
	Turn,
	Unknown
};
