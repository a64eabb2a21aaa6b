/*
 * Plays the deliver animation for the character handing over an item, and slides the character so
 * that it ends about 1.5 units from the delivery target. OnEnter measures the current distance. If
 * that distance is off by more than 0.1, it samples a navmesh point at the wanted distance along
 * the line to the target and starts a 0-to-1 interpolation. OnUpdate places the character at the
 * start position plus the slide vector scaled by the current interpolation value, and OnExit stops
 * an interpolation that is still running.
 */
using System;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Utilities.AutoUpdating;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskMissionDeliverInstigator : AnimationTaskBase
    {
        /// <summary>
        /// Defines the type of this task.
        /// </summary>
        public const AnimationTaskType sTaskType = AnimationTaskType.MissionDeliverInstigator;
        /// //////////////////////////////////////////////////
        // STATIC SHARED PART
        /// <summary>
        /// Properties and Factory for this task.
        /// </summary>
        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters(),
        };

        /// <inheritdoc />
        public override AnimationTaskType TaskType { get { return AnimationTaskType.MissionDeliverInstigator; } }

        /// <summary>
        /// Parameters get/set for parameters that allow on updating
        /// </summary>
        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        // END OF STATIC SHARED PART
        /// //////////////////////////////////////////////////
        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
                : base(global::AnimationTaskType.MissionDeliverInstigator)
            {
            }
            public UnityEngine.Vector3 DeliverTargetPosition { get; set; }
        }

        Vector3 m_deliverTargetPosition = Vector3.zero;
        Vector3 m_initialPosition = Vector3.zero;
        Vector3 m_slideVector = Vector3.zero;
        /// <summary>
        /// Stays null when no slide is needed or no navmesh point is found; OnUpdate then leaves
        /// the position alone.
        /// </summary>
        AutoScalarInterpolation m_positioningScalar;

        public AnimationTaskMissionDeliverInstigator()
            : this(ParametersTemplate)
        {
            
        }

        public AnimationTaskMissionDeliverInstigator(Parameters _parameters)
            : base(_parameters)
        {
            m_deliverTargetPosition = _parameters.DeliverTargetPosition;
            // Captured in the constructor and captured again at OnEnter. OnUpdate slides from the
            // position at OnEnter.
            m_initialPosition = AnimationController.NextPosition;
            // The only state, which drives the Deliver state machine through the DeliverItem
            // action type.
            OnAddState<AnimationStatePlaySimple>(new AnimationStatePlaySimple(_parameters.AnimationController, 
                new ParameterValues() { ActionType = ActionType.DeliverItem }, 
                AnimationStateMachineHashes.StateMachine_Deliver, "Deliver"));
        }
        
        public override bool CanCancel()
        {
            return false;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            m_initialPosition = AnimationController.NextPosition;
            var toTargetVector = m_deliverTargetPosition - AnimationController.NextPosition;
            // For example, a target 3.0 away gives a move of 1.5 toward it, and a target 1.0 away
            // gives -0.5, which moves the character away. A target 1.55 away is within 0.1 of the
            // wanted distance, so nothing moves.
            if (Mathf.Abs(toTargetVector.magnitude - 1.5f) > 0.1f)
            {
                var distanceToSnuggle = toTargetVector.magnitude - 1.5f;
                toTargetVector.Normalize();
                var targetPosition = AnimationController.NextPosition + toTargetVector * distanceToSnuggle;
                NavMeshHit hitResult;
                // If sampling fails, no interpolation is created and the character stays where it
                // is.
                if (NavigationHelper.CascadingSamplePosition(targetPosition, out hitResult, AnimationController.Agent.areaMask))
                {
                    // The slide aims at the sampled navmesh point, which can lie off the straight
                    // line to the target.
                    m_slideVector = hitResult.position - AnimationController.NextPosition;
                    m_positioningScalar = new AutoScalarInterpolation();
                    m_positioningScalar.From = 0.0f;
                    m_positioningScalar.To = 1.0f;
                    m_positioningScalar.Speed = Mathf.Abs(distanceToSnuggle);
                    m_positioningScalar.Start();
                }
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (m_positioningScalar != null)
                AnimationController.NextPosition = m_initialPosition + m_slideVector * m_positioningScalar.Scalar;
        }

        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);
            // Only an interpolation that is still running needs stopping; clearing the field also
            // stops OnUpdate from moving the character.
            if (m_positioningScalar != null && m_positioningScalar.IsRunning)
            {
                m_positioningScalar.Stop();
                m_positioningScalar = null;
            }

        }
    }
}
