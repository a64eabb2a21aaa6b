/*
 * Base class for skill effects that act on a list of targets. Apply runs the base Apply, clears
 * TargetEntityIds, and calls the configured collector with the applying entity, its stats, the
 * single computed target id and the typed payload. The collector writes the chosen ids into that
 * list. Subclasses call base.Apply first and then read TargetEntityIds.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using Assets.Scripts.Engine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public abstract class TargetCollectorSkillEffectBase<T, TPayload> : SkillEffectBase<T, TPayload>, IMultipleTargetsCarrier, IMultipleTargetsEffect
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        /// <summary>
        /// The collector returns nothing. It reports its results by adding ids to _targetEntityIds.
        /// </summary>
        public delegate void TargetCollector(T _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, TPayload _payload, BBList<EntityId> _targetEntityIds);

        private readonly TargetCollector m_TargetCollector;

        protected TargetCollectorSkillEffectBase(EEffectType _type, IRule _owner, ETargetSource _targetSource, TargetCollector _targetCollector) : base(_type, _owner, _targetSource)
        {
            m_TargetCollector = _targetCollector;
            TargetEntityIds = new BBList<EntityId>();
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance result = base.Apply(_entity, _stats);

            // Clearing first keeps targets from an earlier Apply from carrying over. It also
            // discards ids that MultipleTargetsSkillEffectsWrapper.PrepareEffect copied in, so
            // only the collector's output is used.
            TargetEntityIds.ClearIfNotEmpty();
            m_TargetCollector(_entity, _stats, TargetEntityId, TypedPayload, TargetEntityIds);

            return result;
        }

        public BBList<EntityId> TargetEntityIds { get; private set; }
    }
}
