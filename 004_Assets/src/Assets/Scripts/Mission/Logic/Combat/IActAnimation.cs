namespace Assets.Scripts.Mission.Logic.Combat
{
	/// <summary>
	/// The acting side of a skill or attack: the attack, the upper-body action and the state
	/// machine to wait for (all from ISkillAnimation).
	/// </summary>
	public interface IActAnimation : ISkillAnimation
	{
	}
}
