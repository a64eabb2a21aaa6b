/*
 * Carries an animation layer and task type, Base and Idle by default, and registers both property
 * names by reflection in ParameterDefinitions.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    class AnimationTaskParameters : ParameterContainer
    {
        public AnimationTaskParameters()
        {
            this.Layer = AnimationTaskManager.ELayer.Base;
            // The global:: prefix makes the name resolve to the type rather than this class's
            // same-named property.
            this.AnimationTaskType = global::AnimationTaskType.Idle;

            this.ParameterDefinitions = new[]
            {
                GetType().GetProperty("Layer"),
                GetType().GetProperty("AnimationTaskType"),
            };
        }

        public AnimationTaskManager.ELayer Layer { get; set; }

        public global::AnimationTaskType AnimationTaskType { get; set; }
    }
}
