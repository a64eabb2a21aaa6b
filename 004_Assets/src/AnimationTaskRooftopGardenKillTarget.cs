/*
 * The victim's side of a rooftop garden kill. The parameters and the RooftopGardenKillTarget type
 * go to the hideout kill-target base. Properties builds its template with the same type.
 */
using Assets.Scripts.Animation.States;

public class AnimationTaskRooftopGardenKillTarget : AnimationTaskHideoutKillTargetBase
{
    public AnimationTaskRooftopGardenKillTarget() : this(ParametersTemplate)
    {
    }

    public AnimationTaskRooftopGardenKillTarget(Parameters _parameters)
        :
        base(_parameters, AnimationTaskType.RooftopGardenKillTarget)
    {
    }

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters(AnimationTaskType.RooftopGardenKillTarget)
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
