namespace Assets.Scripts.Mission.Mission.Interfaces
{
    /// <summary>
    /// Raised with no arguments; listeners read Value again.
    /// </summary>
    public delegate void ValueChangedDelegate ();

    /// <summary>
    /// This interface is an overlay to IObjectiveBase to mark types
    /// with integer value formulas.
    /// 
    /// It provides the event to get informed about changes in the target
    /// entities as well as the current value.
    /// </summary>
    public interface IObjectiveValue
    {
        /// <summary>
        /// The event that gets triggered, if the formula value changed.
        /// 
        /// You can subscribe to this event to monitor changes in the
        /// objective.  You might want to do this, if your mission
        /// default formula changes its result depending on target
        /// status.
        /// </summary>
        event ValueChangedDelegate ValueChanged;

        /// <summary>
        /// The current value of the formula;
        /// </summary>
        int Value { get; }
    }
}
