namespace Assets.Scripts.Mission.Logic
{
	/// <summary>
	/// An entity whose components the turn handler updates.
	/// </summary>
	public interface IUpdateableEntity : IEntity
	{
	}
}
