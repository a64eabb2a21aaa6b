using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites
{
    using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData;

    /// <summary>
    /// The random selector executes one randomly chosen child node. While the chosen child is running,
    /// it keeps executing that child. When the child succeeds or fails, a new child is chosen the next time
    /// it is ticked.
    /// </summary>
    public class RandomSelector : AbstractComposite
    {
        public RandomSelector()
        {
            Name = "RandomSelector";
            BehaviorType = EBehaviorType.RandomSelector;
        }

        public override BBList<BehaviorComponent> Behaviors
        {
            get { return m_behaviors; }
        }

        #region Override

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            var index = _behaviorRuntimeData as IndexRuntimeData;
            short childIndex;
            // An index of -1, or one that is out of range after children were removed, leads to a
            // random pick.
            if (index.Index >= 0 && index.Index < m_behaviors.Count)
            {
                // child index set
                childIndex = index.Index;
            }
            else
            {
                // pick any
                childIndex = (short)LogicMain.Random.Rand(0, m_behaviors.Count);
            }

            BehaviorComponent child = m_behaviors[childIndex];
            // The selector's code is always that of the single child ticked this time.
            switch (index.ReturnCode = child.Behave(_runtimeData).ReturnCode)
            {
                case BehaviorReturnCode.Failure: // reset
                    // After the child finishes, the index returns to its reset value, so the next
                    // tick picks again.
                    index.ResetIndex();
                    break;
                case BehaviorReturnCode.Success: // reset
                    index.ResetIndex();
                    break;
                case BehaviorReturnCode.Running:
                    index.Index = childIndex;
                    break;
            }
        }

        #endregion
    }
}
