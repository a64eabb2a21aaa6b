/*
 * Turns its single child's Failure into Running, so a parent keeps ticking the child until it
 * succeeds. Success and Running pass through unchanged.
 */
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators
{
    /// <summary>
    /// Calls the first child and returns running until it returns success.
    /// </summary>
    public class Wait : AbstractComposite
    {
        public Wait()
        {
            MaxChildCount = 1;
            Name = "Wait";
            BehaviorType = EBehaviorType.Wait;
        }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // This throws if no child was added.
            BehaviorComponent behavior = m_behaviors[0];

            BehaviorReturnCode returnCode = behavior.Behave(_runtimeData).ReturnCode;
            switch (returnCode)
            {
            // Failure never propagates: the Wait reports Running for as long as the child keeps
            // failing, with no time limit.
            case BehaviorReturnCode.Failure:
                _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Running; 
                break;
            case BehaviorReturnCode.Success:
                _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Success;
                break;
            case BehaviorReturnCode.Running:
                _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Running;
                break;
            // Any other code leaves the previous ReturnCode unchanged.
            default:
                break;
            }
        }
    }
}
