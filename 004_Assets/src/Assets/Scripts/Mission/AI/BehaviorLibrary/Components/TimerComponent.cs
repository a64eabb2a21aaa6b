using System;
using System.Globalization;
using System.Xml;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    /// <summary>
    /// A property of a timed event, usally a timer.
    /// Holds the interval in seconds for which a timed event has to wait before it expires.
    /// </summary>
    public class TimerComponent
    {
        public TimerComponent()
        {
            // -1 marks no maximum, so CalcEndTime uses WaitTime alone.
            MaxWaitTime = -1f;
        }

        /// <summary>
        /// The wait time for a timed behavior component, like a timer or a prolongator.
        /// This is usually a value and not a random interval.
        /// </summary>
        /// <value>A value in seconds.</value>
        public float WaitTime { get; set; }

        /// <summary>
        /// The maximum of a wait time component, usually not used.
        /// 
        /// HINT: Handle with care!
        /// Transitions with random timers might cause infinite loops.
        /// This can be caused, for example, due to transitions from an idle state to a move state.
        /// If both have default random times, there is a chance the move state will never react.
        /// </summary>
        /// <value>The maximum wait time.</value>
        public float MaxWaitTime { get; set; }

        /// <summary>
        /// Calculates the time at which the underlying timer will expire.
        /// If the instance has been initialized with a maximum wait time, a random value will be taken from the minimum and 
        /// maximum.
        /// </summary>   
        public float CalcEndTime()
        {
            // A random range is used only when the maximum exceeds WaitTime; anything at or below
            // it, including the -1 default, gives a fixed wait. Example: WaitTime 2 and
            // MaxWaitTime 5 at time 10 end between 12 and 15.
            if (MaxWaitTime > WaitTime)
            {
                return LogicMain.CurrentTime + LogicMain.Random.Rand(WaitTime, MaxWaitTime);
            }
            else
            {
                return LogicMain.CurrentTime + WaitTime;
            }
        }

        /// <summary>
        /// Reads the specified _reader.
        /// </summary>
        public void Read(XmlReader _reader)
        {
            // WaitTime is required. A missing MaxWaitTime resets to -1, so reading again clears an
            // earlier maximum.
            WaitTime = float.Parse(_reader.GetAttribute("WaitTime"), CultureInfo.InvariantCulture);
            string maxWait = _reader.GetAttribute("MaxWaitTime");
            if (maxWait != null)
            {
                MaxWaitTime = float.Parse(maxWait, CultureInfo.InvariantCulture);
            }
            else
            {
                MaxWaitTime = -1f;   
            }
        }
    }
}
