/*
 * Adds a single AnimationStatePushInstigator to the task, built from the parameters' controller
 * and Target entity, and runs it on the base layer. The parameterless constructor passes the
 * shared template from Properties, and ParametersTemplate casts that template back to this task's
 * Parameters type.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;

/// <summary>
/// This task is played by the Attacker when instigating push back.
/// See AnimationTaskPushTarget.cs for more about push back events.
/// </summary> 
public class AnimationTaskPushInstigator : AnimationTaskBase
{
    public const AnimationTaskType sTaskType = AnimationTaskType.PushInstigator;

    public AnimationTaskPushInstigator() : this(ParametersTemplate)
    {
    }

    public AnimationTaskPushInstigator(Parameters _parameters) : base (_parameters)
    {
        OnAddState(new AnimationStatePushInstigator(_parameters.AnimationController, _parameters.Target));
    }

    #region Parameters

    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.PushInstigator)
        {
        }

        /// <summary>
        /// The entity being pushed, passed unchanged to the push state.
        /// </summary>
        public EntityId Target { get; set; }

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

    public override AnimationTaskType TaskType { get { return AnimationTaskType.PushInstigator; } }

    #endregion

    #region Parameters

    public static new Parameters ParametersTemplate
    {
        get
        {
            // The cast holds because Properties builds its template as this Parameters type.
            return (Parameters)Properties.ParametersTemplate;
        }
    }

    #endregion
}
