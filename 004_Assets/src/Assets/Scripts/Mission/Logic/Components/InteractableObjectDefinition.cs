/*
 * Typed view of the shared EntityDefinition slot for interactable objects. Reads cast it to
 * IInteractableObjectDefinition, which throws if a different definition type was stored.
 */
using static Assets.Scripts.Mission.Definitions.InteractableObjectData;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class InteractableObjectDefinition : Definition
	{
		public InteractableObjectDefinition(IEntity _entity) : base(_entity)
		{
		}

		public IInteractableObjectDefinition Definition
		{
			get { return (IInteractableObjectDefinition) EntityDefinition; }
			set { EntityDefinition = value; }
		}
	}
}
