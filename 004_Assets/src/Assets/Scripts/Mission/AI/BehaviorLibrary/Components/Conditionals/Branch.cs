/*
 * Acts as an if/then/else over up to three children: the first is the test, the second runs when
 * the test succeeds and the third runs when it fails. The chosen branch index is kept in
 * IndexRuntimeData. A branch that returns Running is therefore resumed directly on later ticks,
 * without evaluating the test again.
 */
using System;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Conditionals
{
    /// <summary>
    /// Executes either its first branch, or if the first returns failure, it executes the counterpart
    /// And directly returns its result.
    /// </summary>
    public class Branch : AbstractComposite
    {
        public Branch()
        {
            MaxChildCount = 3;
            Name = "Branch";
            BehaviorType = EBehaviorType.Branch;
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
            IndexRuntimeData rTD = (IndexRuntimeData) _behaviorRuntimeData;

            // Failure is the default result, which the Branch reports in three cases: fewer than
            // two children, a Running test, or a failed test with no third child.
            rTD.ReturnCode = BehaviorReturnCode.Failure;
            
            if (m_behaviors.Count > 1)
            {
                // Index 0 means no branch is in progress, so the test is evaluated only in that
                // state.
                if (rTD.Index == 0)
                {
                    BehaviorComponent testComponent = m_behaviors[0];
                    var testResult = testComponent.Behave(_runtimeData);
                    if (testResult.ReturnCode == BehaviorReturnCode.Success && m_behaviors.Count >= 2)
                    {
                        // Example: test Success selects child 1, and test Failure with three
                        // children selects child 2. Test Running leaves Index at 0 and the result
                        // at Failure.
                        rTD.Index = 1;
                    }
                    else if (testResult.ReturnCode == BehaviorReturnCode.Failure && m_behaviors.Count >= 3)
                    {
                        rTD.Index = 2;
                    }
                }

                // This is also true on a resumed tick, where an earlier call left Index at 1 or 2.
                if (rTD.Index != 0)
                {
                    // The branch's own code, including Running, becomes the Branch's result.
                    if (rTD.Index < m_behaviors.Count)
                    {
                        BehaviorComponent currentComponent = m_behaviors[(int)rTD.Index];
                        var result = currentComponent.Behave(_runtimeData);
                        rTD.ReturnCode = result.ReturnCode;
                    }
                
                    // Index returns to 0 after any finished branch, so the next tick tests again.
                    // Index stays set only while the branch is Running.
                    if (rTD.ReturnCode != BehaviorReturnCode.Running)
                    {
                        rTD.Index = 0;
                    }
                }
            }
        }
    }
}
