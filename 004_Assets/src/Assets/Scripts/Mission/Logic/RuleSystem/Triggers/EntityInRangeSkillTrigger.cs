/*
 * Skill trigger that is active when the target's distance lies between a minimum and a maximum
 * range, inclusive at both ends.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class EntityInRangeSkillTrigger<T, TPayload> : EntityInRangeSkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier, IGameEntity
        where TPayload : ISkillPayload
    {
        private readonly EntityInRange.RangeGetter<T> m_MaxRangeGetter;
        private readonly EntityInRange.RangeGetter<T> m_MinRangeGetter;

        public EntityInRangeSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, int _layerMask, bool _planeDistance, EntityInRange.RangeGetter<T> _maxRangeGetter, EntityInRange.RangeGetter<T> _minRangeGetter)
            : base(ETriggerType.EntityInRange, _owner, _frequency, _categories, _targetSource, _layerMask, _planeDistance)
        {
            m_MaxRangeGetter = _maxRangeGetter;
            m_MinRangeGetter = _minRangeGetter;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            var sqrDistance = ComputeSqrDistance(_entity);
            // No complete nav path means inactive, as in the max-range trigger.
            if (sqrDistance == float.MaxValue)
            {
                return false;
            }

            var maxRange = m_MaxRangeGetter(_entity, TargetEntityId, _stats);
            // A max range of float.MaxValue turns the upper bound off. The min getter is never
            // called when this check fails.
            if (maxRange != float.MaxValue && sqrDistance > maxRange * maxRange)
            {
                return false;
            }

            var minRange = m_MinRangeGetter(_entity, TargetEntityId, _stats);
            // Unlike the upper bound, a min range of float.MaxValue makes the trigger inactive
            // instead of turning the check off. For example, min 2, max 5 and distance 4 give 16
            // within [4, 25], so the trigger is active.
            if (minRange == float.MaxValue || sqrDistance < minRange * minRange)
            {
                return false;
            }
            return true;
        }
    }
}
