/*
 * Exit from a rooftop garden, built on the hideout exit base. The constructor keeps the garden and
 * locator and registers the task with the controller's AnimatorDataController, and OnDispose
 * removes it again. When the animator raises RooftopClothesExit, the garden's clothes play JumpOut
 * at that locator. While the task runs, the player carries the ExitRooftopGarden condition.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;

using SolraDor.Utils;

public class AnimationTaskRooftopGardenExit : AnimationTaskHideoutExitBase, IAnimatorEventListener
{
    public const AnimationTaskType sTaskType = AnimationTaskType.RooftopGardenExit;

    #region Fields

    RooftopGarden m_rooftopGarden;
    Locator m_locator;
    #endregion

    public AnimationTaskRooftopGardenExit() : this(ParametersTemplate)
    {
    }

    public AnimationTaskRooftopGardenExit(Parameters _parameters)
        : base(_parameters)
    {
        m_rooftopGarden                 = (RooftopGarden)_parameters.Hideout;
        this.m_locator                  = _parameters.Locator;
        // Registering at construction means animator events can reach the task before OnEnter, and
        // they keep arriving until OnDispose.
        this.AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
    }

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters(AnimationTaskType.RooftopGardenExit)
    };

    public static new Parameters ParametersTemplate
    {
        get
        {
            return (Parameters)Properties.ParametersTemplate;
        }
    }

    #region AnimationTask implementation

    public override AnimationTaskType TaskType { get { return AnimationTaskType.RooftopGardenExit; } }

    #endregion
    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.RooftopClothesExit:
                // JumpOut uses the locator given in the parameters, so the clothes react at the
                // same side the character leaves from.
                m_rooftopGarden.RooftopGardenClothes.JumpOut(m_locator);
                break;
            default:
                break;
        }

        // Every event returns false, the handled one included.
        return false;
    }

    #region Methods

    public override void OnEnter()
    {
        // The condition is set before base.OnEnter and cleared after base.OnExit, so it spans the
        // whole base lifecycle.
        SetPlayerCondition(EffectManager.ECondition.ExitRooftopGarden, true);
        base.OnEnter();
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        SetPlayerCondition(EffectManager.ECondition.ExitRooftopGarden, false);
    }

    public override void OnDispose()
    {
        // This removes the registration made in the constructor, before the base disposes the
        // task.
        this.AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
        base.OnDispose();
    }
    #endregion
}
