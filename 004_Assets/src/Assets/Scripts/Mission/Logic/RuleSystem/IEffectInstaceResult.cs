namespace Assets.Scripts.Mission.Logic.RuleSystem
{
	/// <summary>
	/// What an effect instance hands back to the one who applied it.
	/// </summary>
	public interface IEffectInstaceResult
	{
	}
}
