/*
 * Parameter set with a single string Value that starts empty and is replaced by a Value attribute
 * during ParameterContainer.Read.
 */
using System.Reflection;

public class StringParameters : Assets.Scripts.Mission.AI.BehaviorLibrary.Components.ParameterContainer
{
    private const string DefaultValue = "";

    public StringParameters()
    {
        Value = string.Empty;
        ParameterDefinitions = new PropertyInfo[]
                {
                    GetType().GetProperty("Value")
                };
    }

    public string Value { get; set; }
}
