/*
 * Defines a character state whose payload names another entity by EntityId. Reset sets it to
 * EntityId.InvalidId, while a new Payload holds the type's default value until Reset runs.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.States
{
    public class TargetConditionState : State<Character>
    {
        public TargetConditionState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
            : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
        {
        }

        public override IPayload CreatePayload(IStateMachine<Character> _stateMachine)
        {
            return new Payload();
        }

        public class Payload : IPayload
        {
            public Payload()
            {
            }

            public EntityId Target { get; set; }

            public void Reset()
            {
                Target = EntityId.InvalidId;
            }
        }
    }
}
