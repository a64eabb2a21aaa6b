namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData
{
    public class CounterRuntimeData : SimpleRuntimeData
    {
        public CounterRuntimeData()
        {
        }

        /// <summary>
        /// Gets or sets the counter value.
        /// </summary>
        /// <value>
        /// The counter value.
        /// </value>
        public int Value { get; set; }

        /// <summary>
        /// Gets or sets the time that has to elapse until the counter gets resetted.
        /// </summary>
        /// <value>
        /// The reset time.
        /// </value>
        public float ResetTime { get; set; }

        /// <summary>
        /// Only the return code is cleared. Value and ResetTime survive a reset or cancel.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
        }
    }
}
