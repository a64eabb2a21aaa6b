/*
 * Moves a point toward a target at a given speed while turning its yaw toward it, and routes
 * per-frame update demands to nav agent surrogates. Both public InterpolatePosAndRotation
 * overloads only work out the distance and the target yaw, then share one private stepping routine
 * that also hands back unused frame time through _deltaTime. The demand overloads resolve an id or
 * entity either to a patrol, whose formation takes the demand for its members, or to a surrogate
 * carrier, and do nothing for anything else.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;
using SolraDor;
using Assets.Scripts.Mission.AI.Formations;
using Assets.Scripts.Mission.Logic.Components;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

namespace Assets.Scripts.Mission.Motion.WithoutAgent
{       
    internal static class Helper
    {
        private const float RotationLerpFactor = 2f;
        private const float DeltaThreshold = 0.01f;

        public static bool InterpolatePosAndRotation(float _speed, Vector3 _target, ref Vector3 _position, ref float _rotationXZ, ref float _deltaTime)
        {
            var currentRotationXZ = _rotationXZ;
            var delta = _target - _position;
            var deltaMagnitude = delta.magnitude;

            // Within the threshold the current yaw is kept rather than taking an angle from a
            // near-zero delta.
            if (deltaMagnitude > DeltaThreshold)
            {
                currentRotationXZ = delta.AngleZX();
            }

            return InterpolatePosAndRotation(_speed, _target, deltaMagnitude, currentRotationXZ, ref _position, ref _rotationXZ, ref _deltaTime);
        }

        public static bool InterpolatePosAndRotation(float _speed, Vector3 _target, float _targetRotationXZ, ref Vector3 _position, ref float _rotationXZ, ref float _deltaTime)
        {
            var delta = _target - _position;
            var deltaMagnitude = delta.magnitude;

            return InterpolatePosAndRotation(_speed, _target, deltaMagnitude, _targetRotationXZ, ref _position, ref _rotationXZ, ref _deltaTime);
        }

        public static void DemandNavAgentSurrogateFrameUpdate(EntityId _id, bool _demand)
        {
            // If this yields null, the private overload does nothing.
            var navAgentSurrogateCarrier = _id.TryGetEntity<INavAgentSurrogateCarrier>();

            DemandNavAgentSurrogateFrameUpdate(navAgentSurrogateCarrier, _demand);
        }

        public static void DemandNavAgentSurrogateFrameUpdate(Entity _entity, bool _demand)
        {
            var patrol = _entity as Patrol;

            if (patrol != null)
            {
                patrol.PatrolComponent.Formation.DemandMemberFrameUpdate(_demand);
            }
            else
            {
                var navAgentSurrogateCarrier = _entity as INavAgentSurrogateCarrier;

                DemandNavAgentSurrogateFrameUpdate(navAgentSurrogateCarrier, _demand);
            }
        }

        /// <summary>
        /// Returns true only when the position was already within DeltaThreshold of the target on
        /// entry; a step that reaches the target during this call still returns false, and the next
        /// call reports arrival.
        /// </summary>
        static private bool InterpolatePosAndRotation(float _speed, Vector3 _target, float _deltaMagnitude, float _targetRotationXZ, ref Vector3 _position, ref float _rotationXZ, ref float _deltaTime)
        {
            var currentRotationXZ = _rotationXZ;
            // Already reached target's rotation:
            _rotationXZ = _targetRotationXZ;

            if (_deltaMagnitude > DeltaThreshold)
            {
                var remainingTime = _deltaTime;

                if (_deltaTime > MathHelper.Epsilon)
                {
                    // LerpAngle takes the shorter way round and clamps its factor, so any
                    // deltaTime of 0.5 or more snaps straight to the target yaw.
                    _rotationXZ = Mathf.LerpAngle(currentRotationXZ, _targetRotationXZ, _deltaTime * RotationLerpFactor);
                    var deltaPositionMagnitude = _speed * _deltaTime;                    
                    var lerpFactor = deltaPositionMagnitude / _deltaMagnitude;

                    // Lerp clamps the factor to 1, so overshooting lands exactly on the target:
                    // speed 4, deltaTime 0.5 and distance 1 give factor 2, which ends on the
                    // target.
                    _position = Vector3.Lerp(_position, _target, lerpFactor);

                    // Time left after arriving: with those numbers (2 - 1) / 4 = 0.25 s goes back
                    // to the caller; a step that falls short gives a negative value, clamped to 0.
                    remainingTime = Mathf.Clamp((deltaPositionMagnitude - _deltaMagnitude) / _speed, 0, _deltaTime);
                }

                _deltaTime = remainingTime > MathHelper.Epsilon ? remainingTime : 0.0f;
                
                return false;
            }
            
            return true;
        }
        
        static private void DemandNavAgentSurrogateFrameUpdate(INavAgentSurrogateCarrier _navAgentSurrogateCarrier, bool _demand)
        {
            if (_navAgentSurrogateCarrier != null)
            {
                _navAgentSurrogateCarrier.NavAgentSurrogate.DemandFrameUpdate(_demand);
            }
        }
    }
}
