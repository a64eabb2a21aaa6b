namespace Assets.Scripts.Mission.Logic.Stats
{
	/// <summary>
	/// The stat types under the name the buff classes import them by; its nested types are those
	/// of StatTypes.
	/// </summary>
	public class SharedStatTypes : StatTypes
	{
	}
}
