/*
 * Defines the animator event kinds, and a listener interface that adds a Detach call.
 */
using UnityEngine;

public enum AnimatorEventType
{
	Hit = 0,
	FindNewEdge,
	Dodge,
	Combo,
	SwitchToLeftHand,
	SwitchToRightHand,
	Parry,
	DrawWeapon,
	HideWeapon,
	SwitchToLeftFoot,
	SwitchToRightFoot,
	MatchStart,
	MatchEnd,
	ParryPrepare,
	ReactionStart,
	CameraStart,
	InteractWithObject,
	CounterKill,
	ProjectileStart,
	SoundStart,
	DeadOnGround,
	RestartCondition,
	TriggerDelayAction,
	TurnEnd,
	SwitchToTwoHandsFromLeft,
	SwitchToTwoHandsFromRight,
	PinStart,
	PinEnd,
	CameraEnd,
	SlowMotion,
	TaskEnd,
	SoundFootCrouch,
	SoundFootWalk,
	SoundFootRun,
	SoundFootSprint,
	SoundFootSlide,
	SoundFootStop,
	SoundCombatSwoosh,
	SoundVoiceAttack,
	SoundCombatImpact,

	/// <summary>
	/// The numbering jumps here, so no member has a value from 40 to 48; AllowReact is 49, and the
	/// members after it run from 50 to 56.
	/// </summary>
	AllowReact = 49,
	FallDamageHit,

	ClimbStart,
	ClimbEnd,
	RooftopClothesEnter,
	RooftopClothesExit,
	RooftopClothesAssassination,
	HaystackBounce,

	// Names callers use: the projectile leaves the hand; the threat's blow lands (on the object it destroys).
	Projectile = ProjectileStart,
	StaticObjectDestroyed = Hit,
}

/// <summary>
/// Extends the animator event listener with a Detach call that returns a bool.
/// </summary>
public interface IDetachableAnimatorEventListener : IAnimatorEventListener
{
	bool Detach ();
}
