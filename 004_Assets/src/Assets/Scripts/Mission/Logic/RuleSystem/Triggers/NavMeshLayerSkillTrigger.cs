/*
 * Passes when the carrier's sampled nav mesh area shares at least one bit with a layer mask given
 * at construction. The target only has to exist, because the position that gets sampled is the
 * carrier's own.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    /// <summary>
    /// Triggers when the carrier entitys' position lies within a given nav mesh layer.
    /// The nav mesh layer is specified via a layer mask
    /// </summary>
    public class NavMeshLayerSkillTrigger<T, TPayload> : CategorySkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier, IGameEntity
        where TPayload : ISkillPayload
    {
        private readonly int m_LayerMask;

        #region Constructors (1) 

        public NavMeshLayerSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource, int _layerMask)
            : base(ETriggerType.NavMeshLayer, _owner, _frequency, _categoryFlags, _targetSource)
        {
            m_LayerMask = _layerMask;
        }

        #endregion Constructors 

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            if (TargetEntityId.TryGetEntity<IGameEntity>() == null)
            {
                return false;
            }

            NavMeshHit startNavMeshHit;
            // The sample uses the agent's own area mask and no distance limit, and a false result
            // from SamplePathPosition makes the trigger inactive.
            if (!_entity.UnityComponentCache.NavMeshAgent.SamplePathPosition(
                _entity.UnityComponentCache.NavMeshAgent.areaMask,
                float.MaxValue,
                out startNavMeshHit))
            {
                return false;
            }

            // Any shared bit is enough: a hit mask of 0b0100 against a layer mask of 0b0110 gives
            // 0b0100, so the trigger passes, while a layer mask of 0 never passes.
            return (startNavMeshHit.mask & m_LayerMask) != 0;
        }
    }
}
