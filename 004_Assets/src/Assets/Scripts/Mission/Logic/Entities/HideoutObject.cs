/*
 * Abstract interactable object that reports the HideoutObject type unless a subclass, such as
 * Haystack, overrides it again.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class HideoutObject : InteractableObject
    {
        protected HideoutObject()
        {
        }

        public override EntityTypes.EType Type
        {
            get
            {
                return EntityTypes.EType.HideoutObject;
            }
        }
    }
}
