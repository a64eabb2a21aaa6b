/*
 * Holds the XML names used for behaviour tree nodes and the enumeration of node kinds. Several
 * kinds have aliases sharing one number, so Enum.Parse("Composite") yields 1, the same as
 * BehaviorAction, and Enum.Parse("Action") yields 2, the same as BehaviorActionParameterized.
 */
namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    /// <summary>
    /// Each constant is the text of an XML element or attribute name; the value, not the field
    /// name, is what must match the XML.
    /// </summary>
    public static class Constants
    {
        public const string XmlBehaviorType                     = "BehaviorType";
        public const string XmlBehavior                         = "Behavior";
        public const string XmlChildren                         = "Children";
        public const string XmlName                             = "Name";
        public const string XmlDelegate                         = "Delegate";
        public const string XmlMaxCount                         = "MaxCount";
        public const string XmlResetDelay                       = "ResetDelay";
        public const string XmlForcedReturnCode                 = "ForcedReturnCode";
        public const string XmlWaitTime                         = "WaitTime";
        public const string XmlMaxWaitTime                      = "MaxWaitTime";
    }
    public enum EBehaviorType
    {
        Invalid = 0,
        BehaviorAction,
        BehaviorActionParameterized,
        ParallelSelector,
        ParallelSequence,
        RandomSelector,
        Selector,
        Sequence,
        Conditional,
        ConditionalParameterized,
        Branch,
        Counter,
        Inverter,
        Timer,
        Enforcer,
        Wait,
        Prolongator,
        Composite = BehaviorAction,
        Action = BehaviorActionParameterized,
        Conditional_Parameterized = ConditionalParameterized
    }
}
