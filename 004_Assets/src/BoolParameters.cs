/*
 * Parameter set with a single bool Value, defaulting to false, which ParameterContainer.Read fills
 * from a Value attribute.
 */
using System.Reflection;

public class BoolParameters : Assets.Scripts.Mission.AI.BehaviorLibrary.Components.ParameterContainer
{
    private const bool DefaultValue = false;

    public BoolParameters()
    {
        Value = DefaultValue;
        ParameterDefinitions = new PropertyInfo[]
                {
                    GetType().GetProperty("Value")
                };
    }

    public bool Value { get; set; }
}
