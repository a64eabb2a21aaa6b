/*
 * Hideout object that adds a RooftopGardenClothes component on construction, on top of what
 * HideoutObject sets up, and reports its type as RooftopGarden.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class RooftopGarden : HideoutObject
    {
        public RooftopGarden()
        {
            this.RooftopGardenClothes = this.AddComponent<RooftopGardenClothes>();
        }

        public override EntityTypes.EType Type { get { return EntityTypes.EType.RooftopGarden; } }

        public RooftopGardenClothes RooftopGardenClothes
        {
            get;
            private set;
        }
    }
}
