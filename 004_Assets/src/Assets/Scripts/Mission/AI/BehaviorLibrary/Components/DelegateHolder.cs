/*
 * Declares the lookup that turns names from a behaviour tree definition into delegates and
 * parameter containers, plus small interfaces that tree nodes implement. Plain and parameterized
 * actions each get a run, a cancel and an attach delegate, while plain and parameterized
 * conditionals get only a run delegate. Each of these four families has an index-to-string and a
 * string-to-index converter, so a node can hold either form.
 */
namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    public interface IDelegateHolder
    {
        /// <summary>
        /// The three action lookups take the same name and return the delegate types nested in
        /// BehaviorAction; the parameterized group below mirrors them with
        /// BehaviorActionParameterized's types.
        /// </summary>
        Actions.BehaviorAction.DelegateType                                     GetActionDelegate(string _name);
        Actions.BehaviorAction.CancelDelegateType                               GetActionCancelDelegate(string _name);
        Actions.BehaviorAction.AttachDelegateType                               GetActionAttachDelegate(string _name);

        Actions.BehaviorActionParameterized.DelegateType                        GetActionParameterizedDelegate(string _name);
        Actions.BehaviorActionParameterized.CancelDelegateType                  GetActionParameterizedCancelDelegate(string _name);
        Actions.BehaviorActionParameterized.AttachDelegateType                  GetActionParameterizedAttachDelegate(string _name);

        /// <summary>
        /// Conditionals have no cancel or attach lookup, so a conditional node has only its run
        /// delegate.
        /// </summary>
        Conditionals.Conditional.DelegateType                                   GetConditionalDelegate(string _name);
        Conditionals.ConditionalParameterized.DelegateType                      GetConditionalParameterizedDelegate(string _name);

        /// <summary>
        /// Action and conditional containers are created from an index, while
        /// CreateParameterContainer takes a name; each returns IParameterContainer, so callers read
        /// and clone it without knowing the concrete type.
        /// </summary>
        IParameterContainer                                                     CreateActionParameterContainer(int _index);
        IParameterContainer                                                     CreateConditionalParameterContainer(int _index);

        IParameterContainer                                                     CreateParameterContainer(string _name);

        /// <summary>
        /// Each IndexToString converter here has a StringToIndex counterpart below for the same
        /// family.
        /// </summary>
        string                                                                  ConvertActionIndexToString(int _index);
        string                                                                  ConvertActionParameterizedIndexToString(int _index);

        string                                                                  ConvertConditionalIndexToString(int _index);
        string                                                                  ConvertConditionalParameterizedIndexToString(int _index);

        int                                                                     ConvertActionStringToIndex(string _name);
        int                                                                     ConvertActionParameterizedStringToIndex(string _name);

        int                                                                     ConvertConditionalStringToIndex(string _name);
        int                                                                     ConvertConditionalParameterizedStringToIndex(string _name);

        string[]                                                                GetParameterTypeNames();

        /// <summary>
        /// Both name lists are chosen by EBehaviorType, so callers get only the names that apply to
        /// one node kind.
        /// </summary>
        string[]                                                                GetDelegateNames(EBehaviorType _behaviorType);
        string[]                                                                GetParameterNames(EBehaviorType _behaviorType);

        /// <summary>
        /// Unlike the other lookups, this one takes no name.
        /// </summary>
        Actions.BehaviorAction.AttachDelegateType                               GetDefaultAttachDelegate();
    }

    /// <summary>
    /// DelegateEnumEntry has only a getter while DelegateEnumIndex can be set, so through this
    /// interface a node's delegate is changed by index and its name is only read.
    /// </summary>
    public interface IHasDelegate
    {
        string                                                                  DelegateEnumEntry { get; }
        int                                                                     DelegateEnumIndex { get; set; }
    }

    /// <summary>
    /// Adds a settable parameter container, the object that reads its values from XML and can be
    /// cloned.
    /// </summary>
    public interface IHasDelegateParameterized : IHasDelegate
    {
        IParameterContainer                                                     ParameterContainer { get; set; }
    }

    public interface IHasAttachDelegate
    {
        void                                                                    Attach();
    }

    /// <summary>
    /// Cancel receives the node's runtime data, whose ReturnCode and Reset are declared in
    /// IBehaviorRuntimeData.
    /// </summary>
    public interface IHasCancelDelegate
    {
        void                                                                    Cancel(IBehaviorRuntimeData _runtimeData);
    }
}
