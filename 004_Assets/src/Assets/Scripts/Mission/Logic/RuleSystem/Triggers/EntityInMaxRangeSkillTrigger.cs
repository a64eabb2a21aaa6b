/*
 * Skill trigger that is active when the target lies within a maximum range. The distance is
 * measured straight or along the nav mesh by the base class. The protected constructor lets
 * subclasses supply their own trigger type, and the public one uses EntityInMaxRange.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class EntityInMaxRangeSkillTrigger<T, TPayload> : EntityInRangeSkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier, IGameEntity
        where TPayload : ISkillPayload
    {
        private readonly EntityInRange.RangeGetter<T> m_MaxRangeGetter;

        protected EntityInMaxRangeSkillTrigger(ETriggerType _triggerType, IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, int _layerMask, bool _planeDistance, EntityInRange.RangeGetter<T> _maxRangeGetter)
            : base(_triggerType, _owner, _frequency, _categories, _targetSource, _layerMask, _planeDistance)
        {
            m_MaxRangeGetter = _maxRangeGetter;
        }

        public EntityInMaxRangeSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, int _layerMask, bool _planeDistance, EntityInRange.RangeGetter<T> _maxRangeGetter)
            : this(ETriggerType.EntityInMaxRange, _owner, _frequency, _categories, _targetSource, _layerMask, _planeDistance, _maxRangeGetter)
        {
        }

        /// <summary>
        /// Always reports TargetNotInRange as the reason for unavailability.
        /// </summary>
        public override ESkillAvailabilityFlags GetAvailabilityFlags(IRulesCarrier _entity)
        {
            return ESkillAvailabilityFlags.TargetNotInRange;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            var sqrDistance = ComputeSqrDistance(_entity);
            // float.MaxValue from ComputeSqrDistance signals that there is no complete nav path,
            // and that counts as out of range.
            if (sqrDistance == float.MaxValue)
            {
                return false;
            }

            var maxRange = m_MaxRangeGetter(_entity, TargetEntityId, _stats);
            // A max range of float.MaxValue means unlimited, so any target with a measurable
            // distance passes.
            if (maxRange == float.MaxValue)
            {
                return true;
            }

            // Squared values are compared to avoid a square root. For example, range 5 and
            // distance 4 give 16 <= 25, so the trigger is active.
            return sqrDistance <= maxRange * maxRange;
        }
    }
}
