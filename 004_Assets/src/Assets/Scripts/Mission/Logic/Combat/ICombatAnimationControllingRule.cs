
/*
 * Contract for a combat rule that exposes the skill parameters driving its animation.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
	public interface ICombatAnimationControllingRule
	{
		SkillActBehaviour.IParams SkillParams { get; }
	}
}
