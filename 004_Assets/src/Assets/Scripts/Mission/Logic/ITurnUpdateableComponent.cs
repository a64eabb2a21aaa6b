namespace Assets.Scripts.Mission.Logic
{
	/// <summary>
	/// Combines ITurnUpdateable and IUpdateableComponent; declares nothing of its own.
	/// </summary>
	public interface ITurnUpdateableComponent : ITurnUpdateable, IUpdateableComponent
	{
	}
}
