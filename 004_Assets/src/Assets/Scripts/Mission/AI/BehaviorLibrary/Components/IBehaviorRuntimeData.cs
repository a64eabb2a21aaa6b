/*
 * Return codes of a behaviour node and the per-node runtime data that holds the current code and
 * can be reset.
 */
using SharedBaseLib.Core;

using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Actions;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Conditionals;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    public enum BehaviorReturnCode
    {
        NotCalled = 0,
        Failure,
        Success,
        Running,
        /// <summary>
        /// Ready and NotCalled are both 0, which is also default(BehaviorReturnCode).
        /// </summary>
        Ready = NotCalled
    }
    public interface IBehaviorRuntimeData
    {
        BehaviorReturnCode ReturnCode { get; set; }
        void Reset();
    }
}
