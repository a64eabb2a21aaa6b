/*
 * Wraps a behavior tree for NPCs and binds its delegate holder's Knowledge and ActionsConditions
 * components to one NPC's runtime data around each tree call. UpdateTurn binds, runs the tree,
 * then unbinds. Attach and cancel bind without unbinding, so the last NPC's data stays bound after
 * them.
 */
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.NpcBehavior
{
    public class NpcTreeHolder : AbstractTreeHolder
    {
        #region Init


        public override void Init( IDelegateHolder _delegateHolder, string _assetPath )
        {
            InitInternal( _delegateHolder, _assetPath, 1 );
            // Init must receive an NpcDelegateHolder: with any other type this cast yields null,
            // and the Prepare calls below dereference it.
            m_cachedNpcDelegateHolder = _delegateHolder as NpcDelegateHolder;
        }

        #endregion
        #region Update

        public override void UpdateTurn( ITreeRuntimeData _runtimeData )
        {
            PrepareBehaviorComponents( _runtimeData );

            base.UpdateTurn( _runtimeData );

            // Unbinding after the turn keeps the components from holding this NPC's data until the
            // next caller binds its own.
            ResetBehaviorComponents();
        }

        public void OnAttachedAndInitialized( ITreeRuntimeData _runtimeData )
        {
            PrepareBehaviorComponents( _runtimeData );

            BehaviorTree.OnAttachedAndInitialized( _runtimeData );
        }

        public void CancelRunning( ITreeRuntimeData _runtimeData )
        {
            PrepareBehaviorComponents( _runtimeData );

            BehaviorTree.CancelRunning( _runtimeData );
        }

        private void PrepareBehaviorComponents( ITreeRuntimeData _runtimeData )
        {
            // Runtime data of any other type casts to null, which then reaches both components the
            // same way as an unbind.
            NpcRuntimeData runtimeData = _runtimeData as NpcRuntimeData;
            m_cachedNpcDelegateHolder.Knowledge.Prepare( runtimeData );
            m_cachedNpcDelegateHolder.ActionsConditions.Prepare( runtimeData );
        }

        private void ResetBehaviorComponents()
        {
            m_cachedNpcDelegateHolder.Knowledge.Prepare( null );
            m_cachedNpcDelegateHolder.ActionsConditions.Prepare( null );
        }
        #endregion

        #region public methods

        public NpcDelegateHolder NpcDelegateHolder
        {
            get
            {
                return m_cachedNpcDelegateHolder;
            }
        }
        #endregion

        #region private/protected vars

        private NpcDelegateHolder m_cachedNpcDelegateHolder = null;
        #endregion
    }
}
