/*
 * Plays a stunning-strike reaction on the base layer. OnEnter saves and enables root motion,
 * clears the stop-action flag and marks the owning Character as knowingly in combat. Each update
 * keeps the target on the nav mesh, and OnExit sets the stop flag back and restores the saved
 * root-motion setting. The task sets no reaction type, subscribes to no animator events and never
 * sets IsFinished itself.
 */
using FensaZa.Communication;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;

public class AnimationTaskStunningStrikeReaction : AnimationTaskBase
{
    #region Static

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    public const AnimationTaskType sTaskType = AnimationTaskType.StunningStrikeReaction;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.StunningStrikeReaction; } }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    #endregion

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.StunningStrikeReaction) { }

        public Character Target { get; set; }
    }

    private readonly Character m_target;
    /// <summary>
    /// Holds the controller's root-motion setting from OnEnter until OnExit restores it.
    /// </summary>
    private bool m_rootMotion;

    public AnimationTaskStunningStrikeReaction() : this(ParametersTemplate) {}

    public AnimationTaskStunningStrikeReaction(Parameters _parameters) : base(_parameters)
    {
        m_target = _parameters.Target;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        m_rootMotion = AnimationController.ApplyRootMotion;
        AnimationController.ApplyRootMotion = true;

        AnimationController.Animator.SetCurrentStopAction(false);

        // The combat flag is set on the entity that owns this controller, not on the target.
        AnimationController.GetEntity<Character>().SetKnowinglyInCombat();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        AnimationHelper.StayOnNavMesh(m_target);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        AnimationController.Animator.SetCurrentStopAction(true);
        AnimationController.ApplyRootMotion = m_rootMotion;
    }
}
