/*
 * Switches the assassin between a disguised and an undisguised look to follow the Player_Disguise
 * stat. On every update, either state compares the stat with the current state and changes the
 * state when they differ. Entering Disguised turns on the alternative character mesh and hides the
 * weapons, and leaving Disguised reverses both.
 */
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    /// <summary>
    /// Both states share one update handler, which is the only place where the state is changed.
    /// </summary>
    public class PlayerDisguise : StateMachineBase<AssassinCharacter, PlayerDisguise>
    {
        #region Constructor + Base Class Implementation

        public PlayerDisguise(AssassinCharacter _entity) : base(_entity)
        {
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.PlayerDisguise; }
        }

        public static void InitPlayerDisguise()
        {
            InitStateMachineBase();

            AddState(EStateType.PlayerDisguise_Disguised, OnEnterDisguised, OnExitDisguised, OnUpdate);
            // Undisguised has no enter or exit hooks, so the mesh is only toggled by Disguised's
            // hooks.
            AddState<State<AssassinCharacter>>(EStateType.PlayerDisguise_Undisguised, _onUpdateHandler: OnUpdate);
            AddTransition(EStateType.PlayerDisguise_Undisguised, EStateType.PlayerDisguise_Disguised);
            AddTransition(EStateType.PlayerDisguise_Disguised, EStateType.PlayerDisguise_Undisguised);
        }

        public override EStateType InitialState
        {
            get { return EStateType.PlayerDisguise_Undisguised; }
        }

        private static void OnEnterDisguised(
            IStateMachine<AssassinCharacter> _statemachine,
            IPayload _payload,
            IState<Character> _prevstate,
            IState<Character> _currentstate
            )
        {
            ToggleCharacterMesh(_statemachine.Entity, true);
        }

        private static void OnExitDisguised(
            IStateMachine<AssassinCharacter> _statemachine,
            IPayload _payload,
            IState<Character> _prevstate,
            IState<Character> _currentstate
            )
        {
            ToggleCharacterMesh(_statemachine.Entity, false);
        }

        private static void OnUpdate(
            IStateMachine<AssassinCharacter> _statemachine,
            IPayload _payload,
            IState<Character> _currentstate
            )
        {
            bool bShouldBeDisguised = _statemachine.Entity.EntityStats.Get_bool(
                EStatType.Player_Disguise);
            // Checking the current state first means ChangeState is called only when the stat and
            // the state disagree, and not on every update.
            if (bShouldBeDisguised && (_statemachine.CurrentStateType == EStateType.PlayerDisguise_Undisguised))
            {
                _statemachine.ChangeState(EStateType.PlayerDisguise_Disguised);
            }
            else if (!bShouldBeDisguised && (_statemachine.CurrentStateType == EStateType.PlayerDisguise_Disguised))
            {
                _statemachine.ChangeState(EStateType.PlayerDisguise_Undisguised);
            }
        }

        /// <summary>
        /// Expects an AlternativeCharacterMesh component on the entity's GameObject. Weapons are
        /// shown only while the normal mesh is in use, and weapon categories without a handler are
        /// skipped.
        /// </summary>
        private static void ToggleCharacterMesh(AssassinCharacter _entity, bool _useAlternativeMesh)
        {
            var obj = _entity.GameObject;
            var mesh = obj.GetComponent<AlternativeCharacterMesh>();
            mesh.UseAlternativeMesh = _useAlternativeMesh;

            for (int i = 0; i < (int)EWeaponCategory.Num; ++i)
            {
                var handler = _entity.WeaponHandlerCache.GetWeaponHandler((EWeaponCategory)i);
                if (handler != null)
                {
                    handler.ShowWeapon(!_useAlternativeMesh);
                }
            }
        }
        #endregion Constructor + Base Class Implementation
    }
}
