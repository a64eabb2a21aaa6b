/*
 * Animation data for a skill: the melee attack type, the upper-body action and the animator state
 * hash to wait for.
 */
using Assets.Scripts.Animation;

namespace Assets.Scripts.Mission.Logic.Combat
{
	public interface ISkillAnimation
	{
		AttackMeleeType AttackMelee { get; }

		ActionTypeUpperBody ActionUpperBody { get; }

		AnimatorStateMachineStatic.StateMachineHashValue WaitForHash { get; }
	}
}
