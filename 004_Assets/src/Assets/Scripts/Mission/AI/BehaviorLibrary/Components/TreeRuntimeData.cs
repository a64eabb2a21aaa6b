/*
 * Holds the mutable per-tree state for behavior nodes: a list and a set of components that were
 * ticked last, plus a map from each component to its runtime data. RequestBehaviorRuntimeData
 * creates a component's data the first time it is asked for, choosing the data class by
 * BehaviorType, and returns the same object later. A node's index, counter or timer therefore
 * survives between ticks. Init clears everything for reuse, while Dispose clears only the ticked
 * collections.
 */
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData;
using Assets.Scripts.Engine;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    public class TreeRuntimeData : ITreeRuntimeData
    {
        public TreeRuntimeData()
        {
            LastTicked = new BBList<BehaviorComponent>();
            LastTickedSet = new BBHashSet<BehaviorComponent>();
            BehaviorRuntimeData = new BBDictionary<BehaviorComponent, IBehaviorRuntimeData>();
        }

        /// <summary>
        /// The ticked components are kept both as an ordered list and as a set for membership
        /// tests; this class only clears them.
        /// </summary>
        public BBList<BehaviorComponent> LastTicked { get; set; }
        public BBHashSet<BehaviorComponent> LastTickedSet  { get; private set; }
        /// <summary>
        /// Keyed by component instance, so each component gets its own data object within one
        /// TreeRuntimeData.
        /// </summary>
        private BBDictionary<BehaviorComponent, IBehaviorRuntimeData> BehaviorRuntimeData{get;set;}

        public virtual void Init()
        {
            // Clearing the map means every index, counter and timer is recreated fresh on its next
            // request.
            LastTicked.ClearIfNotEmpty();
            LastTickedSet.Clear();
            BehaviorRuntimeData.Clear();
        }

        /// <summary>
        /// Frees up the memories referenced.
        /// </summary>
        public virtual void Dispose()
        {
            // Dispose leaves the runtime data map filled; only Init clears it.
            LastTicked.Clear();
            LastTickedSet.Clear();
        }

        public IBehaviorRuntimeData RequestBehaviorRuntimeData(BehaviorComponent _component)
        {
            // The section opened here is closed by the Stop just before the return. Each nested
            // section inside the switch is closed before that.
            SolraDor.Debug.Profiling.Start("TreeRuntimeData::RequestBehaviorRuntimeData", float.MaxValue);

            IBehaviorRuntimeData data = null;

            // The first request for a component creates and stores its data, and later requests
            // return that same object.
            if (BehaviorRuntimeData.ContainsKey(_component))
            {
                data = BehaviorRuntimeData[_component];
            }
            else
            {
                // Example: a Sequence gets IndexRuntimeData(false), a RandomSelector gets
                // IndexRuntimeData(true), and a Prolongator uses the same TimerRuntimeData class
                // as Timer.
                switch (_component.BehaviorType)
                {
                    // These types need only a return code, so they share the plain
                    // SimpleRuntimeData.
                    case EBehaviorType.BehaviorAction:
                    case EBehaviorType.BehaviorActionParameterized:
                    case EBehaviorType.ParallelSelector:
                    case EBehaviorType.ParallelSequence:
                    case EBehaviorType.Conditional:
                    case EBehaviorType.ConditionalParameterized:
                    case EBehaviorType.Inverter:
                    case EBehaviorType.Enforcer:
                    case EBehaviorType.Wait:
                        SolraDor.Debug.Profiling.Start("SimpleRuntimeData()",float.MaxValue );
                        data = new SimpleRuntimeData();
                        SolraDor.Debug.Profiling.Stop();
                        break;
                    case EBehaviorType.RandomSelector:
                        SolraDor.Debug.Profiling.Start("IndexRuntimeData()",float.MaxValue );
                        data = new IndexRuntimeData(true);
                        SolraDor.Debug.Profiling.Stop();
                        break;
                    case EBehaviorType.Selector:
                    case EBehaviorType.Sequence:
                    case EBehaviorType.Branch:
                        SolraDor.Debug.Profiling.Start("IndexRuntimeData()",float.MaxValue );
                        data = new IndexRuntimeData(false);
                        SolraDor.Debug.Profiling.Stop();
                        break;
                    case EBehaviorType.Counter:
                        SolraDor.Debug.Profiling.Start("CounterRuntimeData()",float.MaxValue );
                        data = new CounterRuntimeData();
                        SolraDor.Debug.Profiling.Stop();
                        break;
                    case EBehaviorType.Timer:
                        SolraDor.Debug.Profiling.Start("TimerRuntimeData()",float.MaxValue );
                        data = new TimerRuntimeData();
                        SolraDor.Debug.Profiling.Stop();
                        break;
                    case EBehaviorType.Prolongator:
                        SolraDor.Debug.Profiling.Start("ProlongatorRuntimeData()",float.MaxValue );
                        data = new TimerRuntimeData();
                        SolraDor.Debug.Profiling.Stop();
                        break;
                    // An unlisted type leaves data null, and that null is stored. Since the key
                    // then exists, later requests also return null.
                    default:
                        break;
                }

                // The key was just found absent, so this indexer assignment adds a new entry.
                BehaviorRuntimeData[_component] = data;
            }
            SolraDor.Debug.Profiling.Stop();
            return data;
        }
    }
}
