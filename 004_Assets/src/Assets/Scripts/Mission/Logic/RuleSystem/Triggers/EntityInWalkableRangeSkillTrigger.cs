/*
 * Max-range skill trigger that measures distance along walkable nav-mesh layers with a fixed, very
 * large maximum range.
 */
using System;

using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

using SharedBaseLib.System;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class EntityInWalkableRangeSkillTrigger<T, TPayload> : EntityInMaxRangeSkillTrigger<T, TPayload>
        where T : ISkillsCarrier, IGameEntity
        where TPayload : ISkillPayload
    {
        public EntityInWalkableRangeSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource)
            : base(ETriggerType.EntityInWalkableRange, _owner, _frequency, _categories, _targetSource, NavMeshLayers.WalkableLayerMaskPreset, false, MaxRangeGetter)
        {
        }

        /// <summary>
        /// The range is sqrt(float.MaxValue), not float.MaxValue, so the parent's unlimited
        /// shortcut is skipped. Its square lies near float.MaxValue, so nearly any complete path
        /// length passes the squared comparison.
        /// </summary>
        private static float s_MaxRangeSqrt = (float)Math.Sqrt(float.MaxValue);
        
        private static float MaxRangeGetter(T _entity, EntityId _targetEntityId, IBuffedStatsCollectionHandle _stats)
        {
            return s_MaxRangeSqrt;
        }
    }
}
