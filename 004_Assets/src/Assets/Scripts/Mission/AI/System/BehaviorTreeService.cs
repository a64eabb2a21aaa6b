/*
 * A singleton cache that creates behavior tree holders on demand, one per asset path, and delegate
 * holders, one per tree category. A request for an unseen path builds a holder for the given
 * category and stores it. It then initializes the holder with the category's delegate holder,
 * creating that on first use, so all tree holders of one category share one delegate holder. Clear
 * drops both caches.
 */
using Assets.Scripts.Crowd;
using Assets.Scripts.Mission.AI.Helper;
using SharedBaseLib.Core;

using SolraDor.Debug;
using SolraDor.Utils;
using Core = SharedBaseLib.Core;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.System
{
    public class BehaviorTreeService : Singleton<BehaviorTreeService>
    {
        /// <summary>
        /// Initial capacities for the two dictionaries: three categories and twenty tree assets.
        /// </summary>
        private const int MaxTreeCategoryCount = 3;
        private const int MaxTreeTypeCount = 20;

        private BBDictionary<string, IBehaviorTreeHolder> m_behaviorTrees;
        private BBDictionary<int, IDelegateHolder> m_delegateHolder;


        public BehaviorTreeService()
        {
            // The dictionaries exist only after Clear, so the constructor calls it before any
            // request can run.
            Clear();
        }

        public IBehaviorTreeHolder RequestBehaviorTreeHolder( string _assetPath, BehaviorTreeCategory _treeCategory )
        {
            Profiling.Start( "BehaviorTreeService::RequestBehaviorTreeHolder()" );

            IBehaviorTreeHolder treeHolder = null;
            // The cache key is the path alone. A later request with the same path but a different
            // category returns the holder built for the first category.
            if ( !m_behaviorTrees.TryGetValue( _assetPath, out treeHolder ) )
            {
                switch ( _treeCategory )
                {
                    case BehaviorTreeCategory.Npc:
                    {
                        Profiling.Start( "BehaviorTreeCategory.Npc" );
                        treeHolder = new NpcTreeHolder();
                        Profiling.Stop();
                        break;
                    }
                    case BehaviorTreeCategory.CombatParticipant:
                    {
                        Profiling.Start( "BehaviorTreeCategory.CombatParticipant" );
                        treeHolder = new CombatParticipantTreeHolder();
                        Profiling.Stop();
                        break;
                    }
                    case BehaviorTreeCategory.Crowd:
                    {
                        Profiling.Start( "BehaviorTreeCategory.Crowd" );
                        treeHolder = new CrowdTreeHolder();
                        Profiling.Stop();
                        break;
                    }
                    default:
                        break;
                }
                // The holder is stored before Init, so it is already in the cache while it
                // initializes.
                m_behaviorTrees[ _assetPath ] = treeHolder;
                // The tree holder is passed along so that a newly made Npc delegate holder can
                // reference it.
                treeHolder.Init( RequestDelegateHolder( _treeCategory, treeHolder ), _assetPath );
            }
            Profiling.Stop();

            return treeHolder;
        }

        public void Clear()
        {
            // The dictionaries are replaced rather than emptied. Holders handed out earlier are no
            // longer found, and later requests build new ones.
            m_behaviorTrees = new BBDictionary<string, IBehaviorTreeHolder>( MaxTreeTypeCount );
            m_delegateHolder = new BBDictionary<int, IDelegateHolder>( MaxTreeCategoryCount );
        }

        private IDelegateHolder RequestDelegateHolder( BehaviorTreeCategory _treeCategory, IBehaviorTreeHolder _treeHolder )
        {
            Profiling.Start( "BehaviorTreeService::RequestDelegateHolder()" );

            IDelegateHolder holder = null;
            // Keyed by the category's integer value; one holder per category is created here and
            // then reused.
            if ( !m_delegateHolder.TryGetValue( (int)_treeCategory, out holder ) )
            {
                switch ( _treeCategory )
                {
                    case BehaviorTreeCategory.Npc:
                    {
                        Profiling.Start( "BehaviorTreeCategory.Npc" );
                        // Only the first NpcTreeHolder to reach this point is given to the
                        // delegate holder. Later Npc tree holders for other paths get this same
                        // instance, still tied to that first holder.
                        holder = new NpcDelegateHolder( _treeHolder as NpcTreeHolder );
                        Profiling.Stop();
                        break;
                    }
                    case BehaviorTreeCategory.CombatParticipant:
                    {
                        Profiling.Start( "BehaviorTreeCategory.CombatParticipant" );
                        holder = new CombatParticipantDelegateHolder();
                        Profiling.Stop();
                        break;
                    }
                    case BehaviorTreeCategory.Crowd:
                    {
                        Profiling.Start( "BehaviorTreeCategory.Crowd" );
                        holder = new CrowdDelegateHolder();
                        Profiling.Stop();
                        break;
                    }
                    default:
                        break;
                }
                m_delegateHolder[ (int)_treeCategory ] = holder;
            }
            Profiling.Stop();

            return holder;
        }

        private bool CheckForSimilarFile( string _path )
        {
            foreach ( var key in m_behaviorTrees.Keys )
            {
                // Matches when either path is a suffix of the other. For example, a cached
                // "AI/Trees/Guard.asset" matches "Guard.asset" through the first test and
                // "Game/AI/Trees/Guard.asset" through the second.
                if ( key.EndsWith( _path ) )
                {
                    return true;
                }
                else if ( _path.EndsWith( key ) )
                {
                    return true;
                }
            }
            return false;
        }
    }
}
