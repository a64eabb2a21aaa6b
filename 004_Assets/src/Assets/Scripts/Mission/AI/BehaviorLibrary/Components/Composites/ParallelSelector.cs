using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites
{
    /// <summary>
    /// The parallel selector executes all of its children until one of them succeeds or is running. If one of them is running, then
    /// it stays running. If one of them succeeds, then it succeeds.
    /// </summary>
    public class ParallelSelector : AbstractComposite
    {
        public ParallelSelector()
        {
            Name = "ParallelSelector";
            BehaviorType = EBehaviorType.ParallelSelector;
        }

        #region Override

        public override BBList<BehaviorComponent> Behaviors
        {
            get { return m_behaviors; }
        }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // Each tick starts again at the first child; no index is kept between ticks.
            for (int i = m_behaviors.Count, j = 0; j < i; j++)
            {
                BehaviorComponent child = m_behaviors[j];
                // The selector's code is that of the last child ticked. It is Failure if all
                // children fail, and it stays unchanged if there are no children.
                switch (_behaviorRuntimeData.ReturnCode = child.Behave(_runtimeData).ReturnCode)
                {
                    case BehaviorReturnCode.Failure:
                        // Failure and any other code not listed move on to the next child.
                        break;
                    case BehaviorReturnCode.Success:
                        return;
                    case BehaviorReturnCode.Running:
                        return;
                }
            }
        }

        #endregion
    }
}
