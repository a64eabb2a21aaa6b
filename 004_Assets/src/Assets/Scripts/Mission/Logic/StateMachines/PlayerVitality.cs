/*
 * Adapts the shared combat-character vitality machine to the player. Init builds the base states,
 * then replaces the update handlers of Immortal and Alive and the enter handler of Dead, and
 * allows returning from Dead to Alive. Both update handlers decay kill tokens and refresh
 * interaction with the selected entity, and Alive also recomputes Player_TotalDamage.
 */
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Selection;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class PlayerVitality : CombatCharacterVitalityBase<PlayerCharacter, PlayerVitality>
    {
        public PlayerVitality(PlayerCharacter _entity) : base(_entity)
        {
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.PlayerVitality; }
        }

        public static void InitPlayerVitality()
        {
            // Base states must exist before their handlers can be overridden below.
            InitCombatCharacterVitalityBase();

            // Override!
            OverrideStateHandlers(EStateType.Character_Immortal, null, null, OnUpdateImmortal);
            OverrideStateHandlers(EStateType.Character_Alive, null, null, OnUpdateAlive);
            OverrideStateHandlers(EStateType.Character_Dead, OnEnterDead, null, null);
            // Adds a path from Dead back to Alive to the base transitions.
            AddTransition(EStateType.Character_Dead, EStateType.Character_Alive);
        }

        /// <summary>
        /// Unlike OnUpdateAlive, this does not run the base alive update; it only keeps kill tokens
        /// and interaction current.
        /// </summary>
        static void OnUpdateImmortal(IStateMachine<PlayerCharacter> _stateMachine, IPayload _payload, IState<PlayerCharacter> _currentState)
        {
            Character entity = _stateMachine.Entity;

            // process character alive updates
            CombatHelper.DecayKillTokenCount(entity);

            // When the player is immortal he can't die because he's Invincible or because changing the skills
            // temporarily reset the player HP. However the Player should still be able to interact with possible
            // characters (key aborts the actions otherwise)

            // update interactive status
            _stateMachine.Entity.AssassinInteraction.Update(SelectionManager.Instance.SelectedEntityId);
        }

        static void OnUpdateAlive(IStateMachine<PlayerCharacter> _stateMachine, IPayload _payload, IState<PlayerCharacter> _currentState)
        {
            // Base alive processing runs first, before the player-specific updates.
            CombatCharacterVitalityBase<PlayerCharacter, PlayerVitality>.OnUpdateAlive(_stateMachine, _payload, _currentState);

            Character entity = _stateMachine.Entity;

            // process character alive updates
            CombatHelper.DecayKillTokenCount(entity);

            // update interactive status
            _stateMachine.Entity.AssassinInteraction.Update(SelectionManager.Instance.SelectedEntityId);

            EntityStats entityStats = entity.EntityStats;
            float actualDamageMultiplier = entityStats.Get_float(EStatType.Character_Conflict_ActualDamageMultiplier);
            float actualWeaponDamage = entityStats.Get_float(EStatType.Character_Conflict_ActualWeaponDamage);
            float actualStrength = entityStats.Get_float(EStatType.Character_Conflict_ActualStrength);
            float strengthDamageOverride = entityStats.Get_float(EStatType.Character_Conflict_StrengthDamageOverride);
            float strengthDamage = DerivedStatsHelper.StrengthDamage(actualStrength, strengthDamageOverride);

            // update significant stats for skill system
            entityStats.Set_float(EStatType.Player_TotalDamage, actualDamageMultiplier * (actualWeaponDamage + strengthDamage));
        }

        public static void OnEnterDead(IStateMachine<PlayerCharacter> _stateMachine, IPayload _payload, IState<PlayerCharacter> _prevState, IState<PlayerCharacter> _currentState)
        {
            // Only delegates to the base dead handler.
            CombatCharacterVitalityBase<PlayerCharacter, PlayerVitality>.OnEnterDead(_stateMachine, _payload, _prevState, _currentState);
        }
    }
}
