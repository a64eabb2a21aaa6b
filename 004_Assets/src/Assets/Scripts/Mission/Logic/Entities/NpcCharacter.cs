/*
 * Abstract base for non-player characters. On construction it attaches a definition, an AI, a
 * navigation-agent surrogate and a selection collider as components, keeping each in a read-only
 * field. Definition, CharacterDefinition and NpcDefinition all return the same NpcDefinition
 * instance. Stats are not created here: NpcStats casts whatever the subclass returns from
 * CharacterStats, and Patrol is read through those stats.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class NpcCharacter : Character, ICharacterAiCarrier, INpcDefinitionCarrier, INavAgentSurrogateCarrier, INpcStatsCarrier
    {
        protected NpcCharacter(Func<IEntity, Components.StateMachines> _stateMachinesGenerator)
            : base(_stateMachinesGenerator)
        {
            // These components are attached after the base Character constructor has built the
            // state machines from the generator passed through.
            m_npcDefinition = this.AddComponent<NpcDefinition>();
            m_characterAi = this.AddComponent<CharacterAi>();

            m_navAgentSurrogate = this.AddComponent<NavAgentSurrogate>();
            m_selectionCollider = this.AddComponent<SelectionCollider>();
        }

        public override Definition Definition
        {
            get { return m_npcDefinition; }
        }

        public override CharacterDefinition CharacterDefinition
        {
            get { return m_npcDefinition; }
        }

        public NpcDefinition NpcDefinition
        {
            get { return m_npcDefinition; }
        }

        public CharacterAi CharacterAi
        {
            get { return m_characterAi; }
        }

        public NavAgentSurrogate NavAgentSurrogate
        {
            get { return m_navAgentSurrogate; }
        }

        public Patrol Patrol
        {
            get { return this.NpcStats.Patrol; }
        }

        public SelectionCollider SelectionCollider
        {
            get { return m_selectionCollider; }
        }

        public NpcStats NpcStats
        {
            // This is an explicit cast, so a CharacterStats that is not an NpcStats makes this
            // getter, and Patrol, throw InvalidCastException. A null CharacterStats makes Patrol
            // throw NullReferenceException.
            get { return (NpcStats)CharacterStats; }
        }

        private readonly CharacterAi          m_characterAi;
        private readonly NpcDefinition        m_npcDefinition;
        private readonly NavAgentSurrogate    m_navAgentSurrogate;
        private readonly SelectionCollider    m_selectionCollider;
    }
}
