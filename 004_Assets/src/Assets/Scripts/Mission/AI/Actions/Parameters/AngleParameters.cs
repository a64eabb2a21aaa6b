/*
 * Carries an angle and an Absolute flag, 0 and true by default, and lists both properties by
 * reflection in ParameterDefinitions.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class AngleParameters : ParameterContainer
    {
        private const float DefaultAngle = 0f;

        public AngleParameters()
        {
            this.Angle = DefaultAngle;
            this.Absolute = true;

            // Entry order follows the calls: Angle first, then Absolute.
            this.ParameterDefinitions = new[]
            {
                GetType().GetProperty("Angle"),
                GetType().GetProperty("Absolute")
            };
        }

        public float Angle { get; set; }

        public bool Absolute { get; set; }
    }
}
