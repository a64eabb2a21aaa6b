/*
 * Extends skill animation data with the animator event, the reaction types and the melee attack
 * used when the target reacts or dies.
 */
using Assets.Scripts.Animation;

namespace Assets.Scripts.Mission.Logic.Combat
{
	public interface IReactAnimation : ISkillAnimation
	{
		AnimatorEventType ReactionEvent { get; }

		ReactionType Reaction { get; }

		ReactionType ReactionDie { get; }

		AttackMeleeType AttackMeleeDie { get; }
	}
}
