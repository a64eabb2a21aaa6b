/*
 * Main behaviour state machine for enemy characters, starting in Roaming and moving among Roaming,
 * Combat, Chasing and Parcour along the registered transitions. InitEnemyMain registers the
 * states, transitions and controlling entries in static tables, so they are shared by every
 * EnemyMain instance. The enter and exit handlers keep related state in line with the current
 * behaviour: they move the vitality machine from Immortal to Alive, set weapons to sheathed or
 * unsheathed, and turn the character AI off for Combat and back on when it ends. They also remove
 * the enemy from its patrol and block pooling during parcour.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SolraDor.Messenger;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class EnemyMain : StateMachineAnimListeningBase<EnemyCharacter, EnemyMain>
    {
        #region Construction
        public EnemyMain(EnemyCharacter _entity) : base(_entity) { }

        public override EStateMachineType Type { get { return EStateMachineType.EnemyMain; } }

        /// <summary>
        /// Must run before enemy main machines are used; it registers the shared base states first
        /// and then this machine's own.
        /// </summary>
        public static new void InitEnemyMain()
        {
            InitStateMachineAnimListeningBase();

            AddState<State<EnemyCharacter>>(EStateType.CombatCharacterMain_Roaming, OnEnterRoaming);
            AddState<State<EnemyCharacter>>(EStateType.CombatCharacterMain_Combat, OnEnterCombat, OnExitCombat);
            AddState<State<EnemyCharacter>>(EStateType.EnemyMain_Chasing, OnEnterChasing);
            // Parcour is a callback delay state, so it carries a CallbackPayload that the callback
            // delay Enter methods can drive.
            AddState<CallbackDelayState<EnemyCharacter>>(EStateType.CombatCharacterMain_Parcour, OnEnterParcour, OnExitParcour);

            // Only listed pairs are registered. For example, Combat has no transition to Parcour,
            // and Parcour can only lead to Roaming or Chasing.
            AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Combat);
            AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.EnemyMain_Chasing);
            AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Parcour);

            AddTransition(EStateType.CombatCharacterMain_Combat, EStateType.EnemyMain_Chasing);
            AddTransition(EStateType.CombatCharacterMain_Combat, EStateType.CombatCharacterMain_Roaming);

            AddTransition(EStateType.EnemyMain_Chasing, EStateType.CombatCharacterMain_Combat);
            AddTransition(EStateType.EnemyMain_Chasing, EStateType.CombatCharacterMain_Roaming);
            AddTransition(EStateType.EnemyMain_Chasing, EStateType.CombatCharacterMain_Parcour);

            AddTransition(EStateType.CombatCharacterMain_Parcour, EStateType.CombatCharacterMain_Roaming);
            AddTransition(EStateType.CombatCharacterMain_Parcour, EStateType.EnemyMain_Chasing);

            // Control substates
            AddControlling(EStateType.EnemyMain_Chasing, EStateMachineType.CharacterAwareness, EStateType.CharacterAwareness_Alarmed);
            // Chasing registers three controlling entries (awareness Alarmed, plus Alive for both
            // the enemy and player vitality machines). Roaming registers one for awareness and
            // Combat one for the assassin approach machine.
            AddControlling(EStateType.EnemyMain_Chasing, EStateMachineType.EnemyVitality, EStateType.Character_Alive);
            AddControlling(EStateType.EnemyMain_Chasing, EStateMachineType.PlayerVitality, EStateType.Character_Alive);
            AddControlling(EStateType.CombatCharacterMain_Roaming, EStateMachineType.CharacterAwareness, EStateType.CharacterAwareness_Alarmed);
            AddControlling(EStateType.CombatCharacterMain_Combat, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching);
        }

        public override EStateType InitialState { get { return EStateType.CombatCharacterMain_Roaming; } }
        #endregion Construction

        #region State Implementation

        /// <summary>
        /// On entering Roaming, an Immortal character is scheduled back to Alive rather than
        /// changed at once, and its melee weapon is sheathed.
        /// </summary>
        private static void OnEnterRoaming(IStateMachine<EnemyCharacter> _statemachine, IPayload _payload, IState<EnemyCharacter> _prevstate, IState<EnemyCharacter> _currentstate)
        {
            IStateMachine<ICharacterVitalityCarrierEntity> characterVitality = _statemachine.Entity.EnemyCharacterStateMachines.CharacterVitality;

            if (characterVitality.CurrentStateType == EStateType.Character_Immortal)
            {
                characterVitality.ScheduleStateChange(EStateType.Character_Alive);
            }

            // Characters with zero health keep their current weapon state.
            if (!CharacterHelper.GetHasZeroHealth(_statemachine.Entity))
            {
                CharacterHelper.ChooseWeaponState(_statemachine.Entity, EWeaponCategory.Melee, EWeaponState.Sheathed);
            }
        }

        /// <summary>
        /// On entering Chasing, immortality is ended the same way. Melee is drawn only when the
        /// enemy has no ranged weapon in a sheathed or unsheathed state. The enemy is then removed
        /// from its patrol.
        /// </summary>
        private static void OnEnterChasing(IStateMachine<EnemyCharacter> _statemachine, IPayload _payload, IState<EnemyCharacter> _prevstate, IState<EnemyCharacter> _currentstate)
        {
            IStateMachine<ICharacterVitalityCarrierEntity> characterVitality = _statemachine.Entity.EnemyCharacterStateMachines.CharacterVitality;

            if (characterVitality.CurrentStateType == EStateType.Character_Immortal)
            {
                characterVitality.ScheduleStateChange(EStateType.Character_Alive);
            }

            if (!CharacterHelper.GetHasZeroHealth(_statemachine.Entity) && !HasRangedWeapon(_statemachine))
            {
                CharacterHelper.ChooseWeaponState(_statemachine.Entity, EWeaponCategory.Melee, EWeaponState.Unsheathed);
            }

            RemoveFromPatrol(_statemachine);
        }

        /// <summary>
        /// Combat switches the character AI off and removes the enemy from its patrol; OnExitCombat
        /// switches the AI back on.
        /// </summary>
        private static void OnEnterCombat(IStateMachine<EnemyCharacter> _statemachine, IPayload _payload, IState<EnemyCharacter> _prevstate, IState<EnemyCharacter> _currentstate)
        {
            EnemyCharacter entity = _statemachine.Entity.Cast<EnemyCharacter>();

            entity.CharacterAi.IsActive = false;

            RemoveFromPatrol(_statemachine);
        }

        private static void OnExitCombat(IStateMachine<EnemyCharacter> _statemachine, IPayload _payload, IState<EnemyCharacter> _prevstate, IState<EnemyCharacter> _currentstate)
        {
            NpcCharacter entity = _statemachine.Entity.Cast<NpcCharacter>();

            entity.CharacterAi.IsActive = true;
            // After combat, the alarmed awareness payload gets the player's current position as
            // the last known position.
            IStateMachine awareness = entity.StateMachines.GetStateMachine(EStateMachineType.CharacterAwareness);
            CharacterAwareness.AlarmedState.AlarmedPayload awarenessPayload = awareness.GetPayload<CharacterAwareness.AlarmedState.AlarmedPayload>(EStateType.CharacterAwareness_Alarmed);

            awarenessPayload.UpdateLastKnownPosition(entity, LogicMain.PlayerEntity);
        }

        /// <summary>
        /// On entering Parcour, immortality is ended, a drawn ranged weapon is sheathed, and the
        /// entity is marked as not poolable until OnExitParcour sets the flag back.
        /// </summary>
        private static void OnEnterParcour(IStateMachine<EnemyCharacter> _statemachine, IPayload _payload, IState<EnemyCharacter> _prevstate, IState<EnemyCharacter> _currentstate)
        {
            EnemyCharacterStateMachines stateMachines = _statemachine.Entity.EnemyCharacterStateMachines;

            if (stateMachines.CharacterVitality.CurrentStateType == EStateType.Character_Immortal)
            {
                stateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Alive);
            }

            if (EnemyHelper.GetRangedWeaponState(_statemachine.Entity) == EWeaponState.Unsheathed)
            {
                CharacterHelper.ChooseWeaponState(_statemachine.Entity, EWeaponCategory.Ranged, EWeaponState.Sheathed);
            }
            _statemachine.Entity.CanBePooled = false;
        }

        private static void OnExitParcour(IStateMachine<EnemyCharacter> _statemachine, IPayload _payload, IState<EnemyCharacter> _currentstate, IState<EnemyCharacter> _nextstate)
        {
            _statemachine.Entity.CanBePooled = true;
        }

        /// <summary>
        /// Enemies without a patrol are skipped.
        /// </summary>
        private static void RemoveFromPatrol(IStateMachine<EnemyCharacter> _statemachine)
        {
            Patrol patrol = _statemachine.Entity.Patrol;
            if (patrol != null)
            {
                patrol.Remove(_statemachine.Entity.Id, false);
            }
        }

        #endregion State Implementation

        #region Private Methods

        /// <summary>
        /// Only a sheathed or unsheathed ranged weapon counts; any other state of the ranged weapon
        /// is treated as none.
        /// </summary>
        private static bool HasRangedWeapon(IStateMachine<EnemyCharacter> _statemachine)
        {
            EWeaponState rangedWeaponState = EnemyHelper.GetRangedWeaponState(_statemachine.Entity);
            return (rangedWeaponState == EWeaponState.Sheathed) || (rangedWeaponState == EWeaponState.Unsheathed);
        }

        #endregion
    }
}
