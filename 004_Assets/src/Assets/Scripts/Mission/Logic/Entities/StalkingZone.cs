/*
 * Game entity for a stalking zone whose only added component is the StalkingZoneComponent attached
 * in its constructor. Definition and EntityStats both return null, so callers reading them must
 * handle null.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class StalkingZone : GameEntity
    {
        public StalkingZone()
        {
            this.StalkingZoneComponent = this.AddComponent<Components.StalkingZoneComponent>();
        }

        public override EntityTypes.EType Type
        {
            get { return EntityTypes.EType.StalkingZone; }
        }

        public override Definition Definition
        {
            get { return null; }
        }

        public override EntityStats EntityStats
        {
            get { return null; }
        }

        public StalkingZoneComponent StalkingZoneComponent
        {
            get; 
            private set;
        }
    }
}
