/*
 * Carries why a flee was triggered, chosen from the nested FleeReason values with Default as the
 * start value, and exposes Reason through ParameterDefinitions by reflection.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class FleeReasonParameters : ParameterContainer
    {
        /// <summary>
        /// Default is the first member and therefore also the enum's zero value.
        /// </summary>
        public enum FleeReason
        {
            Default,
            StrikingAssassination,
            FleeFromCombat,
            FleeFromCapture,
            BombExplosion,
            WalkFromCombat
        }

        public FleeReasonParameters()
        {
            this.Reason = FleeReason.Default;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("Reason")
            };
        }

        public FleeReason Reason { get; set; }
    }
}
