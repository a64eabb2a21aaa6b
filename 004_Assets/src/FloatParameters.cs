/*
 * Parameter set with a single float Value, defaulting to 0, which ParameterContainer.Read fills
 * from a Value attribute.
 */
using System.Reflection;

public class FloatParameters : Assets.Scripts.Mission.AI.BehaviorLibrary.Components.ParameterContainer
{
    private const float DefaultValue = 0;

    public FloatParameters()
    {
        Value = DefaultValue;
        ParameterDefinitions = new PropertyInfo[]
                {
                    GetType().GetProperty("Value")
                };
    }

    public float Value { get; set; }
}
