/// <summary>
/// Animator categories: Undefined (0) or AttackMelee (1).
/// </summary>
public enum AnimatorCategory
{
	Undefined,
	AttackMelee,
};
