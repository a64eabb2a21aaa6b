namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData
{
    /// <summary>
    /// The runtime data of a timer.
    /// </summary>
    public class TimerRuntimeData : SimpleRuntimeData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimerRuntimeData" /> class.
        /// </summary>
        public TimerRuntimeData()
        {
            // -1 means no end time has been computed yet. BehaveInternal overwrites it whenever
            // the timer ticks while not Running.
            EndTime = -1f;
        }

        /// <summary>
        /// Gets or sets the time when the action should stop running and require to be restarted.
        /// </summary>
        /// <value>
        /// The end time.
        /// </value>
        public float EndTime { get; set; }
    }
}
