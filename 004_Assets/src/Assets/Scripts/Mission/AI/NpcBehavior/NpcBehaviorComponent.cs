/*
 * Base for the NPC behavior-tree components. It holds the tree holder given at construction and
 * the per-NPC runtime data supplied later through Prepare, and exposes the character and the
 * shared knowledge container from them. NpcCharacter reads through NpcRuntimeData, so Prepare must
 * run before any query that touches the character.
 */
namespace Assets.Scripts.Mission.AI.NpcBehavior
{
    using Knowledge;
    using Logic.Entities;
    using Motion;
	using UnityEngine;

	public class NpcBehaviorComponent
    {
        protected NpcBehaviorComponent(NpcTreeHolder _npcTreeHolder)
        {
            NpcTreeHolder = _npcTreeHolder;
        }

        protected NpcTreeHolder NpcTreeHolder { get; private set; }
        
        protected NpcRuntimeData NpcRuntimeData { get; private set; }
        
        protected NpcCharacter NpcCharacter
        {
            get { return NpcRuntimeData.NpcCharacter; }
        }
        
        protected CharacterKnowledgeContainer Knowledge
        {
            get { return NpcTreeHolder.NpcDelegateHolder.Knowledge; }
        }
        
        public virtual void Prepare(NpcRuntimeData _runtimeData)
        {
            NpcRuntimeData = _runtimeData;
        }
        
        /// <summary>
        /// Bundles per-NPC objects created once in the constructor: a TargetApproacher and an empty
        /// NavMeshPath that path queries can refill instead of creating new ones.
        /// </summary>
        public class BaseRuntimeData
        {
            public BaseRuntimeData(NpcRuntimeData _npcRuntimeData)
            {
                NpcRuntimeData = _npcRuntimeData;
                TargetApproacher = new TargetApproacher();
                DummyPath = new NavMeshPath();
            }
            
            public NpcRuntimeData NpcRuntimeData { get; private set; }
            public TargetApproacher TargetApproacher { get; private set; }
            public NavMeshPath DummyPath { get; private set; }
        }
    }
}
