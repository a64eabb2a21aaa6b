/*
 * Enemy NPC entity: it passes its own state-machine factory to the base constructor, then adds
 * enemy stats and a combat participant proxy as components. The condition and vitality views are
 * the same state-machine object, cast to EnemyCharacterStateMachines. Death is reported to
 * subscribers only when InvokeCharacterDied is called.
 */
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class EnemyCharacter : NpcCharacter, IParticipantCarrier, IEnemyNpcStatsCarrier, IEnemyCharacterStateMachinesCarrier, ICharacterConditionCarrierEntity, ICharacterVitalityCarrierEntity
    {
        public event CharacterDiedEventHandler CharacterDied;
        public override EntityTypes.EType Type
        {
            get { return EntityTypes.EType.EnemyCharacter; }
        }

        public override CharacterStats CharacterStats
        {
            // The base character stats are served by the enemy-specific stats component, so both
            // views return the same object.
            get { return EnemyNpcStats; }
        }

        public EnemyNpcStats EnemyNpcStats { get; private set; }

        public ICharacterConditionCarrier CharacterConditionCarrier
        {
            get { return EnemyCharacterStateMachines; }
        }

        public CombatParticipantProxy CombatParticipantProxy { get; private set; }
        public EnemyCharacterStateMachines EnemyCharacterStateMachines
        {
            // The cast succeeds only if the base stored the object built by StateMachinesFactory.
            // A different state-machine type would throw InvalidCastException here and in
            // CharacterVitalityCarrier.
            get { return (EnemyCharacterStateMachines)CharacterStateMachines; }
        }

        public ICharacterVitalityCarrier CharacterVitalityCarrier
        {
            get { return (EnemyCharacterStateMachines) CharacterStateMachines; }
        }

        /// <summary>
        /// Static, so one lambda is shared by every enemy. It runs with the entity being built and
        /// returns a fresh EnemyCharacterStateMachines per instance.
        /// </summary>
        private static readonly System.Func<IEntity, Components.StateMachines> StateMachinesFactory =
            entity => new EnemyCharacterStateMachines(entity);

        public EnemyCharacter()
            : base(StateMachinesFactory)
        {
            EnemyNpcStats = AddComponent<EnemyNpcStats>();
            CombatParticipantProxy = AddComponent<CombatParticipantProxy>();
        }

        public void InvokeCharacterDied()
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot cause a null reference.
            var handler = CharacterDied;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
