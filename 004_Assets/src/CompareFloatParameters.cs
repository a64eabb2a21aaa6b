/*
 * Parameter set pairing a float threshold with a comparison operator, read from the XML attributes
 * Operator and Value. Evaluate compares a supplied number against the threshold and records that
 * number.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.Helper;

public class CompareFloatParameters : Assets.Scripts.Mission.AI.BehaviorLibrary.Components.ParameterContainer
{
    private const float DefaultValue = 0;
    private const EComparisonOperator DefaultOperator = EComparisonOperator.Equal;

    public CompareFloatParameters()
    {
        Value = DefaultValue;
        Operator = DefaultOperator;
        ParameterDefinitions = new PropertyInfo[]
                {
                    GetType().GetProperty("Operator"),
                    GetType().GetProperty("Value")
                };
    }

    public bool Evaluate(float v)
    {
        // The tested number is stored before the comparison so it can be inspected later through
        // LastEvaluation.
        LastEvaluation = v;
        // Example: Less with Value 5 returns true for 3 and false for 5. Equal uses exact float
        // equality, so computed results may not match.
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

    public float Value { get; set; }
    public EComparisonOperator Operator { get; set; }
    public float LastEvaluation { private set; get; }
}
