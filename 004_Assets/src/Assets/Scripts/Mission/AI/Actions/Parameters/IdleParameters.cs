/*
 * Carries the idle type and whether to cancel the running task; IdleType starts as Neutral and
 * CancelCurrentTask as false.
 */
using System.Reflection;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class IdleParameters : ParameterContainer
    {
        public IdleParameters()
        {
            this.IdleType = IdleType.Neutral;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("IdleType"),
                this.GetType().GetProperty("CancelCurrentTask")
            };
        }

        public IdleType IdleType { get; set; }

        /// <summary>
        /// ActionIdle passes this to CreateAnimationTaskIdle; AttachIdle ignores it.
        /// </summary>
        public bool CancelCurrentTask { get; set; }
    }
}
