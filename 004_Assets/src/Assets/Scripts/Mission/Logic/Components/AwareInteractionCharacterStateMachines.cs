/*
 * Extends the interaction character machines with an awareness machine. It is added after the base
 * constructor has registered the interaction, main and vitality machines. The entity must be an
 * AwareInteractionCharacter, or the cast in the constructor throws.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class AwareInteractionCharacterStateMachines : InteractionCharacterStateMachines, ICharacterAwarenessCarrier
	{
		public AwareInteractionCharacterStateMachines(IEntity _entity) : base(_entity)
		{
			// Awareness
			CharacterAwareness =
				AddStateMachine(new Logic.StateMachines.CharacterAwareness((AwareInteractionCharacter) _entity));
		}

		public Logic.StateMachines.CharacterAwareness CharacterAwareness { get; private set; }
	}
}
