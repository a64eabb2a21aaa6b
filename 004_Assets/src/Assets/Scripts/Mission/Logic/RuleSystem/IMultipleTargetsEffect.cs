namespace Assets.Scripts.Mission.Logic.RuleSystem
{
	/// <summary>
	/// An effect applied to each of a list of target entities.
	/// </summary>
	public interface IMultipleTargetsEffect : IMultipleTargetsCarrier
	{
	}
}
