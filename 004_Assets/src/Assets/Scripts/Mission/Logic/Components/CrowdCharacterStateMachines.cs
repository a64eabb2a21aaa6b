/*
 * Gives crowd characters one state machine, the character condition machine, which is registered
 * at construction and exposed for ICharacterConditionCarrier. The entity must be a Character for
 * the cast to succeed.
 */
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class CrowdCharacterStateMachines : CharacterStateMachines, Logic.StateMachines.ICharacterConditionCarrier
	{
		public CrowdCharacterStateMachines(IEntity _entity) : base(_entity)
		{
			// Character Condition
			CharacterCondition =
				AddStateMachine(new Logic.StateMachines.CharacterCondition((Character) _entity));
		}

		public Logic.StateMachines.CharacterCondition CharacterCondition { get; private set; }
	}
}
