/*
 * Carries a single distance, 2 unless set, and lists the Distance property in ParameterDefinitions
 * through reflection.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class DistanceParameters : ParameterContainer
    {
        private const float DefaultDistance = 2f;

        public DistanceParameters()
        {
            this.Distance = DefaultDistance;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("Distance")
            };
        }

        public float Distance { get; set; }
    }
}
