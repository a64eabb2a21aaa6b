/*
 * Object with a definition and stats but no behaviour of its own. The constructor attaches a
 * StaticObjectDefinition and a StaticObjectStats, and the Definition and EntityStats overrides
 * return those same instances. Typed and base-typed access therefore reach one definition and one
 * stats object.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class StaticObject : Object, IDefinitionCarrier, IStaticObjectDefinitionCarrier, IEntityStatsCarrier, IStaticObjectStatsCarrier
    {
        public StaticObject()
        {
            this.StaticObjectDefinition = this.AddComponent<StaticObjectDefinition>();
            this.StaticObjectStats = this.AddComponent<StaticObjectStats>();
        }

        public override Definition Definition
        {
            get { return StaticObjectDefinition; }
        }

        public override EntityStats EntityStats
        {
            get { return StaticObjectStats; }
        }

        public StaticObjectDefinition StaticObjectDefinition
        {
            get;
            private set;
        }

        public StaticObjectStats StaticObjectStats
        {
            get;
            private set;
        }

        public override EntityTypes.EType Type { get { return EntityTypes.EType.StaticObject; } }
    }
}
