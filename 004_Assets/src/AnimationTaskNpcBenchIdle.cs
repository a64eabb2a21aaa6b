using Assets.Scripts.Animation;
using static Assets.Scripts.Mission.Logic.Entities.Bench;
using SolraDor.Utils;
using UnityEngine;

/// <summary>
/// This class represents the playable sitting of an npc when being placed on a bench.<br/>
/// </summary>
public class AnimationTaskNpcBenchIdle : AnimationTaskBase
{
    /// <summary>
    /// Defines the type of this task.
    /// </summary>
    public const AnimationTaskType sTaskType = AnimationTaskType.NpcBenchIdle;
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
    public override AnimationTaskType TaskType { get { return AnimationTaskType.NpcBenchIdle; } }

    /// <summary>
    /// Parameters get/set for parameters template
    /// </summary>
    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    // END OF STATIC SHARED PART
    /// //////////////////////////////////////////////////

    /// <summary>
    /// Parameter set for <see cref="AnimationTaskNpcBenchIdle"/>.
    /// </summary>
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.NpcBenchIdle)
        {
        }
        /// <summary>
        /// Must be set; it is dereferenced on the first update.
        /// </summary>
        public Seat Seat { get; set; }
    }

    private Seat m_seat;
    private bool m_firstUpdate = true;

    /// <summary>
    /// Constructs a new <see cref="AnimationTaskNpcBenchIdle"/> object.
    /// </summary>
    public AnimationTaskNpcBenchIdle() : this(ParametersTemplate)
    {
    }

    /// <summary>
    /// Constructs a new <see cref="AnimationTaskNpcBenchIdle"/> objects using the given parameters.
    /// </summary>
    /// <param name="_parameters">Viable parameters for this task.</param>
    public AnimationTaskNpcBenchIdle(Parameters _parameters)
        : base(_parameters)
    {
        m_seat = _parameters.Seat;

        // The agent is disabled and root motion turned off, so the character's position comes only
        // from the seat placement in OnUpdate.
        AnimationController.Agent.enabled = false;
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        AnimationController.ApplyRootMotion = false;

        // we set the IdleType to invalid here to avoid player idle states being rolled when chosing idle animation below
        AnimationController.Animator.SetCurrentIdleType(IdleType.Invalid);

        // Plays one of the States_NpcBenchIdle states, picked through LogicMain.Random.
        AnimationController.Animator.Play(AnimationStateHashes.States_NpcBenchIdle[LogicMain.Random.Rand(0, AnimationStateHashes.States_NpcBenchIdle.Length - 1)].NameHash);
    }

    /// <inheritdoc />
    public override bool CanCancel()
    {
        return false;
    }

    /// <inheritdoc />
    public override void OnUpdate()
    {
        base.OnUpdate();

        // Seat position, random offset and orientation are applied once, on the first update.
        // Later updates do not re-read the seat.
        if (m_firstUpdate)
        {
            AnimationController.NextPosition = m_seat.Position + m_seat.RandomOffset;
            AnimationController.NextRotation = m_seat.Orientation;
            m_firstUpdate = false;
        }
    }
}
