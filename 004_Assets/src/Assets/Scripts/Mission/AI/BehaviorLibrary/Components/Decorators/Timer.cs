using System.Xml;

using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators
{
    /// <summary>
    /// The timer keeps running until the end time calculated by its <see cref="TimerComponent"/> has been reached
    /// and then succeeds.
    /// <para/>
    /// The end time is calculated whenever the timer is ticked while not running.
    /// </summary>
    public class Timer : BehaviorComponent, IHasCancelDelegate, ITimerComponentCarrier
    {
        public Timer()
        {
            Name = "Timer";
            BehaviorType = EBehaviorType.Timer;
            TimerComponent = new TimerComponent();
        }

        public TimerComponent TimerComponent { get; private set; }

        #region Override

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            var runtimeData = _behaviorRuntimeData as TimerRuntimeData;
            // The end time is only recomputed when not Running: on the first tick, after a
            // success, and after Cancel sets NotCalled.
            if (_behaviorRuntimeData.ReturnCode != BehaviorReturnCode.Running)
            {
                // calculate time to succeed
                runtimeData.EndTime = TimerComponent.CalcEndTime();
            }

            // For example, if CalcEndTime returned 12.5, a tick at 12.4 stays Running and a tick
            // at 12.5 succeeds.
            if (LogicMain.CurrentTime >= runtimeData.EndTime)
            {
                runtimeData.ReturnCode = BehaviorReturnCode.Success;
            }
            else
            {
                runtimeData.ReturnCode = BehaviorReturnCode.Running;
            }
        }

        public override void Read(XmlReader _reader)
        {
            base.Read(_reader);
            TimerComponent.Read(_reader);
        }

        /// <summary>
        /// See also <seealso cref="IHasCancelDelegate.Cancel" />.
        /// </summary>
        /// <param name="_runtimeData">The <see cref="IBehaviorRuntimeData" />.</param>
        public void Cancel(IBehaviorRuntimeData _runtimeData)
        {
            // NotCalled makes the next tick compute a new end time, so a cancelled timer restarts
            // its full period.
            _runtimeData.ReturnCode = BehaviorReturnCode.NotCalled;
        }

        #endregion
    }
}
