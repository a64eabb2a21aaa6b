using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites
{
    using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData;

    /// <summary>
    /// The selector executes its children in order until one succeeds or is running. A running child is resumed
    /// on the next tick. If all children fail, the selector fails.
    /// </summary>
    public class Selector : AbstractComposite
    {
        public Selector()
        {
            Name = "Selector";
            BehaviorType = EBehaviorType.Selector;
        }

        #region Override

        public override BBList<BehaviorComponent> Behaviors
        {
            get { return m_behaviors; }
        }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            var index = _behaviorRuntimeData as IndexRuntimeData;
            int n = m_behaviors.Count;
            // The scan resumes at the stored index, so a child that was Running is ticked again
            // without re-evaluating the earlier children.
            while (index.Index < n)
            {
                BehaviorComponent child = m_behaviors[index.Index];
                switch (index.ReturnCode = child.Behave(_runtimeData).ReturnCode)
                {
                    case BehaviorReturnCode.Failure:
                        index.Index++;
                        break;
                    case BehaviorReturnCode.Success:
                        // Success restarts the scan from the reset index on the next tick.
                        index.ResetIndex();
                        return;
                    case BehaviorReturnCode.Running:
                        // Running keeps the index, so the next tick resumes at this child.
                        return;
                    default:
                        // Codes other than the three above count as Failure.
                        index.Index++;
                        break;
                }
            }

            // nothing left - failure
            index.ResetIndex();
            index.ReturnCode = BehaviorReturnCode.Failure;
        }

        #endregion
    }
}
