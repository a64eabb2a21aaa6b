using System.Collections.ObjectModel;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
	/// <summary>
	/// The state machines component of an entity.
	/// </summary>
	public interface IStateMachines
	{
		ReadOnlyCollection<IStateMachine> StateMachinesAccess { get; }

		IStateMachine GetStateMachine(EStateMachineType _type);
	}
}
