using Assets.Scripts.Animation;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskMoveTo : AnimationTaskBase
{
    /// <summary>
    /// Defines the type of this task.
    /// </summary>
    public const AnimationTaskType sTaskType = AnimationTaskType.MoveTo;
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
    public override AnimationTaskType TaskType { get { return AnimationTaskType.MoveTo; } }

    /// <summary>
    /// Parameters get/set for parameters that allow on updating
    /// </summary>
    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    // END OF STATIC SHARED PART
    /// //////////////////////////////////////////////////
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.MoveTo)
        {
        }
        public NavMeshPath Path { get; set; }
        public bool Accelerate { get; set; }
        public float Speed { get; set; }
        public bool ResetAgentOnCancel { get; set; }
        public float StoppingDistanceSq { get; set; }
        public EStartIdleAnimAfterTaskPolicy StartIdleWhenFinishedPolicy { get; set; }
        public int LayerMask { get; set; }
    }

    Vector3 m_Target = Vector3.zero;
    Vector3 m_PathEnd = Vector3.zero;
    NavMeshPath m_Path;
    bool m_Accelerate;
    float m_Speed;
    bool m_ResetAgentOnCancel;
    float m_StoppingDistanceSq;
    EStartIdleAnimAfterTaskPolicy m_StartIdleWhenFinishedPolicy;
    int m_LayerMask;

    /// <summary>
    /// Constructs a new <see cref="AnimationTaskMoveTo"/> object.
    /// </summary>
    public AnimationTaskMoveTo() : this(ParametersTemplate)
    {
    }

    /// <summary>
    /// Constructs a new <see cref="AnimationTaskMoveTo"/> objects using the given parameters.
    /// </summary>
    /// <param name="_parameters">Viable parameters for this task.</param>
    public AnimationTaskMoveTo(Parameters _parameters)
        : base(_parameters)
    {
        // The state starts with the constructor values. OnUpdateTarget later overwrites its
        // StoppingDistanceSq and ResetMovementState.
        OnAddState<AnimationStateFollowPath>(new AnimationStateFollowPath(_parameters.AnimationController, _parameters.Accelerate, _parameters.ResetAgentOnCancel, _parameters.StoppingDistanceSq));

        // saving parameters own this state
        m_Path = _parameters.Path;
        m_Accelerate = _parameters.Accelerate;
        m_ResetAgentOnCancel = _parameters.ResetAgentOnCancel;
        m_StoppingDistanceSq = _parameters.StoppingDistanceSq;
        m_Speed = _parameters.Speed;
        m_StartIdleWhenFinishedPolicy = _parameters.StartIdleWhenFinishedPolicy;
        m_LayerMask = _parameters.LayerMask;
    }

    public override EStartIdleAnimAfterTaskPolicy StartIdleWhenFinishedPolicy { get { return m_StartIdleWhenFinishedPolicy; } }

    /// <summary>
    /// Looks at the end of the given path. If it differs from the current target, the path is applied to the agent.
    /// If no 0 elements are in the path, the new target position is set as a goal.
    /// </summary>
    public void OnUpdateTarget(NavMeshPath _path, float _speed, bool _resetAgentOnCancel, EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy, bool _accelerate, float _stoppingDistanceSq = float.MaxValue, int _layerMask = 0)
    {
        // These three are stored even when the path below is ignored.
        m_ResetAgentOnCancel = _resetAgentOnCancel;
        m_StartIdleWhenFinishedPolicy = _startIdleWhenFinishedPolicy;
        m_LayerMask = _layerMask;

        Character owner = AnimationController.EntityId.GetEntity<Character>();
        // A layer mask of 0 means the owner's auto-passable navmesh mask is used instead.
        owner.UnityComponentCache.NavMeshAgent.areaMask = m_LayerMask == 0 ? CharacterHelper.GetAutoPassableNavMeshLayerMask(owner) : m_LayerMask;

        // An empty path is ignored, as is a path whose last corner equals the last corner of the applied path.
        if (_path.corners.Length > 0 && _path.corners[_path.corners.Length - 1] != m_PathEnd)
        {
            AnimationController.Agent.speed = _speed;

            Vector3[] corners = _path.corners;
            m_PathEnd = corners[corners.Length - 1];
            // m_Target is the first corner after the start corner. With a single corner, the
            // agent's steering target is used instead.
            m_Target = corners.Length > 1 ? corners[1] : AnimationController.Agent.steeringTarget;

            AnimationController.Animator.SetCurrentLinkType(eLinkType.Invalid);
            AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);

            bool isSet = AnimationController.Agent.SetPath(_path);
            // If the agent rejects the path, it is warped to the path's first corner and the path
            // is set once more.
            if (!isSet)
            {
                // snap to current position and try again
                AnimationController.Agent.Warp(_path.corners[0]);
                AnimationController.Agent.SetPath(_path);
            }

            AnimationController.Agent.Resume();
            // Restarts only when a state is already current.
            if (CurrentState != null)
            {
                Restart();
            }

            // Without acceleration, the agent gets full speed toward m_Target at once. Example:
            // m_Target 3,0,4 away at speed 2 gives velocity (1.2, 0, 1.6).
            if (!_accelerate)
            {
                Vector3 velocity = m_Target - AnimationController.NextPosition;
                velocity.Normalize();
                velocity *= _speed;
                AnimationController.Agent.velocity = velocity;
            }

            AnimationStateFollowPath followPathState = GetState<AnimationStateFollowPath>();
            followPathState.StoppingDistanceSq = _stoppingDistanceSq;
            followPathState.ResetMovementState = _resetAgentOnCancel;
        }
    }

    /// <inheritdoc />
    public override void OnEnter()
    {
        base.OnEnter();
        // Entry goes through OnUpdateTarget, so the first path gets the same checks as later
        // updates.
        OnUpdateTarget(m_Path, m_Speed, m_ResetAgentOnCancel, m_StartIdleWhenFinishedPolicy, m_Accelerate, m_StoppingDistanceSq, m_LayerMask);
    }

    /// <inheritdoc />
    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        // The path is cleared only on cancel, with the reset flag set and the agent enabled.
        if (_isCanceled && m_ResetAgentOnCancel && AnimationController.Agent.enabled)
        {
            AnimationController.Agent.Stop();
            AnimationController.Agent.ResetPath();
        }
        
        // Agent speed is recalculated from the reference speed on every exit.
        AnimationController.Agent.speed = AnimationController.CalculateSpeed(AnimationController.ReferenceMovementSpeed);
    }

    public override string ToString()
    {
        return string.Format("{0} ({1} - {2})", GetType().ToString(), ID, m_Target);
    }
}
