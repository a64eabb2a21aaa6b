/*
 * Skill trigger that is active when the target is at least a minimum range away. The range getter
 * is evaluated before the distance is measured.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class EntityInMinRangeSkillTrigger<T, TPayload> : EntityInRangeSkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier, IGameEntity
        where TPayload: ISkillPayload
    {
        private readonly EntityInRange.RangeGetter<T> m_MinRangeGetter;

        public EntityInMinRangeSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, int _layerMask, bool _planeDistance, EntityInRange.RangeGetter<T> _minRangeGetter)
            : this(ETriggerType.EntityInMinRange, _owner, _frequency, _categories, _targetSource, _layerMask, _planeDistance, _minRangeGetter)
        {
        }

        protected EntityInMinRangeSkillTrigger(ETriggerType _triggerType, IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource, int _layerMask, bool _planeDistance, EntityInRange.RangeGetter<T> _minRangeGetter)
            : base(_triggerType, _owner, _frequency, _categories, _targetSource, _layerMask, _planeDistance)
        {
            m_MinRangeGetter = _minRangeGetter;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            var minRange = m_MinRangeGetter(_entity, TargetEntityId, _stats);
            // A min range of float.MaxValue makes the trigger inactive before any distance is
            // computed.
            if (minRange == float.MaxValue)
            {
                return false;
            }

            var sqrDistance = ComputeSqrDistance(_entity);
            // Unlike the max-range trigger, a target with no complete nav path counts as far
            // enough and activates the trigger.
            if (sqrDistance == float.MaxValue)
            {
                return true;
            }

            // For example, with min range 3, a distance of 2 gives 4 >= 9, which is false, so the
            // trigger is inactive. A distance of exactly 3 is active.
            return sqrDistance >= minRange * minRange;
        }
    }
}
