/*
 * Parameter set with a single int Value, defaulting to 0, which ParameterContainer.Read fills from
 * a Value attribute.
 */
using System.Reflection;

public class IntParameters : Assets.Scripts.Mission.AI.BehaviorLibrary.Components.ParameterContainer
{
    private const int DefaultValue = 0;

    public IntParameters()
    {
        Value = DefaultValue;
        ParameterDefinitions = new PropertyInfo[]
                {
                    GetType().GetProperty("Value")
                };
    }

    public int Value { get; set; }
}
