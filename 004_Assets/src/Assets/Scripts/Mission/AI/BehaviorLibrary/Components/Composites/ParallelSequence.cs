using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites
{
    /// <summary>
    /// The parallel sequence executes all of its children until one of them fails or is running. If one of them is running, then it stays running. 
    /// If one of them fails then it fails. Every tick starts again with the first child.
    /// </summary>
    public class ParallelSequence : AbstractComposite
    {
        public ParallelSequence()
        {
            Name = "ParallelSequence";
            BehaviorType = EBehaviorType.ParallelSequence;
        }

        #region Override

        public override BBList<BehaviorComponent> Behaviors
        {
            get { return m_behaviors; }
        }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // Each tick starts again at the first child; there is no resume index.
            for (int i = m_behaviors.Count, j = 0; j < i; j++)
            {
                BehaviorComponent child = m_behaviors[j];
                // The sequence's code is that of the last child ticked. It is Success if all
                // children succeed, and it stays unchanged if there are no children.
                switch (_behaviorRuntimeData.ReturnCode = child.Behave(_runtimeData).ReturnCode)
                {
                    case BehaviorReturnCode.Failure:
                        return;
                    case BehaviorReturnCode.Success:
                        // Success and any other code not listed move on to the next child.
                        break;
                    case BehaviorReturnCode.Running:
                        return;
                }
            }
        }

        #endregion
    }
}
