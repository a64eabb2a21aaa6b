/*
 * Interactable object that is also selectable and reports the InteractibleMissionObject type.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Selection;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class InteractableMissionObject : InteractableObject, ISelectable
    {
        public InteractableMissionObject() { }

        public override EntityTypes.EType Type
        {
            get { return EntityTypes.EType.InteractibleMissionObject; }
        }
    }
}
