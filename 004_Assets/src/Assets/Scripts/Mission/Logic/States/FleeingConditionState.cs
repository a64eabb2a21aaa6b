/*
 * Defines a character state whose payload records why the character flees, as a Reason value.
 * CreatePayload builds a new Payload on each call and ignores the state machine argument, and
 * Reset puts Reason back to Invalid.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.States
{
    public class FleeingConditionState : State<Character>
    {
        public FleeingConditionState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
            : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
        {
        }

        public override IPayload CreatePayload(IStateMachine<Character> _stateMachine)
        {
            return new Payload();
        }

        public enum Reason
        {
            /// <summary>
            /// Invalid is the value that Reset restores, meaning no reason has been set.
            /// </summary>
            Invalid,
            Fleeing,
            WalkFromCombat
        } ;

        public class Payload : IPayload
        {
            public Payload()
            {
            }

            public Reason Reason { get; set; }

            public void Reset()
            {
                Reason = Reason.Invalid;
            }
        }
    }
}
