/*
 * Loads a behavior tree from a Resources text asset, binds it to a delegate holder and runs it
 * each turn, running an optional pre-start action only on the first update.
 */
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Mission.Ai;
using UnityEngine;

namespace Assets.Scripts.Mission.AI.Helper {
	public abstract class AbstractTreeHolder : IBehaviorTreeHolder, IAIUpdateable {
		private const string FallbackBehaviorAssetPath = "AI/BehaviorTrees/DoNothing";

        private bool m_firstTurnUpdate = true;


		#region IBehaviorTreeHolder imembers
		public BehaviorTree BehaviorTree { get; private set; }

		public IDelegateHolder DelegateHolder { get; private set; }
		#endregion

		public abstract void Init(IDelegateHolder _delegateHolder, string _assetPath);

		#region Inits
		/// <summary>
		/// The text asset is unloaded right after BehaviorTree.Init, so the tree has to read
		/// everything it needs from the asset during Init.
		/// </summary>
		protected void InitInternal(IDelegateHolder _delegateHolder, string _assetPath, int _preStartActionIndex = -1) {
			Profiling.Start("AbstractTreeHolder::Init()");
			this.DelegateHolder = _delegateHolder;

			var textAsset = (TextAsset)UnityEngine.Resources.Load(_assetPath);
			this.BehaviorTree = new BehaviorTree();
			this.BehaviorTree.Init(this.DelegateHolder, textAsset, _preStartActionIndex);
			UnityEngine.Resources.UnloadAsset(textAsset);
			Profiling.Stop();
		}
		#endregion

		/// <summary>
		/// Init must run first, since BehaviorTree is unset until then. On the first call the
		/// pre-start action runs before the normal Behave call, and it never runs again.
		/// </summary>
		public virtual void UpdateTurn(ITreeRuntimeData _runtimeData) {
            if (this.m_firstTurnUpdate) {
                this.m_firstTurnUpdate = false;
                if (BehaviorTree.PreStartAction != null) {
                    this.BehaviorTree.Behave(_runtimeData, BehaviorTree.PreStartAction);
                }
            }

			this.BehaviorTree.Behave(_runtimeData, null);
		}
	}
}
