/*
 * Builds a base-layer animation task that moves an entity from its current position down to the
 * landing point of a jump event, and cannot be cancelled. The constructor reads the event from the
 * parameters and takes the controller's next position as the start. It then adds one jump-down
 * state that runs from that start to the landing point. Height and Destination are worked out
 * once, from those two points.
 */
using Assets.Scripts.Animation;
using SolraDor.Messenger;
using UnityEngine;
using SharedBaseLib.System;

/// <summary>
/// Task for jumping down into any direction on a valid surface.
/// </summary>
public class AnimationTaskJumpDownAnywhere : AnimationTaskBase, IAnimation, IParkourAnimation
{
    public const AnimationTaskType sTaskType = AnimationTaskType.JumpDownAnywhere;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.JumpDownAnywhere; } }
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    /// <summary>Height from which the entity is about to jump down.</summary>
    public float Height { get; private set; }

    /// <summary>Destination of the jump.</summary>
    public Vector3 Destination { get; private set; }

    private JumpAnywhereEvent m_event;
    private Vector3 m_startPosition;

    /// <summary>
    /// The parameterless constructor reuses the shared template from Properties.
    /// </summary>
    public AnimationTaskJumpDownAnywhere() : this(ParametersTemplate)
    {

    }
    public AnimationTaskJumpDownAnywhere(Parameters _parameters) : base(_parameters)
    {
        m_event = _parameters.JumpAnywhereEvent;
        // The start is taken when the task is constructed, so the state's path and Height use the
        // position at that moment.
        m_startPosition = AnimationController.NextPosition;

        OnAddState<AnimationStateJumpDown>(new AnimationStateJumpDown(_parameters.AnimationController, m_startPosition, m_event.LandPosition));

        // Height is positive when the landing is below the start. For example, start y 5 and
        // landing y 1 give Height 4.
        Height = m_startPosition.y - m_event.LandPosition.y;
        Destination = m_event.LandPosition;
    }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    public override bool CanCancel()
    {
        return false;
    }

    /// <summary>
    /// Gets the landing position.
    /// </summary>
    public Vector3 LandPosition { get { return m_event.LandPosition; } }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.JumpDownAnywhere) { }

        public JumpAnywhereEvent JumpAnywhereEvent { get; set; }
    }
}
