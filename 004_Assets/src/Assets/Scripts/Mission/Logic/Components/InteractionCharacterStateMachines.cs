/*
 * Registers the interaction, main and vitality machines for an interaction character, in that
 * order, and keeps each in the property its carrier interface requires. Every construction casts
 * the entity to InteractionCharacter, so any other entity type throws. Subclasses such as
 * AwareInteractionCharacterStateMachines add their own machines only after this constructor has
 * run.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class InteractionCharacterStateMachines : CharacterStateMachines, ICharacterInteractionCarrier,
	                                                 ICharacterVitalityCarrier, IInteractionCharacterMainCarrier
	{
		public InteractionCharacterStateMachines(IEntity _entity) : base(_entity)
		{
			// Interaction
			CharacterInteraction =
				AddStateMachine(new Logic.StateMachines.CharacterInteraction((InteractionCharacter) _entity));

			// Main
			InteractionCharacterMain =
				AddStateMachine(new Logic.StateMachines.InteractionCharacterMain((InteractionCharacter) _entity));

			// Vitality
			CharacterVitality =
				AddStateMachine(new Logic.StateMachines.CharacterVitality((InteractionCharacter) _entity));
		}

		public Logic.StateMachines.CharacterInteraction CharacterInteraction { get; private set; }

		public Logic.StateMachines.InteractionCharacterMain InteractionCharacterMain { get; private set; }

		public IStateMachine<ICharacterVitalityCarrierEntity> CharacterVitality { get; private set; }
	}
}
