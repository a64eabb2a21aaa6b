/*
 * Holds back its single child until it has been reached MaxCount times. Each earlier attempt
 * returns Failure and raises a count kept in CounterRuntimeData; the next attempt resets the count
 * and ticks the child. With a positive ResetDelay the count drops to zero once that much time
 * passes without an attempt. A child returning Running is ticked directly on later ticks, without
 * counting.
 */
using System.Globalization;
using System.Xml;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators
{
    /// <summary>
    /// Short term memory for failure.
    /// Returns failure as long as counter, where each failure increases by one,
    /// has not reached max and continues the behavior after that until it tries again.
    /// </summary>
    public class Counter : AbstractComposite
    {
        public Counter()
        {
            MaxChildCount = 1;
            Name = "Counter";
            BehaviorType = EBehaviorType.Counter;
        }

        public float ResetDelay { get; set; }
        public int MaxCount { get; set; }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            CounterRuntimeData counterRunTimeData = (CounterRuntimeData)_behaviorRuntimeData;

            // The counter's own code from the previous tick is checked. While the child is
            // Running, counting is bypassed so the child keeps running.
            if (_behaviorRuntimeData.ReturnCode != BehaviorReturnCode.Running)
            {
                // ResetTime moves forward on each counted failure, so the count expires only after
                // ResetDelay seconds without one. A ResetDelay of zero or less never expires it.
                if(LogicMain.CurrentTime >= counterRunTimeData.ResetTime && ResetDelay > 0)
                {
                    counterRunTimeData.Value = 0;
                }
                
                // Example: MaxCount 2 with no expiry gives Failure, Failure, then the child's
                // result on the third tick, after which counting restarts. A MaxCount of 0 or less
                // ticks the child every time.
                if(counterRunTimeData.Value < MaxCount)
                {
                    ++counterRunTimeData.Value;
                    counterRunTimeData.ResetTime = LogicMain.CurrentTime + ResetDelay;
                    _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Failure;
                }
                else
                {
                    counterRunTimeData.Value = 0;
                    
                    // Exactly one child is expected; with none, this index throws.
                    BehaviorComponent behavior = m_behaviors[0];
                
                    _behaviorRuntimeData.ReturnCode = behavior.Behave(_runtimeData).ReturnCode;
                }
            }
            else
            {
                BehaviorComponent behavior = m_behaviors[0];
                
                _behaviorRuntimeData.ReturnCode = behavior.Behave(_runtimeData).ReturnCode;
            }
        }

        public override void Read(XmlReader _reader)
        {
            // Both attributes are required: a missing one yields null and the parse throws.
            // ResetDelay uses the invariant culture, while MaxCount is parsed with the current
            // culture.
            MaxCount = int.Parse(_reader.GetAttribute("MaxCount"));
            ResetDelay = float.Parse(_reader.GetAttribute("ResetDelay"), CultureInfo.InvariantCulture);
            base.Read(_reader);
        }
    }
}
