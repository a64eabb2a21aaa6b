/*
 * Applies buffs produced by a generator to the target entity and returns one wrapper instance
 * holding a child instance per buff. The static Apply is shared with BuffSkillEffect, so both
 * effects add and track buffs the same way. Each child instance removes its buff on Abort. On
 * Update it removes the buff early when an activity predicate is given and that predicate fails
 * for the target.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class BuffEffect<T> : TargetEffectBase<T>
        where T : IRulesCarrier
    {
        private readonly IBuffGenerator m_BuffGenerator;
        private readonly Predicate<IBuffsCarrier> m_ActivityPredicate;

        public BuffEffect( IRule _owner, IBuffGenerator _buffGenerator, ETargetSource _targetSource )
            : this( _owner, _buffGenerator, _targetSource, null )
        {}

        public BuffEffect( IRule _owner, IBuffGenerator _buffGenerator, ETargetSource _targetSource, Predicate<IBuffsCarrier> _activityPredicate )
            : base( EEffectType.Buff, _owner, _targetSource )
        {
            m_BuffGenerator = _buffGenerator;
            m_ActivityPredicate = _activityPredicate;
        }

        /// <summary>
        /// Scratch list reused by every call to the static Apply. Because it is static in a generic
        /// class, each closed BuffEffect&lt;T&gt; has its own list.
        /// </summary>
        private static readonly BBList<IBuff> s_BuffList = new BBList<IBuff>();
        protected override IEffectInstance Apply( T _entity, IBuffedStatsCollectionHandle _stats )
        {
            base.Apply( _entity, _stats );

            return Apply( _entity, this, TargetEntity, m_BuffGenerator, m_ActivityPredicate );
        }

        public IBuffsCarrier TargetEntity 
        { 
            get { return TargetEntityId.GetEntity<IBuffsCarrier>(); } 
        }

        public static IEffectInstance Apply( 
            IRulesCarrier _rulesCarrier, IEffect _effect,
            IBuffsCarrier _targetEntity, IBuffGenerator _buffGenerator, 
            Predicate<IBuffsCarrier> _activityPredicate )
        {
            WrapperEffectInstance instance = new WrapperEffectInstance( _effect );
            // The generator fills s_BuffList. Each buff in it is added to the target and paired
            // with a child instance that can later remove it.
            _buffGenerator.MakeBuffs(s_BuffList, _rulesCarrier, _targetEntity);
            for( int i = 0; i < s_BuffList.Count; i++ )
            {
                _targetEntity.Buffs.AddBuff( s_BuffList[i] );
                instance.WrappedEffectInstances.Add(
                    new EffectInstance(_effect, _targetEntity, s_BuffList[i], _activityPredicate));
            }

            return instance;
        }

        public class EffectInstance : EffectInstanceBase
        {
            private readonly IBuffsCarrier m_TargetEntity;
            private readonly IBuff m_Buff;
            private readonly Predicate<IBuffsCarrier> m_activityPredicate;

            public EffectInstance( IEffect _effect, IBuffsCarrier _targetEntity, IBuff _buff, Predicate<IBuffsCarrier>_activityPredicate )
                : base( _effect )
            {
                m_TargetEntity = _targetEntity;
                m_Buff = _buff;
                m_activityPredicate = _activityPredicate;
            }

            /// <summary>
            /// A null predicate never stops the buff early. The result is the buff's running state
            /// after any removal, so a stopped buff ends the instance.
            /// </summary>
            public override bool Update( IRulesCarrier _entity )
            {
                if( m_Buff.IsRunning && m_activityPredicate != null && 
                    !m_activityPredicate( m_TargetEntity ) )
                {
                    Abort( _entity );
                }

                return m_Buff.IsRunning;
            }

            public override void Abort( IRulesCarrier _entity )
            {
                m_TargetEntity.Buffs.RemoveBuff( m_Buff );
            }
        }
    }
}
