using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using UnityEngine;
using SolraDor;
using SolraDor.Mission.Ai;

namespace Assets.Scripts.Mission.AI.Helper
{
    // may be used to store the tree anywhere you need, like StateMachine
    public interface IBehaviorTreeHolder : IAIUpdateable
    {
        BehaviorTree        BehaviorTree { get; }

        /// <summary>
        /// Loads the tree from _assetPath and binds its delegate names through _delegateHolder.
        /// </summary>
        void                Init(IDelegateHolder _delegateHolder, string _assetPath);
    }
}
