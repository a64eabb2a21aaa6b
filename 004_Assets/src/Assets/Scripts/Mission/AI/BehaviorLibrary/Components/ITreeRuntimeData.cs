/*
 * Per-tree runtime state: the components ticked last, held both as a list and as a set, init and
 * dispose calls, and a lookup giving each component its runtime data.
 */
using UnityEngine;

using SharedBaseLib.Core;

using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    public interface ITreeRuntimeData
    {
        BBList<BehaviorComponent>   LastTicked { get; set; }
        BBHashSet<BehaviorComponent>
                                    LastTickedSet { get; }

        void                        Init();
        void                        Dispose();
        IBehaviorRuntimeData        RequestBehaviorRuntimeData(BehaviorComponent _component);
    }
}
