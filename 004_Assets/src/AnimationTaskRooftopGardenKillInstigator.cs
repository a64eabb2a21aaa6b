using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;

using SolraDor.Utils;

using UnityEngine;

/// <summary>
/// The assassin's side of a kill from a rooftop garden, built on the hideout kill-instigator base.
/// It keeps the locator from the parameters and takes the garden from the HotspotService's current
/// rooftop garden, not from the parameters. When the animator raises RooftopClothesAssassination,
/// the garden's clothes play Assassinate at that locator.
/// </summary>
public class AnimationTaskRooftopGardenKillInstigator : AnimationTaskHideoutKillInstigatorBase
{
    #region Fields
    RooftopGarden m_rooftopGarden;
    Locator m_locator;
    #endregion
    public AnimationTaskRooftopGardenKillInstigator() : this(ParametersTemplate)
    {
    }

    public AnimationTaskRooftopGardenKillInstigator(Parameters _parameters)
        :
        base(_parameters, AnimationTaskType.RooftopGardenKillInstigator)
    {
        this.m_locator = _parameters.Locator;
        // The garden is read once, when the task is built, so a later change to the current garden
        // does not affect this task.
        m_rooftopGarden = Singleton<HotspotService>.Instance.RooftopGardenManager.Current;
    }

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters(AnimationTaskType.RooftopGardenKillInstigator)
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

    public override bool OnAnimatorEvent(AnimatorEvent _event)
    {
        // The base sees every event first. Its return value is discarded, and this override
        // returns false for all events.
        base.OnAnimatorEvent(_event);

        switch (_event.Type)
        {
            case AnimatorEventType.RooftopClothesAssassination:
                m_rooftopGarden.RooftopGardenClothes.Assassinate(m_locator);
                break;
            default:
                break;
        }

        return false;
    }
}
