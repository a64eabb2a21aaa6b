/*
 * Ticks its single child, swaps Success and Failure, and passes Running through unchanged.
 */
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators
{
    /// <summary>
    /// Inverts the result of its child.
    /// </summary>
    public class Inverter : AbstractComposite
    {
        public Inverter()
        {
            MaxChildCount = 1;
            Name = "Inverter";
            BehaviorType = EBehaviorType.Inverter;
        }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // This throws if no child was added; MaxChildCount limits the node to one.
            BehaviorComponent behavior = m_behaviors[0];

            BehaviorReturnCode returnCode = behavior.Behave(_runtimeData).ReturnCode;
            switch (returnCode)
            {
            case BehaviorReturnCode.Failure:
                _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Success;
                break;
            case BehaviorReturnCode.Success:
                _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Failure;
                break;
            // Running is kept as is, so a parent sees an unfinished child as unfinished rather
            // than as a result.
            case BehaviorReturnCode.Running:
                _behaviorRuntimeData.ReturnCode = BehaviorReturnCode.Running;
                break;
            // Any other code leaves this node's previous ReturnCode in place.
            default:
                break;
            }
        }
    }
}
