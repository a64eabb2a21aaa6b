/*
 * The receiving side of a push: adds a single AnimationStatePushTarget built from the controller
 * and the Instigator entity, and runs it on the base layer. It is built the same way as the
 * instigator task, but it lets other tasks cancel it.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;

/// <summary>
/// This task is to be played by the target when getting hit by a jump kick type of attack.
/// </summary>
public class AnimationTaskPushTarget : AnimationTaskBase
{
    public const AnimationTaskType sTaskType = AnimationTaskType.PushTarget;

    public AnimationTaskPushTarget() : this(ParametersTemplate)
    {
    }

    public AnimationTaskPushTarget(Parameters _parameters) : base (_parameters)
    {
        OnAddState(new AnimationStatePushTarget(_parameters.AnimationController, _parameters.Instigator));
    }

    #region Parameters

    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.PushTarget)
        {
        }

        /// <summary>
        /// The entity doing the push, passed unchanged to the push state.
        /// </summary>
        public EntityId Instigator { get; set; }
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

    public override AnimationTaskType TaskType { get { return AnimationTaskType.PushTarget; } }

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

    #region Methods
    public override bool CanCancel()
    {
        // Returning true lets a new task interrupt the push while the character is being pushed
        // back.
        return true;
    }

    #endregion
}
