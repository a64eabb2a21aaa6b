/*
 * Parameter set holding a Min and a Max read from XML, defaulting to 0 and 1. Value draws a number
 * between them.
 */
using System.Reflection;

public class RandomFloatParameters : Assets.Scripts.Mission.AI.BehaviorLibrary.Components.ParameterContainer
{
    private const float DefaultMin = 0.0f;
    private const float DefaultMax = 1.0f;

    public RandomFloatParameters()
    {
        Min = DefaultMin;
        Max = DefaultMax;
        ParameterDefinitions = new PropertyInfo[]
                {
                    GetType().GetProperty("Min"),
                    GetType().GetProperty("Max")
                };
    }

    public float Value
    {
        // Each read draws again, so reading Value twice generally gives two different numbers.
        get {  return LogicMain.Random.Rand(Min, Max); }
    }

    public float Min { get; set; }
    public float Max { get; set; }
}
