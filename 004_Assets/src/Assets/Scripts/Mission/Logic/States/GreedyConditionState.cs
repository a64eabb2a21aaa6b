/*
 * Defines a character state whose payload ties a character to a greedy-area effect instance and
 * tracks current and previous zone indices and a target position. Set stores the area and zone and
 * then asks the area for a target. FindNewTarget and ReachedTarget pass the payload itself to the
 * area instance and do nothing while no area is set.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.States
{
    public class GreedyConditionState : State<Character>
    {
        public GreedyConditionState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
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

            public IGreedyAreaEffectInstance AreaInstance { get; set; }
            public int ZoneIdxCurrent { get; set; }
            public int ZoneIdxPrev { get; set; }
            public Vector3 Target { get; set; }

            public void Reset()
            {
                // Only the area is cleared; the zone indices and Target keep their old values, but
                // with a null area FindNewTarget and ReachedTarget become no-ops.
                AreaInstance = null;
            }

            public void Set(IGreedyAreaEffectInstance _areaInstance, int _zoneIdx)
            {
                AreaInstance = _areaInstance;
                ZoneIdxCurrent = _zoneIdx;
                // -1 marks that a freshly assigned zone has no previous zone.
                ZoneIdxPrev = -1;
                // Runs after the fields are assigned because the area instance receives this
                // payload and can read the new zone from it.
                FindNewTarget();
            }

            public void FindNewTarget()
            {
                if (AreaInstance != null)
                {
                    AreaInstance.FindNewTarget(this);
                }
            }

            public void ReachedTarget()
            {
                if (AreaInstance != null)
                {
                    AreaInstance.ReachedTarget(this);
                }
            }
        }
    }
}
