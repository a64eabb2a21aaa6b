/*
 * Carries a detection range, FarAway unless set, and lists the Range property by name in
 * ParameterDefinitions through reflection.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class DetectionRangeParameters : ParameterContainer
    {
        public DetectionRangeParameters()
        {
            this.Range = EDetectionRange.FarAway;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("Range")
            };
        }

        public EDetectionRange Range { get; set; }
    }
}
