/*
 * Keeps NPC stats over immutable and mutable ranges. When mutable stats are initialised for an
 * NpcCharacter, it links the NPC to the patrol of its parent formation, if there is one, and sets
 * the animator id, the bomb flag and the flee source to their initial values. The carrier must be
 * non-null.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using System.Diagnostics.CodeAnalysis;
    using UnityEngine;
    using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

    public class NpcStatsHelper : GenericStatsHelper.StatsHelper<NpcStatsHelper>
    {
        /// <summary>
        /// -1 marks an NPC that has no animator NPC id assigned yet.
        /// </summary>
        private const int InvalidAnimatorNpcId = -1;
        public NpcStatsHelper()
            : base(new StatTypes.StatsRange(StatTypes.EStatType.__Start_Immutable_Npc, StatTypes.EStatType.__End_Immutable_Npc)
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Npc, StatTypes.EStatType.__End_Mutable_Npc)
                  , new StatTypes.StatsRange())
        {
        }

        public override void InitializeMutable(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier)
        {
            base.InitializeMutable(_stats, _instanceCarrier);

            // Entities that are not NpcCharacter get only the base initialisation.
            if(_instanceCarrier.GameEntity is NpcCharacter)
            {
                // A formation's member has its MissionNpcFormation (whose entity is a Patrol) on the parent; a mission's
                // own NPC spawn is its parent and carries none.
                MissionNpcFormation formation = _instanceCarrier.GameEntity.GameObjectParent != null ? _instanceCarrier.GameEntity.GameObjectParent.GetComponent<MissionNpcFormation>() : null;
                if (formation != null)
                {
                    // GetEntity<Patrol>() requires the formation's entity to be a Patrol; its id
                    // is stored so that the NPC can find its patrol.
                    EntityId patrolId = formation.EntityID.GetEntity<Patrol>().Id;
                    _stats.Set_EntityId(StatTypes.EStatType.Npc_PatrolId, patrolId);
                }
                _stats.Set_int(StatTypes.EStatType.Npc_AnimatorNpcId, InvalidAnimatorNpcId);
                _stats.Set_bool(StatTypes.EStatType.Npc_DidSeeBombExplosion, false);
                // Each component is float.MaxValue, so this starting value cannot coincide with
                // any real position.
                _stats.Set_Vector3(StatTypes.EStatType.Npc_FleeSourcePosition, new Vector3(float.MaxValue, float.MaxValue, float.MaxValue));
            }
        }
    }
}
