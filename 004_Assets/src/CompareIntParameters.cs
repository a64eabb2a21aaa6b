/*
 * Parameter set pairing an int threshold with a comparison operator, read from the XML attributes
 * Operator and Value. Evaluate compares a supplied number against the threshold and records that
 * number.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.Helper;

public class CompareIntParameters : Assets.Scripts.Mission.AI.BehaviorLibrary.Components.ParameterContainer
{
    private const int DefaultValue = 0;
    private const EComparisonOperator DefaultOperator = EComparisonOperator.Equal;

    public CompareIntParameters()
    {
        Value = DefaultValue;
        Operator = DefaultOperator;
        ParameterDefinitions = new PropertyInfo[]
                {
                    GetType().GetProperty("Operator"),
                    GetType().GetProperty("Value")
                };
    }

    public bool Evaluate(int v)
    {
        // The tested number is stored before the comparison so it can be inspected later through
        // LastEvaluation.
        LastEvaluation = v;
        // Example: GreaterOrEqual with Value 2 returns true for 2 and 3 and false for 1; Equal
        // with the default Value 0 is true only for 0.
        switch (Operator)
        {
        case EComparisonOperator.Equal:
            return v == Value;
        case EComparisonOperator.Less:
            return v < Value;
        case EComparisonOperator.LessOrEqual:
            return v <= Value;
        case EComparisonOperator.Greater:
            return v > Value;
        case EComparisonOperator.GreaterOrEqual:
            return v >= Value;
        // An operator other than the five handled here yields false.
        default:
            return false;
        }
    }

    public int Value { get; set; }
    public EComparisonOperator Operator { get; set; }
    public int LastEvaluation { private set; get; }
}
