/*
 * Drives a base-layer strafing animation from two direction components. The direction setters
 * store the newest X and Z values and mark the task dirty when a value differs from what the
 * animator currently holds. OnUpdate then writes the stored pair to the animator once per change,
 * or zeroes both and stops the agent when the pair is near zero. While either direction is
 * nonzero, every update also calls CorrectPosition. OnExit zeroes both animator directions
 * whatever the last stored values were.
 */
using Assets.Scripts.Animation;
using FensaZa.Communication;
using SolraDor;
using UnityEngine;

public class AnimationTaskStrafe : AnimationTaskBase
{
    #region Static

    /// <summary>
    /// Registration data shared by all instances: the base layer and a parameters template whose
    /// directions start at the float default of zero.
    /// </summary>
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    public const AnimationTaskType sTaskType = AnimationTaskType.Strafe;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.Strafe; } }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    #endregion

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.Strafe) {}

        public float DirectionX { get; set; }
        public float DirectionZ { get; set; }
    }

    public const float TurningSpeed = 2f;

    private float m_directionX;
    private float m_directionZ;
    private bool m_dirty;

    /// <summary>
    /// The parameterless constructor uses the shared template, so the task starts from the
    /// template's direction values.
    /// </summary>
    public AnimationTaskStrafe() : this(ParametersTemplate) {}

    public AnimationTaskStrafe(Parameters _parameters) : base(_parameters)
    {
        // Initial values go through the setters, so a starting direction that differs from the
        // animator's current value already marks the task dirty and the first OnUpdate writes it.
        OnUpdateDirectionX(_parameters.DirectionX);
        OnUpdateDirectionZ(_parameters.DirectionZ);
    }

    public void OnUpdateDirectionX(float _directionX)
    {
        OnUpdateDirection(_directionX, AnimatorParameters.StrafeDirectionX, ref m_directionX);
    }

    public void OnUpdateDirectionZ(float _directionZ)
    {
        OnUpdateDirection(_directionZ, AnimatorParameters.StrafeDirectionZ, ref m_directionZ);
    }

    public override void OnEnter()
    {
        base.OnEnter();

        AnimationController.Animator.SetCurrentMovementState(MovementState.Strafe);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Strafing means at least one component is not approximately zero; for example (0, 0.5) is
        // strafing and (0, 0) is not.
        bool isStrafing = !(SolraDor.MathHelper.Approximately(m_directionX, 0f)
            && SolraDor.MathHelper.Approximately(m_directionZ, 0f));

        // The flag limits animator writes to the update after a change; it is cleared first so a
        // setter call made later can raise it again for the next update.
        if (m_dirty)
        {
            m_dirty = false;

            Animator animator = AnimationController.Animator;

            if (isStrafing)
            {
                animator.SetCurrentStrafeDirectionX(m_directionX);
                animator.SetCurrentStrafeDirectionZ(m_directionZ);
            }
            else
            {
                // Near-zero input is written as exact zeros, and the agent is stopped, only on the
                // update that consumes the change.
                animator.SetCurrentStrafeDirectionX(0f);
                animator.SetCurrentStrafeDirectionZ(0f);
                AnimationController.Agent.Stop();
            }
        }


        // Runs on every update while strafing, independent of the dirty flag.
        if (isStrafing)
        {
            AnimationController.CorrectPosition(0.1f);
        }
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        Animator animator = AnimationController.Animator;

        // Zeroes both parameters on exit, canceled or not, so no strafe direction stays set on the
        // animator after the task.
        animator.SetCurrentStrafeDirectionX(0f);
        animator.SetCurrentStrafeDirectionZ(0f);
    }

    public override string ToString()
    {
        return string.Format("{0} ({1} - {2}/{3})", GetType(), ID, m_directionX, m_directionZ);
    }

    /// <summary>
    /// Every value is stored, so the last one given is what the next update writes; only a value
    /// that differs from the animator's current parameter marks the task dirty.
    /// </summary>
    private void OnUpdateDirection(float _direction, int _directionParamId, ref float _newDirection)
    {
        if (!SolraDor.MathHelper.Approximately(_direction, AnimationController.Animator
            .GetFloat(_directionParamId)))
        {
            m_dirty = true;
        }
        _newDirection = _direction;
    }
}
