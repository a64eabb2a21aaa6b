/*
 * Keeps the player's eagle-eye vision in line with the Player_EagleVision stat. Each update maps
 * the stat to a desired state and schedules a change only when it differs from the current one;
 * entering EagleEye activates Vision and entering Normal deactivates it.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
 
namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class PlayerVision : StateMachineBase<PlayerCharacter, PlayerVision>
    {
        public PlayerVision(PlayerCharacter _entity) : base(_entity)
        {
        }

        public static void InitPlayerVision()
        {
            InitStateMachineBase();

            // Normal's enter handler is the deactivation, so every return to Normal switches
            // vision off.
            AddState<State<PlayerCharacter>>(EStateType.PlayerVision_Normal, OnDeactivateEagleEye, null, OnUpdate);
            AddState<State<PlayerCharacter>>(EStateType.PlayerVision_EagleEye, OnActivateEagleEye, null, OnUpdate);

            AddTransition(EStateType.PlayerVision_Normal, EStateType.PlayerVision_EagleEye);
            AddTransition(EStateType.PlayerVision_EagleEye, EStateType.PlayerVision_Normal);
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.PlayerVision; }
        }

        public override EStateType InitialState
        {
            get { return EStateType.PlayerVision_Normal; }
        }

        // event handlers for states
        static void OnActivateEagleEye(IStateMachine<PlayerCharacter> _statemachine, IPayload _payload, IState<PlayerCharacter> _prevstate, IState<PlayerCharacter> _currentstate)
        {
            _statemachine.Entity.Vision.Activate(true);
        }

        static void OnDeactivateEagleEye(IStateMachine<PlayerCharacter> _statemachine, IPayload _payload, IState<PlayerCharacter> _prevstate, IState<PlayerCharacter> _currentstate)
        {
            _statemachine.Entity.Vision.Activate(false);
        }

        // update 
        static void OnUpdate(IStateMachine<PlayerCharacter> stateMachine, IPayload payload, IState<PlayerCharacter> currentState)
        {
            // The stat is read every update, so changing it is enough to switch vision on the next
            // tick.
            EStateType desiredVision = (stateMachine.Entity.EntityStats.Get_bool(EStatType.Player_EagleVision) == true) ? (EStateType.PlayerVision_EagleEye) : (EStateType.PlayerVision_Normal);
            if (stateMachine.CurrentStateType != desiredVision)
            {
                    stateMachine.ScheduleStateChange(desiredVision);
            }
        }
    }
}
