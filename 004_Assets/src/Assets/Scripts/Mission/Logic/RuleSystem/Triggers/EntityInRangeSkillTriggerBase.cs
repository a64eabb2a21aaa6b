/*
 * Shared distance machinery for range-based skill triggers. EntityInRange defines the range-getter
 * delegate that subclasses take, and a factory that reads a range from buffed stats. The abstract
 * base requires a valid target id and offers ComputeSqrDistance. That method returns a squared
 * straight-line distance when the layer mask is 0 and the squared nav-mesh path length otherwise,
 * with float.MaxValue meaning no complete path.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SharedBaseLib.System;

using SolraDor.Utils.Extensions;

using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public static class EntityInRange
    {
        public static RangeGetter<T> GetRangeFromStats<T>(EStatType _statType) where T : ISkillsCarrier, IGameEntity
        {
            // The lambda ignores the entity and the target and returns the named float stat from
            // the buffed stats passed to each check.
            return (_entity, _targetId, _stats) => _stats.Get_float(_statType);
        }

        public delegate float RangeGetter<T>(T _entity, EntityId _targetEntityId, IBuffedStatsCollectionHandle _stats) where T : ISkillsCarrier, IGameEntity;
    }

    public abstract class EntityInRangeSkillTriggerBase<T, TPayload> : CategorySkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier, IGameEntity
        where TPayload : ISkillPayload
    {
        private readonly int m_LayerMask;
        private readonly bool m_PlaneDistance;
        /// <summary>
        /// A single static path object is shared by all instances of each closed generic type and
        /// is overwritten on every nav-mesh call.
        /// </summary>
        private static readonly NavMeshPath s_Path = new NavMeshPath();

        protected EntityInRangeSkillTriggerBase(ETriggerType _type, IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource, int _layerMask, bool _planeDistance)
            : base(_type, _owner, _frequency, _categoryFlags, _targetSource)
        {
            m_LayerMask = _layerMask;
            m_PlaneDistance = _planeDistance;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // This guarantees a valid target id before subclasses call ComputeSqrDistance.
            return base.IsActive(_entity, _stats)
                && TargetEntityId.IsValid;
        }

        protected float ComputeSqrDistance(IGameEntity _entity)
        {
            // The target is resolved with GetEntity as an IGameObjectEntity, which relies on the
            // validity check in IsActive.
            var targetPosition = TargetEntityId.GetEntity<IGameObjectEntity>().Position;
            float sqrDistance;
            if (m_LayerMask == 0)
            {
                // With a zero layer mask, _planeDistance selects LengthXZSquared instead of the
                // full sqrMagnitude.
                sqrDistance = m_PlaneDistance ? (_entity.Position - targetPosition).LengthXZSquared() : (_entity.Position - targetPosition).sqrMagnitude;
            }
            else
            {
                NavMesh.CalculatePath(_entity.Position, targetPosition, m_LayerMask, s_Path);
                if (s_Path.status == NavMeshPathStatus.PathComplete)
                {
                    float pathLength = s_Path.CalculateLength();
                    // The path length is squared so that callers compare both modes against
                    // squared ranges in the same way.
                    sqrDistance = pathLength * pathLength;
                }
                else
                {
                    // A partial or invalid path returns float.MaxValue as a sentinel, and each
                    // subclass decides whether that means in or out of range.
                    sqrDistance = float.MaxValue;
                }
            }
            return sqrDistance;
        }
    }
}
