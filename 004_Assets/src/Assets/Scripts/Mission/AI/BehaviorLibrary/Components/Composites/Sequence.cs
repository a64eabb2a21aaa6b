/*
 * Ticks child behaviors in order and resumes from an index stored per tree, so a child that
 * reports Running is ticked again on the next call instead of starting over from the first child.
 * A Failure ends the sequence and rewinds the index. Only when every child has succeeded does the
 * sequence report Success.
 */
using System;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites
{
    /// <summary>
    /// Calls behaviors in a defined order until one returns failure.
    /// Returns success if all return success.
    /// </summary>
    public class Sequence : AbstractComposite
    {
        public Sequence()
        {
            Name = "Sequence";
            BehaviorType = EBehaviorType.Sequence;
        }

        public override SharedBaseLib.Core.BBList<BehaviorComponent> Behaviors
        {
            get
            {
                return m_behaviors;
            }
        }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // State is kept outside the node, in the IndexRuntimeData that TreeRuntimeData creates
            // for the Sequence type, and this cast relies on that pairing.
            IndexRuntimeData rTD = (IndexRuntimeData) _behaviorRuntimeData;

            int Count = m_behaviors.Count;
            while(rTD.Index < Count)
            {
                BehaviorComponent behavior = m_behaviors[(int)rTD.Index];

                // The child's code is stored before the switch, so on Failure or Running that code
                // becomes this sequence's result unchanged.
                switch(rTD.ReturnCode = behavior.Behave(_runtimeData).ReturnCode)
                {
                case BehaviorReturnCode.Failure:
                {
                    rTD.ResetIndex();
                    return;
                }
                
                case BehaviorReturnCode.Success:
                {
                    ++rTD.Index;
                    // Example: with three children where the second returns Running, the first
                    // tick ticks child 0, sets Index to 1, ticks child 1 and returns Running. The
                    // next tick resumes at child 1.
                    rTD.ReturnCode = BehaviorReturnCode.Running;
                    break;
                }
                
                case BehaviorReturnCode.Running:
                {
                    return;
                }
                
                default:
                {
                    // Any other code leaves Index unchanged, so the loop ticks the same child
                    // again within this call.
                    break;
                }
                }
            }
            
            // Reached when all children have succeeded, or at once when there are no children, so
            // an empty sequence reports Success.
            rTD.ResetIndex();
            rTD.ReturnCode = BehaviorReturnCode.Success;
        }
    }
}
