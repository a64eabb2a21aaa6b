using UnityEngine;

namespace Assets.Scripts.Crowd
{
    /// <summary>
    /// This script has the task to give a better estimate for the crowd agent position.
    /// It uses navmesh raycasts to map the root motion to the ground surface. Any slope or small height difference is removed.
    /// If e.g. the agent walks down a slope, it transitions on the ground surface.
    /// </summary>
    public class CrowdCorrectPosition : MonoBehaviour
    {
        /// <summary>
        /// NavMesh agent for raycasts.
        /// </summary>
        [HideInInspector]
        public UnityEngine.NavMeshAgent Agent;

        /// <summary>
        /// Time of the last updated position correction.
        /// </summary>
        public float LastUpdateTime;

        /// <summary>
        /// Last updated position.
        /// </summary>
        public Vector3 LastUpdatePosition;

        /// <summary>
        /// Time of the next position correction.
        /// This means that between those time intervalls the estimated slope velocity is used.
        /// </summary>
        public float NextUpdateTime;

        /// <summary>
        /// The estimated slope velocity that is used inbetween position correction times.
        /// </summary>
        public float EstimatedSlopeVelocity;

        /// <summary>
        /// Makes the next call run a full correction, and measures slope from the warp target.
        /// </summary>
        public void Reset( Vector3 _currentPosition )
        {
            NextUpdateTime = LogicMain.CurrentTime;
            LastUpdateTime = LogicMain.CurrentTime;
            LastUpdatePosition = _currentPosition;
        }

        /// <summary>
        /// A full correction runs every CorrectPositionPeriod, jittered by ±20%. In between, the
        /// height is extrapolated from the last slope estimate. A period of 0 or less corrects on
        /// every call.
        /// </summary>
        public Vector3 CorrectPositionUpdate( Vector3 _lastPosition, Vector3 _targetPosition, float _dt )
        {
            if ( CrowdSettings.CorrectPositionPeriod <= 0.0f || LogicMain.CurrentTime >= NextUpdateTime )
            {
                // The slope is measured across the whole interval. Example: rising 0.05 m over
                // 0.25 s gives 0.2 m/s, and each following frame then adds 0.2 × dt.
                _dt = Mathf.Max( LogicMain.CurrentTime - LastUpdateTime, _dt );

                _targetPosition = CorrectPosition( _lastPosition, _targetPosition, _dt );

                // estimate slope velocity.
                EstimatedSlopeVelocity = _dt >= float.Epsilon ? ( _targetPosition.y - LastUpdatePosition.y ) / _dt : 0.0f;

                LastUpdatePosition = _targetPosition;

                LastUpdateTime = LogicMain.CurrentTime;
                NextUpdateTime = LastUpdateTime + ( CrowdSettings.CorrectPositionPeriod * Random.Range( 0.8f, 1.2f ) );
            }
            else
            {
                _targetPosition += ( Vector3.up * EstimatedSlopeVelocity * _dt );
            }

            return _targetPosition;
        }

        /// <summary>
        /// This function uses raycasts to estimate a better position on the navigation mesh.
        /// The intention is to correct the animation root motion to compensate for slopes and small up and down movements.
        /// </summary>
        /// <param name="_currentPosition">Non-corrected position before root motion.</param>
        /// <param name="_targetPosition">Current target positon with corrected root motion.</param>
        /// <param name="_dt">Delta time.</param>
        /// <returns>Corrected target position.</returns>
        Vector3 CorrectPosition( Vector3 _currentPosition, Vector3 _targetPosition, float _dt )
        {
            // A zero interval would divide by zero when computing speed.
            if ( _dt < float.Epsilon )
            {
                return _targetPosition;
            }

            Vector3 displacement = _targetPosition - _currentPosition;
            Vector3 displacementNormalized = displacement.normalized;
            float displacemenLength = displacement.magnitude;

            // avoid teleporting behavior.
            float speed = displacemenLength / _dt;
            // Faster than 10 m/s is treated as a teleport and left uncorrected.
            if ( speed > 10.0f )
            {
                return _targetPosition;
            }

            UnityEngine.NavMeshHit hit;
            // When no ground sample is found, the uncorrected position is kept.
            if ( !NavigationHelper.CascadingSamplePosition( _targetPosition, out hit, Agent.areaMask ) )
            {
                return _targetPosition;
            }

            // Height differences.
            Vector3 deltaVector = ( hit.position - _targetPosition );
            deltaVector.y = 0.0f;

            _targetPosition = hit.position;

            // Slope compensation.
            if ( deltaVector.sqrMagnitude > 0.0001f )
            {
                float length = 0.3f;
                UnityEngine.NavMeshHit rayHit1 = default(UnityEngine.NavMeshHit), rayHit2 = default(UnityEngine.NavMeshHit);

                // check for next areas.
                NavigationHelper.SafeRaycast( _currentPosition, _currentPosition + displacementNormalized * length, ref rayHit1, Agent.areaMask );
                if ( rayHit1.distance > 0.01f && rayHit1.distance < ( length * 2.0f + 0.1f ) )
                {
                    NavigationHelper.SafeRaycast( rayHit1.position, _currentPosition, ref rayHit2, Agent.areaMask );
                    if ( rayHit2.distance > 0.01f && rayHit2.distance < ( length * 2.0f + 0.1f ) )
                    {
                        Vector3 delta = rayHit1.position - rayHit2.position;
                        _targetPosition = rayHit2.position + delta.normalized * ( displacemenLength );
                    }
                }
            }

            return _targetPosition;
        }
    }
}
