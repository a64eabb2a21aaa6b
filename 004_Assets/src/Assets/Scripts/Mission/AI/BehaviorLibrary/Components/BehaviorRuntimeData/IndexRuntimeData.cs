namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData
{
    public class IndexRuntimeData : SimpleRuntimeData
    {
        /// <summary>
        /// An invalid index when it's uninitialized.
        /// </summary>
        public const short InvalidIndex = -1;

        /// <summary>
        /// The value to set the index to when resetting the runtime data.
        /// </summary>
        private readonly short m_resetValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexRuntimeData"/> class.
        /// </summary>
        /// <param name="_restWithInvalid">if set to <c>true</c> [_rest with invalid].</param>
        public IndexRuntimeData(bool _restWithInvalid)
        {
            // With true, the reset value is -1, which RandomSelector treats as out of range and
            // answers with a new random pick. Otherwise it is 0, where Selector starts its scan.
            m_resetValue = _restWithInvalid ? InvalidIndex : (short)0;
            ResetIndex();
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public short Index { get; set; }

        public override void Reset()
        {
            base.Reset();
            // A reset clears the return code and also returns the index to its reset value.
            ResetIndex();
        }

        public void ResetIndex()
        {
            Index = m_resetValue;
        }
    }
}
