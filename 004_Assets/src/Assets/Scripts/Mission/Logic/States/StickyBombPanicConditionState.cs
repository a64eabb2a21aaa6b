/*
 * Defines a character state whose payload holds one target position, with validity tied to
 * assignment. Setting TargetPosition marks the payload valid, and Reset clears only the flag and
 * leaves the old position in place.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.States
{
    public class StickyBombPanicConditionState : State<Character>
    {
        public StickyBombPanicConditionState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
            : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
        {
        }

        public override IPayload CreatePayload(IStateMachine<Character> _stateMachine)
        {
            return new Payload();
        }

        public class Payload : IPayload
        {
            /// <summary>
            /// A backing field lets the setter also switch Valid on.
            /// </summary>
            private Vector3 m_targetPosition;

            public Payload()
            {
            }

            public Vector3 TargetPosition
            {
                get { return m_targetPosition; }
                // Any assignment, even of the same value, sets Valid to true; this setter is the
                // only path that does so.
                set { m_targetPosition = value; Valid = true; }
            }

            public bool Valid { get; private set; }

            public void Reset()
            {
                Valid = false;
            }
        }
    }
}
