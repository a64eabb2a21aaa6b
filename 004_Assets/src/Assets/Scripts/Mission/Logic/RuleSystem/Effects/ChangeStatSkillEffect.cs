/*
 * Overwrites one stat of the target with a value computed from its current value, and restores it
 * through a second computation when the effect ends. Apply runs the value modifier on the target's
 * stat and copies the result into it. The returned instance keeps only the target id, so it looks
 * the entity and stat up again when it ends. The instance ends on the first Update where the
 * activity predicate is missing or false, and Abort applies the abort modifier at most once.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class ChangeStatSkillEffect<T, TPayload, TValueWrapperType> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
        where TValueWrapperType : class, IStatValueWrapper, new()
    {
        private readonly EStatType m_StatType;
        private readonly Func<IReadonlyStatValue, TValueWrapperType> m_ValueModifier;
        private readonly Func<IReadonlyStatValue, TValueWrapperType> m_ValueAbortModifier;
        private readonly Predicate<IEntity> m_activityPredicate;

        public ChangeStatSkillEffect( IRule _owner, ETargetSource _targetSource, EStatType _statType,
            Func<IReadonlyStatValue, TValueWrapperType> _valueModifier,
            Func<IReadonlyStatValue, TValueWrapperType> _abortModifier, 
            Predicate<IEntity> _activityPredicate)
            : base( EEffectType.ChangeTargetStats, _owner, _targetSource )
        {
            m_StatType = _statType;
            m_ValueModifier = _valueModifier;
            m_ValueAbortModifier = _abortModifier;
            m_activityPredicate = _activityPredicate;
        }

        protected override IEffectInstance Apply( T _entity, IBuffedStatsCollectionHandle _stats )
        {
            base.Apply( _entity, _stats );

            EntityStats entityStats = TargetEntityId.GetEntity<IEntity>().EntityStats;
            var statValue = entityStats.GetStatValue( m_StatType );
            var modifier = m_ValueModifier( statValue );
            statValue.CopyFrom( modifier );
            // The instance stores the target id rather than the entity. The abort modifier, not
            // the original value, decides what the stat returns to.
            return new EffectInstance( this, TargetEntityId, m_StatType, m_ValueAbortModifier, m_activityPredicate);
        }

        public class EffectInstance : EffectInstanceBase
        {
            private bool m_Aborted;
            private readonly EntityId m_TargetId;
            private readonly EStatType m_StatType;
            private readonly Func<IReadonlyStatValue, TValueWrapperType> m_ValueAbortModifier;
            private readonly Predicate<IEntity> m_activityPredicate;

            public EffectInstance( IEffect _effect, EntityId _entityId, EStatType _statType, 
                Func<IReadonlyStatValue, TValueWrapperType> _abortModifier,
                Predicate<IEntity> _activityPredicate)
                : base( _effect )
            {
                m_TargetId = _entityId;
                m_StatType = _statType;
                m_ValueAbortModifier = _abortModifier;
                m_activityPredicate = _activityPredicate;
            }

            public override bool Update( IRulesCarrier _entity )
            {
                // With no predicate given, the first Update reverts the stat and ends the
                // instance.
                if (m_activityPredicate == null || !m_activityPredicate(m_TargetId.Entity))
                {
                    Abort( _entity );
                    return false;
                }

                return true;
            }

            public override void Abort( IRulesCarrier _entity )
            {
                // The flag stops a second call, such as an explicit Abort after Update has already
                // aborted, from applying the abort modifier twice.
                if (!m_Aborted)
                {
                    EntityStats entityStats = m_TargetId.GetEntity<IEntity>().EntityStats;
                    IStatValue value = entityStats.GetStatValue( m_StatType );
                    // The abort modifier sees the stat's value at abort time, which may differ
                    // from what Apply wrote.
                    IStatValueWrapper modifier = m_ValueAbortModifier( value );
                    value.CopyFrom( modifier );

                    m_Aborted = true;
                }
            }
        }
    }
}
