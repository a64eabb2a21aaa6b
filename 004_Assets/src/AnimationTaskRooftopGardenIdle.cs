/*
 * Idle inside a rooftop garden. The parameters and the RooftopGardenIdle type go straight to the
 * hideout idle base. Properties builds its template with the same type.
 */
using Assets.Scripts.Animation.States;

public class AnimationTaskRooftopGardenIdle : AnimationTaskHideoutIdleBase
{
    public AnimationTaskRooftopGardenIdle() : this(ParametersTemplate)
    {
    }

    public AnimationTaskRooftopGardenIdle(Parameters _parameters)
        :
        base(_parameters, AnimationTaskType.RooftopGardenIdle)
    {
    }

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters(AnimationTaskType.RooftopGardenIdle)
    };

    #region Parameters

    public static new Parameters ParametersTemplate
    {
        get
        {
            return (Parameters)Properties.ParametersTemplate;
        }
    }
    #endregion
}
