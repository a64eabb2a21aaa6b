/*
 * Common base for character state machine components, adding nothing to StateMachines beyond
 * passing the entity on.
 */
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class CharacterStateMachines : StateMachines
	{
		public CharacterStateMachines(IEntity _entity) : base(_entity)
		{
		}
	}
}
