/*
 * Interactable mission object that adds a PigeonryComponent in its constructor, keeps it behind a
 * privately set property, and reports its entity type as Pigeonry.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class Pigeonry : InteractableMissionObject
    {
        public Pigeonry()
        {
            this.PigeonryComponent = this.AddComponent<PigeonryComponent>();
        }
        
        public override EntityTypes.EType Type
        {
            get { return EntityTypes.EType.Pigeonry; }
        }

        public PigeonryComponent PigeonryComponent
        {
            get;
            private set;
        }
    }
}
