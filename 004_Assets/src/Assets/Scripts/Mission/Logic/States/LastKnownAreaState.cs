/*
 * Defines an internal character state whose payload describes a circular area by centre and
 * radius, plus a Valid flag. Set stores both and marks the payload valid. Reset only clears the
 * flag and leaves Position and Radius unchanged, so Valid decides whether they mean anything.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.States
{
    internal class LastKnownAreaState : State<Character>
    {
        public LastKnownAreaState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
            :base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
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

            public Vector3 Position { get; private set; }
            /// <summary>
            /// Stored exactly as passed to Set; no range check is made here.
            /// </summary>
            public float Radius { get; private set; }
            public bool Valid { get; private set; }

            public void Set(Vector3 _position, float _radius)
            {
                Position = _position;
                Radius = _radius;
                Valid = true;
            }

            public void Reset()
            {
                Valid = false;
            }
        }
    }
}
