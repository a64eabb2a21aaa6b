/*
 * Base class for animation states. It holds the controller, the state type and a profiler tag such
 * as "Accelerate::OnUpdate", and provides empty virtual hooks for subclasses to override.
 * Auto-updateables run between OnEnter and OnExit, and setting IsFinished to true also stops them
 * early.
 */
using UnityEngine;

using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Utilities.AutoUpdating;

public abstract class AnimationStateBase : AutoUpdateablesCarrier, IAnimation
{
    private AnimationController m_AnimationController;
    public AnimationController AnimationController
    {
        get { return m_AnimationController; }
        private set { m_AnimationController = value; }
    }

    public string ProfilerTag { get; private set; }

    private bool m_IsEnabled = true;
    public bool IsEnabled
    {
        get { return m_IsEnabled; }
        set { m_IsEnabled = value; }
    }

    private bool m_IsFinished;
    public bool IsFinished
    {
        get { return m_IsFinished; }
        protected set
        {
            // Setting the value to false does not restart the auto-updateables; only OnEnter
            // starts them.
            m_IsFinished = value;
            if (m_IsFinished)
            {
                StopAutoUpdateables();
            }
        }
    }

    private AnimationStateType m_StateType = AnimationStateType.Unknown;
    public AnimationStateType StateType
    {
        get { return m_StateType; }
        private set { m_StateType = value; }
    }

    public AnimationTaskBase Task { get; set; }

    protected AnimationStateBase(AnimationStateType _stateType, AnimationController _animationController)
    {
        this.ProfilerTag = string.Format("{0}::OnUpdate", _stateType);
        this.StateType = _stateType;
        this.AnimationController = _animationController;
    }

    public virtual void OnDrawGizmos()
    {
    }

    public virtual void CheckPreConditions()
    {
    }

    public virtual void OnEnter()
    {
        StartAutoUpdateables();
    }

    public virtual void CheckPostConditions()
    {
    }

    public virtual void OnExit(bool _isCanceled)
    {
        StopAutoUpdateables();
    }

    public virtual void OnUpdate()
    {
    }

    /// <summary>
    /// States that must not be interrupted override this to return false.
    /// </summary>
    public virtual bool CanCancel()
    {
        return true;
    }

    public override string ToString()
    {
        // base.GetType() still returns the runtime subclass type, for example
        // AnimationStateBalance.
        return base.GetType().ToString();
    }
    protected bool GetMatchTargetData(out float _matchStart, out float _matchEnd, int _layer)
    {
        return AnimationHelper.GetMatchTargetData(this.AnimationController, out _matchStart,
            out _matchEnd, _layer);
    }

	/// <summary>
	/// Separate from OnExit. The shown subclasses unregister their event listeners here.
	/// </summary>
	public virtual void OnDispose() 
	{
        
    }
}
