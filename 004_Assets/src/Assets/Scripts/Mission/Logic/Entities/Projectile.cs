/*
 * Projectile object that, on construction, attaches a definition, state machines, stats and a
 * flight component. It exposes them as typed properties and through the base Definition and
 * EntityStats overrides. StateMachines returns the same ProjectileStateMachines instance, typed as
 * the general Components.StateMachines.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class Projectile : Object, IDefinitionCarrier, IProjectileStateMachinesCarrier, IProjectileStatsCarrier
    {
        public Projectile()
        {
            this.ProjectileDefinition = this.AddComponent<ProjectileDefinition>();
            this.ProjectileStateMachines = this.AddComponent<ProjectileStateMachines>();
            this.ProjectileStats = this.AddComponent<ProjectileStats>();
            this.ProjectileFlight = this.AddComponent<ProjectileFlight>();
        }

        public override EntityTypes.EType Type { get { return EntityTypes.EType.Projectile; } }

        public override Definition Definition
        {
            get { return ProjectileDefinition; }
        }

        public ProjectileDefinition ProjectileDefinition
        {
            get; 
            private set;
        }

        public override EntityStats EntityStats
        {
            get { return this.ProjectileStats; }
        }

        public ProjectileStats ProjectileStats
        {
            get; 
            private set;
        }

        public Components.StateMachines StateMachines { get { return this.ProjectileStateMachines; } }
        public ProjectileStateMachines ProjectileStateMachines
        {
            get; private
                set;
        }

        public ProjectileFlight ProjectileFlight { get; private set; }
    }
}
