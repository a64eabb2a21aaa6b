/*
 * Abstract base for objects characters can interact with. It adds a definition, stats, interaction
 * locators, state machines and a head icon as components, and maps the base Definition and
 * EntityStats to them. Interaction is allowed only while the object-interaction state machine is
 * in its enabled state.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class InteractableObject : Object, IStateMachinesCarrier, IInteractableObjectStatsCarrier, IInteractableObjectStateMachinesCarrier, IHeadIconCarrier, IInteractableObjectDefinitionCarrier, IInteractionLocatorsCarrier
    {
        public override Definition Definition {
            get { return InteractableObjectDefinition; }
        }

        public override EntityStats EntityStats
        {
            get { return InteractableObjectStats; }
        }

        public HeadIcon HeadIcon { get; private set; }

        public InteractableObjectDefinition InteractableObjectDefinition { get; private set; }
        public Components.StateMachines StateMachines
        {
            get { return InteractableObjectStateMachines; }
        }

        public InteractableObjectStateMachines InteractableObjectStateMachines { get; private set; }
        public InteractableObjectStats InteractableObjectStats { get; private set; }

        public InteractionLocators InteractionLocators { get; private set; }

        protected InteractableObject()
        {
            // Components are added in this order; registration later re-sorts them by Priority.
            InteractableObjectDefinition = AddComponent<InteractableObjectDefinition>();
            InteractableObjectStats = AddComponent<InteractableObjectStats>();
            InteractionLocators = AddComponent<InteractionLocators>();
            InteractableObjectStateMachines = AddComponent<InteractableObjectStateMachines>();
            HeadIcon = AddComponent<HeadIcon>();
        }

        public virtual bool CanInteract()
        {
            // True only when the ObjectInteraction machine's current state is Object_Enabled;
            // every other state blocks interaction.
            return InteractableObjectStateMachines.ObjectInteraction.CurrentStateType ==
                   Logic.StateMachines.EStateType.Object_Enabled;
        }
    }
}
