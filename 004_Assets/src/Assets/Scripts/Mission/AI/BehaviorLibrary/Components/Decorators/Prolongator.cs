using System.Xml;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators
{
    /// <summary>
    /// Detains its sub elements from the current signal state.
    /// Any kind of signal (like from an honor) can start actions leading to failure cause after an honor (that has pushed
    /// the behavior) expired, failure might be the result.
    /// So, if any kind of signal (if might also be use as a one-time signal) is needed, the prolongator is needed for duration
    /// to finishe its task.
    /// </summary>
    public class Prolongator : AbstractComposite, ITimerComponentCarrier
    {
        public Prolongator()
        {
            Name = "Prolongator";
            BehaviorType = EBehaviorType.Prolongator;
            TimerComponent = new TimerComponent();
        }

        public BehaviorReturnCode ForcedReturnCode { get; set; }
        public TimerComponent TimerComponent { get; private set; }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // An EndTime of zero or less means no hold is active and the child decides the result.
            TimerRuntimeData rTD = (TimerRuntimeData) _behaviorRuntimeData;

            float currentTime = LogicMain.CurrentTime;

            if (rTD.EndTime <= 0)
            {
                BehaviorComponent child = m_behaviors[0];
                var result = child.Behave(_runtimeData);
                switch (result.ReturnCode)
                {
                    case BehaviorReturnCode.Failure:
                        // A hold starts only when the child fails after this node last reported
                        // Success or Running; a failure without an earlier success is passed on as
                        // Failure.
                        if (_behaviorRuntimeData.ReturnCode == BehaviorReturnCode.Success || 
                            _behaviorRuntimeData.ReturnCode == BehaviorReturnCode.Running)
                        {
                            // Example: WaitTime 2 at time 10 gives EndTime 12; ticks before 12
                            // report Success without ticking the child.
                            rTD.EndTime = TimerComponent.CalcEndTime();
                            _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Success;
                        }
                        else
                        {
                            _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Failure;
                        }
                        break;
                    case BehaviorReturnCode.Success:
                        _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Success;
                        break;
                    case BehaviorReturnCode.Running:
                        _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Running;
                        break;
                    default:
                        break;
                }
            }
            else if (currentTime >= rTD.EndTime)
            {
                rTD.ReturnCode = BehaviorReturnCode.Failure;
                rTD.EndTime = -1;
            }
            else
            {
                // The child is not ticked while the hold lasts.
                rTD.ReturnCode = BehaviorReturnCode.Success;
            }
        }

        public override void Read(XmlReader _reader)
        {
            // WaitTime is a required attribute of this node; MaxWaitTime is optional.
            TimerComponent.Read(_reader);
            base.Read(_reader);
        }
    }
}
