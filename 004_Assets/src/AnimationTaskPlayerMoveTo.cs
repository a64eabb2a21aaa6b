using System;
using UnityEngine;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;

/// <summary>
/// Interrupting movement with following a path.
/// </summary>
public class AnimationTaskPlayerMoveTo : AnimationTaskBase
{
    #region Constants

    /// <summary>
    /// Default parameters are this shared static template, so anything set on it carries over to
    /// every task made with the parameterless constructor.
    /// </summary>
    public const AnimationTaskType sTaskType = AnimationTaskType.PlayerMoveTo;

    #endregion

    #region Fields

    private bool m_ResetAgentOnCancel;
    private EStartIdleAnimAfterTaskPolicy m_startIdleWhenFinishedPolicy;
    #endregion

    #region Constructors

    public AnimationTaskPlayerMoveTo()
            : this(ParametersTemplate)
    {
    }

    public AnimationTaskPlayerMoveTo( Parameters _parameters )
            : base(_parameters)
    {
        // The follow-path state must be added before OnUpdateTarget runs, because OnUpdateTarget
        // fetches it with GetState and configures it.
        OnAddState(new AnimationStateFollowPath(_parameters.AnimationController, true, _parameters.ResetAgentOnCancel, _parameters.StoppingDistanceSq));
        OnUpdateTarget(_parameters.Path, _parameters.Speed, _parameters.EnableFacing, _parameters.FacingDirection, _parameters.ResetAgentOnCancel, _parameters.StartIdleWhenFinishedPolicy, _parameters.StoppingDistanceSq, _parameters.LayerMask);

        m_ResetAgentOnCancel = _parameters.ResetAgentOnCancel;
        m_startIdleWhenFinishedPolicy = _parameters.StartIdleWhenFinishedPolicy;
    }
    #endregion

    #region Constants

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    #endregion

    #region AnimationTask implementation

    public override AnimationTaskType TaskType { get { return AnimationTaskType.PlayerMoveTo; } }

    #endregion

    #region Parameters

    public static new Parameters ParametersTemplate
    {
        get
        {
            return (Parameters)Properties.ParametersTemplate;
        }
    }

    #endregion

    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.PlayerMoveTo)
        {
        }

        /// <summary>
        /// Path to follow.
        /// </summary>
        public UnityEngine.NavMeshPath Path { get; set; }

        /// <summary>
        /// Speed to use for the movement.
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// Direction to face when target is reached.
        /// </summary>
        public Vector3 FacingDirection { get; set; }

        /// <summary>
        /// Faces the target over the course of the animation.
        /// </summary>
        public Boolean EnableFacing { get; set; }

        /// <summary>
        /// Resets the NavMeshAgent with on task cancel.
        /// Set to false if you need to manually reset the agent in case the task changes.
        /// </summary>
        public Boolean ResetAgentOnCancel { get; set; }

        /// <summary>
        /// Stopping distance squared
        /// </summary>
        public float StoppingDistanceSq { get; set; }

        /// <summary>
        /// StartIdleAnimation Policy
        /// </summary>
        public EStartIdleAnimAfterTaskPolicy StartIdleWhenFinishedPolicy { get; set; }

        /// <summary>
        /// AreaMask to set to the character's NavMeshAgent
        /// 
        /// 0 uses the character's auto passable area mask
        /// 
        /// /!\ DANGEROUS. ONLY USE IF YOU KNOW WHAT YOU ARE DOING.
        /// /!\ WRONG VALUES CAN CRASH NAVMESHAGENT WARP AND STOP CHARACTER FROM MOVING 
        /// </summary>
        public int LayerMask { get; set; }
    }

    #region Methods

    /// <summary>
    /// Makes a later cancel stop the agent and clear its path. The flag is set on both the task and
    /// its follow-path state so they agree.
    /// </summary>
    public void OverrideResetAgentOnCancel()
    {
        m_ResetAgentOnCancel = true;
        AnimationStateFollowPath followPath = GetState<AnimationStateFollowPath>();
        followPath.ResetMovementState = true;
    }

    /// <summary>
    /// Retargets a task that is already running; the constructor also calls it. A _layerMask of 0
    /// selects the character's auto passable area mask instead of a raw mask.
    /// </summary>
    public void OnUpdateTarget(
        NavMeshPath _path, 
        float _speed, 
        Boolean _enableFacing, 
        Vector3 _facingDirection, 
        Boolean _resetAgentOnCancel, 
        EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy, 
        float _stoppingDistanceSq = float.MaxValue,
        int _layerMask = 0)
    {
        m_ResetAgentOnCancel = _resetAgentOnCancel;
        m_startIdleWhenFinishedPolicy = _startIdleWhenFinishedPolicy;

        Character entity = AnimationController.EntityId.GetEntity<Character>();
        entity.UnityComponentCache.NavMeshAgent.areaMask = _layerMask == 0 ? CharacterHelper.GetAutoPassableNavMeshLayerMask(entity) : _layerMask;

        AnimationController.Agent.speed = _speed;

        // An empty path is never assigned: the agent's path is cleared and the agent is stopped.
        if (_path.corners.Length > 0)
        {
            // If the agent rejects the path, it is warped to a NavMesh point sampled near
            // NextPosition and the path is set once more. The second result is not checked.
            if (!AnimationController.Agent.SetPath(_path))
            {
                NavMeshHit navMeshHit;
                NavigationHelper.CascadingSamplePosition(AnimationController.NextPosition, out navMeshHit, AnimationController.Agent.areaMask);
                AnimationController.Agent.Warp(navMeshHit.position);
                AnimationController.Agent.SetPath(_path);
            }
            // Resume is required because an earlier empty path or a cancel may have left the agent
            // stopped.
            AnimationController.Agent.Resume();
        }
        else
        {
            AnimationController.Agent.ResetPath();
            AnimationController.Agent.Stop();
        }

        AnimationStateFollowPath followPath = GetState<AnimationStateFollowPath>();
        followPath.EnableFacing = _enableFacing;
        followPath.FacingDirection = _facingDirection;
        followPath.StoppingDistanceSq = _stoppingDistanceSq;
        followPath.ResetMovementState = _resetAgentOnCancel;

        // Puts the animator back to no link and the default general state, so plain walking is not
        // blended with a link or special state.
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Invalid);
        AnimationController.Animator.SetCurrentGeneralState(Assets.Scripts.Animation.GeneralState.Default);
    }

    /// <summary>
    /// AnimationState lifecycle logic
    /// </summary>
    /// <param name="_isCanceled">Whether the state is in cancelation (true) or is over (false)</param>
    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        // The agent is stopped only on a cancel, only when the reset is allowed, and only while
        // the agent is enabled. A normal finish keeps the path.
        if (_isCanceled && m_ResetAgentOnCancel && AnimationController.Agent.enabled)
        {
            AnimationController.Agent.Stop();
            AnimationController.Agent.ResetPath();
        }
        // Speed is restored on every exit, canceled or not, so the _speed passed to OnUpdateTarget
        // never outlives the task.
        AnimationController.Agent.speed = AnimationController.CalculateSpeed(AnimationController.ReferenceMovementSpeed);
    }

    public override string ToString()
    {
        return string.Format("{0} ({1})", GetType().ToString(), ID);
    }

    public override EStartIdleAnimAfterTaskPolicy StartIdleWhenFinishedPolicy { get { return m_startIdleWhenFinishedPolicy; } }
    #endregion
}
