namespace Assets.Scripts.Mission.Logic
{
	/// <summary>
	/// What a skill is triggered with (a target, a projectile ...); compared by value.
	/// </summary>
	public interface ISkillPayload : System.IEquatable<ISkillPayload>
	{
	}
}
