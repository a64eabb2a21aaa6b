using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    /// <summary>
    /// Triggers when the carrier entities' position is in the same nav mesh layer as the target entity's position (indicated by the skill payload)
    /// </summary>
    public class HasTargetsNavMeshLayerSkillTrigger<T, TPayload> : CategorySkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier, IGameEntity
        where TPayload : ISkillPayload
    {
        public HasTargetsNavMeshLayerSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource)
            : base(ETriggerType.HasTargetsNavMeshLayer, _owner, _frequency, _categoryFlags, _targetSource)
        {
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            // A target id that does not resolve to a game entity fails the trigger before any path
            // sampling.
            IGameEntity targetEntity = TargetEntityId.TryGetEntity<IGameEntity>();
            if (targetEntity == null)
            {
                return false;
            }

            NavMeshHit startNavMeshHit;
            // Sampling uses the agent's own area mask and an unbounded distance; a false result
            // fails the trigger.
            if (!_entity.UnityComponentCache.NavMeshAgent.SamplePathPosition(
                _entity.UnityComponentCache.NavMeshAgent.areaMask,
                float.MaxValue,
                out startNavMeshHit))
            {
                return false;
            }

            // The two hit masks must be equal for a pass, so different area sets fail even when
            // they overlap.
            NavMeshHit targetEndNavMeshHit;
            if (!targetEntity.UnityComponentCache.NavMeshAgent.SamplePathPosition(
                targetEntity.UnityComponentCache.NavMeshAgent.areaMask, float.MaxValue, out targetEndNavMeshHit))
            {
                return false;
            }

            // Expect: PASS if the end of the target entity's nav mesh path exists on the same nav mesh layer that the caster currently occupies
            return startNavMeshHit.mask == targetEndNavMeshHit.mask;
        }
    }
}
