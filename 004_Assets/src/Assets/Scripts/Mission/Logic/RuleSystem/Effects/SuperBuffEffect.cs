/*
 * Adds super buffs to a target entity. A buff generator fills a shared list, and each buff is
 * registered on the target's SuperBuffStats under a rule definition id. Each buff is also wrapped
 * in an EffectInstance that reports itself active while the buff is running. An optional activity
 * predicate is checked on each update, and when it fails the instance removes its buff. The public
 * static Apply does the same work from explicit arguments, so it does not need this effect's
 * fields.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class SuperBuffEffect<T> : TargetEffectBase<T> where T : IRulesCarrier
    {
        private readonly IBuffGenerator m_BuffGenerator;
        /// <summary>
        /// Used together with the buff object as the key when adding and removing super buffs.
        /// </summary>
        private readonly int m_RuleDefinitionId;
        /// <summary>
        /// Null means no activity check: the buff lasts for as long as it runs.
        /// </summary>
        private readonly Predicate<ISuperBuffsStatsCarrier> m_ActivityPredicate;

        /// <summary>
        /// Chains to the main constructor with no activity predicate.
        /// </summary>
        public SuperBuffEffect(IRule _owner, ETargetSource _targetSource, IBuffGenerator _buffGenerator, int _ruleDefinitionId) : this(_owner, _targetSource, _buffGenerator, _ruleDefinitionId, null)
        {
        }

        public SuperBuffEffect(IRule _owner, ETargetSource _targetSource, IBuffGenerator _buffGenerator, int _ruleDefinitionId, Predicate<ISuperBuffsStatsCarrier> _activityPredicate) : base(EEffectType.SuperBuff, _owner, _targetSource)
        {
            m_BuffGenerator = _buffGenerator;
            m_RuleDefinitionId = _ruleDefinitionId;
            m_ActivityPredicate = _activityPredicate;
        }

        public ISuperBuffsStatsCarrier TargetEntity
        {
            // Resolved again from TargetEntityId on every access.
            get { return TargetEntityId.GetEntity<ISuperBuffsStatsCarrier>(); }
        }

        /// <summary>
        /// This static list is shared by every instance of the same closed generic type. It is read
        /// right after MakeBuffs fills it.
        /// </summary>
        private static readonly BBList<IBuff> s_BuffList = new BBList<IBuff>();
        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);
        
            // The target is resolved once here, and the instances keep the entity itself rather
            // than its id.
            return Apply(_entity, this, TargetEntity, m_BuffGenerator, m_RuleDefinitionId, m_ActivityPredicate);
        }

        public static IEffectInstance Apply( IRulesCarrier _rulesCarrier, IEffect _effect, ISuperBuffsStatsCarrier _targetEntity, IBuffGenerator _buffGenerator, int _ruleDefinitionId, Predicate<ISuperBuffsStatsCarrier> _activityPredicate )
        {
            var instance = new WrapperEffectInstance(_effect);

            // The buffs are generated from both the rules carrier and the target entity.
            _buffGenerator.MakeBuffs(s_BuffList, _rulesCarrier, _targetEntity);
        
            for (int i = 0; i < s_BuffList.Count; i++)
            {
                // The same buff object and rule definition id are given to the instance, so Abort
                // removes exactly what was added here.
                _targetEntity.SuperBuffStats.AddSuperBuff(s_BuffList[i], _ruleDefinitionId);
                instance.WrappedEffectInstances.Add(new EffectInstance(_effect, _targetEntity, s_BuffList[i], _ruleDefinitionId, _activityPredicate));
            }

            return instance;
        }

        public class EffectInstance : EffectInstanceBase
        {
            private readonly ISuperBuffsStatsCarrier m_TargetEntity;
            private readonly IBuff m_Buff;
            private readonly int m_RuleDefinitionId;
            private readonly Predicate<ISuperBuffsStatsCarrier> m_ActivityPredicate;

            public EffectInstance(IEffect _effect, ISuperBuffsStatsCarrier _targetEntity, IBuff _buff, int _ruleDefinitionId, Predicate<ISuperBuffsStatsCarrier> _activityPredicate) : base(_effect)
            {
                m_TargetEntity = _targetEntity;
                m_Buff = _buff;
                m_RuleDefinitionId = _ruleDefinitionId;
                m_ActivityPredicate = _activityPredicate;
            }

            /// <summary>
            /// Returning true keeps this instance active, in the same way as the waiting flag in
            /// the projectile effect's instance.
            /// </summary>
            public override bool Update(IRulesCarrier _entity)
            {
                // The predicate is only checked while the buff is running, and a null predicate
                // skips the check entirely.
                if (m_Buff.IsRunning && m_ActivityPredicate != null )
                {
                    if (!m_ActivityPredicate(m_TargetEntity))
                    {
                        // Abort removes the buff from the target's super buff stats. IsRunning is
                        // read again afterwards for the return value.
                        Abort(_entity);
                    }
                }
                return m_Buff.IsRunning;
            }

            public override void Abort(IRulesCarrier _entity)
            {
                // Removal uses the same buff and rule definition id that were used when the buff
                // was added.
                m_TargetEntity.SuperBuffStats.RemoveSuperBuff(m_Buff, m_RuleDefinitionId);
            }
        }
    }
}
