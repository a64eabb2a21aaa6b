namespace Assets.Scripts.Mission.Logic
{
	/// <summary>
	/// Combines IFrameUpdateable and IUpdateableComponent; declares nothing of its own.
	/// </summary>
	public interface IFrameUpdateableComponent : IFrameUpdateable, IUpdateableComponent
	{
	}
}
