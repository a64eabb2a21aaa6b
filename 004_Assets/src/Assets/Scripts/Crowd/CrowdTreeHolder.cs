/*
 * Wraps a behaviour tree holder for crowd members. Init keeps the delegate holder as a
 * CrowdDelegateHolder. Each UpdateTurn loads the given runtime data into that holder before the
 * base tree update and clears it with null afterwards, so delegates called during the update act
 * on that member's data.
 */
using Assets.Scripts.Mission.AI.BehaviorLibrary;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Crowd
{
    public class CrowdTreeHolder : AbstractTreeHolder
    {
        private CrowdDelegateHolder m_cachedCrowdDelegateHolder;

        public override void Init(IDelegateHolder _delegateHolder, string _assetPath)
        {
            InitInternal(_delegateHolder, _assetPath);

            m_cachedCrowdDelegateHolder = _delegateHolder as CrowdDelegateHolder;
        }

        public override void UpdateTurn(ITreeRuntimeData _runtimeData)
        {
            m_cachedCrowdDelegateHolder.Prepare(_runtimeData as CrowdBehaviorRuntimeData);

            base.UpdateTurn(_runtimeData);

            m_cachedCrowdDelegateHolder.Prepare(null);
        }
    }
}
