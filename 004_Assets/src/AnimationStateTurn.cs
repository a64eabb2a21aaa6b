/*
 * Turns a character in place toward a given direction with a root-motion turn clip, then eases out
 * the part of the angle the clip does not cover. OnEnter measures the signed angle to the target.
 * Up to TurnMinAngle it finishes at once; above it, it caps speed, picks a turn direction, keeps
 * the leftover angle and switches movement to Turn. OnUpdate applies the leftover a bit each frame
 * until a TurnEnd animator event finishes the state. The listener is registered in the constructor
 * and unregistered on both exit and dispose.
 */
using Assets.Scripts.Animation;
using UnityEngine;



    public class AnimationStateTurn : AnimationStateBase, IAnimatorEventListener
    {
        /// <summary>
        /// In degrees and shared by all instances; the comparison is strict, so exactly 45 does not
        /// turn.
        /// </summary>
        public static float TurnMinAngle = 45;

        private readonly Vector3 m_targetDirection;
        private bool m_waitForTurn = false;
        private NpcTurnDirection m_turnDirection;
        private float m_turnCorrectionAngle;

        public AnimationStateTurn(AnimationController _animationController, Vector3 _targetDirection) : base(AnimationStateType.Turn, _animationController)
        {
            m_targetDirection = _targetDirection;
            AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
        }

        public override void OnEnter()
        {
            base.OnEnter();

            AnimationController.ApplyRootMotion = true;
            AnimationController.Agent.updatePosition = false;
            AnimationController.Agent.updateRotation = false;

            // Vector3.Angle is unsigned, from 0 to 180; the sign of the dot with transform.right
            // makes targets to the right positive and to the left negative, so straight left gives
            // -90.
            float angle = Vector3.Angle(m_targetDirection, AnimationController.transform.forward) * Mathf.Sign(Vector3.Dot(m_targetDirection, AnimationController.transform.right));
            if (Mathf.Abs(angle) > TurnMinAngle)
            {
                float speed = AnimationController.Animator.GetCurrentSpeed();
                // Lowers speed to at most 0.4 but never raises a slower one.
                float minSpeed = Mathf.Min(speed, 0.4f);
                AnimationController.Animator.SetCurrentSpeed(minSpeed);

                m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0, angle);
                // Leftover angle: the measured angle minus the nominal angle of the chosen turn
                // direction.
                m_turnCorrectionAngle = angle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);

                AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
                AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
                m_waitForTurn = true;
            }
            else
            {
                IsFinished = true;
            }
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);
            AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
        }

        public override void OnDispose()
        {
            base.OnDispose();
            AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
        }

        public override void OnUpdate()
        {
            if (!m_waitForTurn)
            {
                return;
            }

            // Each frame rotates by the amount the leftover shrank: a leftover of 10 damped to 8
            // turns the next rotation by 2 and keeps 8.
            float damp = Damping.Damp(m_turnCorrectionAngle, 0.0f, 0.2f, 1.0f);

            AnimationController.NextRotation = Quaternion.Euler(0, m_turnCorrectionAngle - damp, 0) * AnimationController.NextRotation;

            m_turnCorrectionAngle = damp;
        }

        public override bool CanCancel()
        {
            // The turn cannot be cancelled once running.
            return false;
        }

        public bool OnAnimatorEvent(AnimatorEvent _event)
        {
            if (_event.Type == AnimatorEventType.TurnEnd)
            {
                // A TurnEnd that arrives while no turn was started is ignored.
                if (m_waitForTurn)
                {
                    IsFinished = true;
                    m_waitForTurn = false;
                }
            }
            return false;
        }
    }
