namespace Assets.Scripts.Mission.Logic.StateMachines
{
	/// <summary>
	/// A state of a state machine whose entity is a TEntity (or more derived).
	/// </summary>
	public interface IState<out TEntity> : IState
		where TEntity : IEntity
	{
	}
}
