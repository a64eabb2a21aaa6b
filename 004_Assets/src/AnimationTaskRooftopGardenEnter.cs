/*
 * Entry into a rooftop garden. Everything else comes from the hideout enter base; this class adds
 * an AnimationStateRooftopGardenEnter for the hideout and the selected locator.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic.Entities;

public class AnimationTaskRooftopGardenEnter : AnimationTaskHideoutEnterBase
{
    public AnimationTaskRooftopGardenEnter() : this(ParametersTemplate)
    {
    }

    public AnimationTaskRooftopGardenEnter(Parameters _parameters)
        :
        base(_parameters, AnimationTaskType.RooftopGardenEnter)
    {
        // The cast throws an InvalidCastException if the Hideout in the parameters is not a
        // RooftopGarden.
        OnAddState(new AnimationStateRooftopGardenEnter(_parameters.AnimationController, (RooftopGarden)_parameters.Hideout, _parameters.SelectedLocator));
    }
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters(AnimationTaskType.RooftopGardenEnter)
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
