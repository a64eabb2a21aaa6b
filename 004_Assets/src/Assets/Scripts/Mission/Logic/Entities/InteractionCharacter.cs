/*
 * Builds an NPC character whose state machines and stats come from factory delegates, so
 * subclasses can swap both, while the public constructor supplies
 * InteractionCharacterStateMachines and InteractionCharacterStats. The state machines are built by
 * the base constructor, and the stats afterwards in this constructor's body. CharacterStats and
 * InteractionCharacterStats return the same stats instance. The vitality view is the state
 * machines object seen as ICharacterVitalityCarrier, and InvokeCharacterDied raises CharacterDied
 * with this character as its argument.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.StateMachines;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class InteractionCharacter : NpcCharacter, ICharacterStatsCarrier, IInteractionCharacterStatsCarrier, IInteractionCharacterStateMachinesCarrier, ICharacterVitalityCarrierEntity
    {
        public InteractionCharacter() :this(
            _entity => new InteractionCharacterStateMachines(_entity), 
            _entity => new InteractionCharacterStats(_entity)) {}

        /// <summary>
        /// The stats generator runs only after the base constructor has built the state machines
        /// from the other delegate. The value AddComponent returns for the generated stats is what
        /// gets stored.
        /// </summary>
        protected InteractionCharacter(Func<IEntity, Components.StateMachines> _stateMachinesGenerator, Func<IEntity, InteractionCharacterStats> _statsGenerator): base(_stateMachinesGenerator)
        {
            m_charStats = this.AddComponent( _statsGenerator(this));
        }

        public event CharacterDiedEventHandler CharacterDied;

        public override EntityTypes.EType Type
        {
            get { return EntityTypes.EType.InteractionCharacter; }
        }

        public override CharacterStats CharacterStats
        {
            get { return m_charStats; }
        }

        public InteractionCharacterStats InteractionCharacterStats
        {
            get { return m_charStats; }
        }

        protected readonly InteractionCharacterStats m_charStats;

        public InteractionCharacterStateMachines InteractionCharacterStateMachines
        {
            // This is a direct cast, so it throws InvalidCastException if a subclass's generator
            // produced state machines of another type. CharacterVitalityCarrier below uses as, so
            // it yields null instead.
            get { return (InteractionCharacterStateMachines)this.CharacterStateMachines; }
        }

        public ICharacterVitalityCarrier CharacterVitalityCarrier
        {
            get { return this.CharacterStateMachines as ICharacterVitalityCarrier; }
        }

        public void InvokeCharacterDied()
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call can't cause a null reference. With no subscribers,
            // nothing happens.
            CharacterDiedEventHandler handler = CharacterDied;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
