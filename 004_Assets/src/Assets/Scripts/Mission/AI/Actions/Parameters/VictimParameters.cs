/*
 * Carries a victim type, Invalid until set, and lists the VictimType property in
 * ParameterDefinitions through reflection.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class VictimParameters : ParameterContainer
    {
        public VictimParameters()
        {
            this.VictimType = EVictimType.Invalid;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("VictimType")
            };
        }

        public EVictimType VictimType { get; set; }
    }
}
