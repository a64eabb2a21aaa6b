/*
 * Turns the character toward a position given by an IPositionProvider and ends when that turn
 * stops. The constructor only stores the provider. OnEnter builds an AutoAnimationRotationToTarget
 * for the entity's game object, registers it with AddAutoUpdateable, sets its speed and enters it.
 * OnUpdate finishes the task once the rotation no longer runs, and OnExit exits the rotation.
 * Other tasks cannot cancel this one.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;

public class AnimationTaskPlayerTurning : AnimationTaskBase
{
    public const AnimationTaskType sTaskType = AnimationTaskType.PlayerTurning;
    private readonly IPositionProvider m_targetProvider;

    public AnimationTaskPlayerTurning() : this(ParametersTemplate)
    {
    }

    public AnimationTaskPlayerTurning(Parameters _parameters)
            : base(_parameters)
    {
        this.m_targetProvider = _parameters.TargetProvider;
    }

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    public override AnimationTaskType TaskType
    {
        get { return AnimationTaskType.PlayerTurning; }
    }

    public static new Parameters ParametersTemplate
    {
        get
        {
            return (Parameters)Properties.ParametersTemplate;
        }
    }

    public AutoAnimationRotation AutoAnimationRotation { get; private set; }

    public override void OnEnter()
    {
        AutoAnimationRotation = AddAutoUpdateable<AutoAnimationRotationToTarget>(new AutoAnimationRotationToTarget(AnimationController.EntityId.GameEntity, m_targetProvider));
        // The speed is fixed at 2 for every turning task; no parameter changes it.
        AutoAnimationRotation.Speed = 2.0f;
        AutoAnimationRotation.Enter();
        base.OnEnter();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // This is recomputed on every update after the base update, so the task finishes on the
        // first update where the rotation has stopped.
        IsFinished = !AutoAnimationRotation.IsRunning;
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        // The rotation is only created in OnEnter, so it is still null if the task exits without
        // having entered.
        if (AutoAnimationRotation != null)
        {
            AutoAnimationRotation.Exit();
        }
    }

    public override bool CanCancel()
    {
        return false;
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.PlayerTurning)
        {
        }
        public IPositionProvider TargetProvider { get; set; }
        public float DurationSec { get; set; }
    }
}
