using Assets.Scripts.Animation;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor.Utils.Extensions;
using UnityEngine;

/// <summary>
/// This task is a special one only for the <see cref="BladeSimController"/>. It handles 
/// animations of a character jumping from one off mesh link to the next. This task is only
/// used for those links that are connected and part of one parkour challenge.
/// </summary>
public class AnimationTaskParkourSequence : AnimationTaskBase, IAnimation, IParkourAnimation
{
    /// <summary>
    /// Defines the type of this task.
    /// </summary>
    public const AnimationTaskType sTaskType = AnimationTaskType.ParkourSequence;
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
    public override AnimationTaskType TaskType { get { return AnimationTaskType.ParkourSequence; } }

    /// <summary>
    /// Parameters get/set for parameters that allow on updating
    /// </summary>
    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    // END OF STATIC SHARED PART
    /// //////////////////////////////////////////////////
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.ParkourSequence)
        {
        }
        public OffMeshLinkEntity OffMeshLink { get; set; }
    }

    public AnimationTaskParkourSequence()
        : this(ParametersTemplate)
    {
    }

    public AnimationTaskParkourSequence(Parameters _parameters)
        : base(_parameters)
    {
        // Any current path is cleared before the states are built.
        AnimationController.Agent.ResetPath();

        // reverse stepping algorithm
        var offMeshLink = _parameters.OffMeshLink;
        OffMeshLinkEntity = offMeshLink;
        var offMeshLinkComponent = offMeshLink.OffMeshLink;
        var startTransform = offMeshLinkComponent.startTransform;
        var endTransform = offMeshLinkComponent.endTransform;

        var reverseStepping = false;
        // Only bidirectional links are run backwards. This happens when the character is closer to
        // the end transform, and equal distance runs forward.
        if (offMeshLinkComponent.biDirectional)
        {
            var position = AnimationController.NextPosition;
            if ((position - endTransform.position).sqrMagnitude < (position - startTransform.position).sqrMagnitude)
            {
                reverseStepping = true;
            }
        }

        // An empty StepList adds no states, not even the initial turn.
        var stepList = offMeshLink.StepList;
        for (int i = 0; i < stepList.Count; ++i)
        {
            // In reverse, steps run last to first. Neighbours, positions and tangents are swapped
            // so each state still runs in travel direction.
            int stepIdx = reverseStepping ? stepList.Count - 1 - i : i;
            var currentStep = stepList[stepIdx];
            ParkourStep previousStep = stepIdx > 0 ? stepList[stepIdx - 1] : null;
            ParkourStep nextStep = stepIdx < stepList.Count - 1 ? stepList[stepIdx + 1] : null;
            if (reverseStepping)
            {
                var tempStep = previousStep;
                previousStep = nextStep;
                nextStep = tempStep;
            }

            var startPosition = reverseStepping ? currentStep.EndPosition : currentStep.StartPosition;
            var endPosition = reverseStepping ? currentStep.StartPosition : currentStep.EndPosition;
            var startTangent = reverseStepping ? currentStep.EndTangent : currentStep.StartTangent;
            var endTangent = reverseStepping ? currentStep.StartTangent : currentStep.EndTangent;

            // first state has to be a rotation to the path direction
            if (i == 0)
            {
                // Vertical part masked out, so the turn is yaw only.
                var approachDirection = (endPosition - startPosition).Mask(new Vector3(1.0f, 0.0f, 1.0f));
                approachDirection.Normalize();

                var turnState = new AnimationStateTurn(_parameters.AnimationController, approachDirection);
                // Skipped when the character already faces the approach direction.
                if (!turnState.IsFinished)
                {
                    OnAddState<AnimationStateTurn>(turnState);
                }
            }

            // Step types other than Balance and Jump add no state.
            switch (currentStep.StepType)
            {
                case ParkourStep.eParkourStepType.Balance:
                    {
                        // Marks whether this step starts or ends a run of consecutive Balance
                        // steps, in travel order.
                        var noPreviousBalance = previousStep == null || previousStep.StepType != ParkourStep.eParkourStepType.Balance;
                        var noNextBalance = nextStep == null || nextStep.StepType != ParkourStep.eParkourStepType.Balance;
                        // Curve control points are each position plus its tangent.
                        OnAddState<AnimationStateBalance>(new AnimationStateBalance(_parameters.AnimationController, startPosition, endPosition, startPosition + startTangent, endPosition + endTangent, noPreviousBalance, noNextBalance));
                    }
                    break;

                case ParkourStep.eParkourStepType.Jump:
                    {
                        OnAddState<AnimationStateJumpHorizontal>(new AnimationStateJumpHorizontal(_parameters.AnimationController, startPosition, endPosition));
                    }
                    break;
            }
        }

		// Set in the constructor to ensure that the agent does not start moving during the constructor iterations.
		Destination = reverseStepping ? offMeshLink.StartPosition : offMeshLink.EndPosition;
		// Positive when the destination is higher. Example: start y 2 and end y 5 gives 3 forward
		// and -3 reversed.
		Height = reverseStepping ? offMeshLink.StartPosition.y - offMeshLink.EndPosition.y : offMeshLink.EndPosition.y - offMeshLink.StartPosition.y;
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        // Warps the agent to where the animation left the character.
        AnimationController.Agent.Warp(AnimationController.NextPosition);
    }

    public override bool CanCancel()
    {
        return false;
    }

    public Vector3 Destination { get; private set; }
    public float Height { get; private set; }
    public OffMeshLinkEntity OffMeshLinkEntity { get; private set; } 
}
