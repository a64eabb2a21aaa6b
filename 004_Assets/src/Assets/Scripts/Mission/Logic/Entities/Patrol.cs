/*
 * Entity for a patrol. On construction it attaches its definition, patrol logic, state machines,
 * stats and head icon as components. The definition and stats are exposed both under their own
 * types and through the base Definition and EntityStats overrides. A victim role is optional:
 * AddEscorteeComponent or AddCaptiveComponent attaches an Escort or Captive and stores it as
 * VictimComponent. EscortComponent and CaptiveComponent return that victim only when it has the
 * matching type, and null otherwise.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Selection;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class Patrol : GameEntity, IDefinitionCarrier, IPatrolDefinitionCarrier, IPatrolStateMachinesCarrier, IPatrolStatsCarrier, ISelectable
    {
        public Patrol()
        {
            this.PatrolDefinition = this.AddComponent<PatrolDefinition>();
            // This is fully qualified because the entity class is itself named Patrol.
            // Components.Patrol is the separate component type.
            this.PatrolComponent = this.AddComponent<Components.Patrol>();
            this.PatrolStateMachines = this.AddComponent<PatrolStateMachines>();
            this.PatrolStats = this.AddComponent<PatrolStats>();
            this.HeadIcon = this.AddComponent<HeadIcon>();
        }

        public override Definition Definition
        {
            get { return PatrolDefinition; }
        }

        public PatrolDefinition PatrolDefinition
        {
            get; 
            private set;
        }

        public override EntityStats EntityStats
        {
            get { return this.PatrolStats; }
        }

        public PatrolStats PatrolStats
        {
            get; 
            private set;
        }

        public override EntityTypes.EType Type { get { return EntityTypes.EType.Patrol; } }

        public Components.StateMachines StateMachines { get { return this.PatrolStateMachines; } }
        public PatrolStateMachines PatrolStateMachines
        {
            get;
            private set;
        }

        /// <summary>
        /// This stays null until one of the Add…Component methods runs. Calling both leaves only
        /// the later component referenced here.
        /// </summary>
        public IVictim VictimComponent
        {
            get;
            private set;
        }
        
        public Components.Patrol PatrolComponent
        {
            get;
            private set;
        }

        public Components.Escort EscortComponent
        {
            get { return VictimComponent as Components.Escort; }
        }

        public Components.Captive CaptiveComponent
        {
            get { return VictimComponent as Components.Captive; }
        }

        public Components.Escort AddEscorteeComponent()
        {
            this.VictimComponent = this.AddComponent<Components.Escort>();
            // The result is read back through the as-cast on VictimComponent, so it returns the
            // Escort just added.
            return this.EscortComponent;
        }

        public Components.Captive AddCaptiveComponent()
        {
            this.VictimComponent = this.AddComponent<Components.Captive>();
            return this.CaptiveComponent;
        }

        public HeadIcon HeadIcon
        {
            get;
            private set;
        }
    }
}
