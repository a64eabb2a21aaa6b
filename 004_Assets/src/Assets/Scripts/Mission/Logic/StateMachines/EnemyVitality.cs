/*
 * Vitality state machine for enemies, built on the combat character vitality base with its Alive
 * and Dead handlers overridden. Entering Dead cancels the running AI and runs the base death
 * handling. It then broadcasts a kill event, removes the enemy from its patrol, updates the game's
 * recent kill stats and, if the entity is attached, blocks pooling. The Dead update lets the
 * corpse be pooled once more than 70 turns have passed since the death turn, and unregisters the
 * entity once it is no longer attached.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SolraDor.Messenger;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class EnemyVitality : CombatCharacterVitalityBase<EnemyCharacter, EnemyVitality>
    {
        #region Construction
        public EnemyVitality(EnemyCharacter _entity) : base(_entity) { }

        public override EStateMachineType Type { get { return EStateMachineType.EnemyVitality; } }

        public static new void InitEnemyVitality()
        {
            InitCombatCharacterVitalityBase();

            // Alive gets only a new update handler; Dead gets new enter and update handlers.
            OverrideStateHandlers(EStateType.Character_Alive, null, null, OnUpdateAlive);
            OverrideStateHandlers(EStateType.Character_Dead, OnEnterDead, null, OnUpdateDead);

        }
        #endregion

        #region OnUpdate
        /// <summary>
        /// Forwards unchanged to the base Alive update.
        /// </summary>
        private static new void OnUpdateAlive(IStateMachine<EnemyCharacter> stateMachine, IPayload payload, IState<EnemyCharacter> currentState)
        {
            CombatCharacterVitalityBase<EnemyCharacter, EnemyVitality>.OnUpdateAlive(stateMachine, payload, currentState);
        }
        #endregion OnUpdate

        #region OnEnter
        public new static void OnEnterDead(IStateMachine<EnemyCharacter> _stateMachine, IPayload _payload, IState<EnemyCharacter> _prevState, IState<EnemyCharacter> _currentState)
        {
            // The AI's running work is canceled before the base death handling runs.
            _stateMachine.Entity.CharacterAi.CancelRunning();

            CombatCharacterVitalityBase<EnemyCharacter, EnemyVitality>.OnEnterDead(_stateMachine, _payload, _prevState, _currentState);

            Messenger.Instance.Broadcast(new NPCKillEvent(_stateMachine.Entity), SendMode.NoListenerRequired);

            Patrol patrol = _stateMachine.Entity.Patrol;
            if (patrol != null)
            {
                patrol.Remove(_stateMachine.Entity.Id, false);
            }

            // The kill count is incremented and the current turn is stored as the turn of the
            // latest kill.
            LogicMain.GameStats.AddInt(EStatType.Game_RecentlyKilledEnemyCount, 1);
            LogicMain.GameStats.Set_int(EStatType.Game_RecentlyKilledEnemyTurn, LogicMain.CurrentTurn);

            // Attached corpses are held back from pooling until the despawn check in OnUpdateDead
            // releases them.
            if (_stateMachine.Entity.IsAttached)
            {
                _stateMachine.Entity.CanBePooled = false;
            }
        }
        #endregion OnEnter

        #region OnUpdate
        public static void OnUpdateDead(IStateMachine<EnemyCharacter> _stateMachine, IPayload _payload, IState<EnemyCharacter> _currentState)
        {
            // A death turn of 0 is treated as not recorded, so no despawn happens. For example,
            // killed at turn 100, the corpse becomes poolable from turn 171, since 171 - 100 = 71
            // > 70.
            int killedTurn = _stateMachine.Entity.EntityStats.Get_int(EStatType.Character_DeathTurn);
            const int corpseTurnsUntilDespawn = 70;
            if ((killedTurn != 0) && (LogicMain.CurrentTurn - killedTurn > corpseTurnsUntilDespawn))
            {
                while (!_stateMachine.Entity.CanBePooled)
                {
                    _stateMachine.Entity.CanBePooled = true;
                }
            }

            // Checked on every Dead update, so the entity is unregistered on the first update
            // after it is detached.
            if (!_stateMachine.Entity.IsAttached)
            {
                LogicMain.EntityManager.UnregisterEntity(_stateMachine.Entity);
            }
        }

        #endregion OnUpdate
    }
}
