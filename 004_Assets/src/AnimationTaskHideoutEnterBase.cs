/*
 * Shared base for hideout entry tasks: each subclass passes its own task type, which TaskType
 * returns, and the parameters carry the hideout and the chosen interaction locator. Construction
 * stops the navigation agent from moving or turning the character, and CanCancel always refuses.
 */
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;

using UnityEngine;

public abstract class AnimationTaskHideoutEnterBase : AnimationTaskBase
{
    #region Variables, properties & types

    public readonly AnimationTaskType sTaskType;

    #endregion

    public AnimationTaskHideoutEnterBase(AnimationTaskHideoutEnterBase.Parameters _parameters, AnimationTaskType _taskType) : base(_parameters)
    {
        sTaskType = _taskType;
        // Done in the constructor, so it applies before the task is entered.
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters(AnimationTaskType _taskType) : base(_taskType)
        {
        }

        public HideoutObject Hideout { get; set; }

        public Locator SelectedLocator { get; set; }
    }

    public override AnimationTaskType TaskType
    {
        get
        {
            return sTaskType;
        }
    }

    public override bool CanCancel()
    {
        return false;
    }
}
