/*
 * Base class for skill effects that spread their wrapped effects over a short time. Apply clones a
 * prototype SkillEffectsWrapper, binds the clone to the applying entity and its stat collection,
 * and asks the subclass for an instance aimed at the entity that TargetEntityId names. On each
 * Update, that instance advances progress by frame time divided by the duration, capped at 1. It
 * then lets the subclass fill m_targetList, applies the wrapped effects with each newly seen
 * target as the payload, and calls the subclass hook for that target. The exclude list ensures
 * each target is hit at most once per instance.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public abstract class SweepSkillEffectWrapperBase<T, TPayload, TTargetType> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
        where TTargetType : class, IEntity
    {
        public delegate void SweepCallback(TTargetType _entity, float _progress, BBList<EntityId> _targetIds);

        private readonly SkillEffectsWrapper m_wrapperPrototype;
        private readonly float m_duration;

        protected SweepSkillEffectWrapperBase(IRule _owner, ETargetSource _targetSource, BBList<IEffect> _effects, float _duration) : base(EEffectType.SweepWrapper, _owner, _targetSource)
        {
            // Wrapped effects are filtered by RulesHelper.CategoryMatchingEffectPredicate. Each
            // Apply binds a clone of this prototype, not the prototype itself.
            m_wrapperPrototype = new SkillEffectsWrapper(_effects, RulesHelper.CategoryMatchingEffectPredicate);
            m_duration = _duration;
        }

        protected abstract IEffectInstance CreateEffectInstance(TTargetType _entity, SkillEffectsWrapper _wrapper);

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            SkillEffectsWrapper wrapper = (SkillEffectsWrapper)m_wrapperPrototype.Clone();
            wrapper.Entity = _entity;
            wrapper.StatValueCollection = _stats.StatValueCollection;

            // The instance acts on the entity named by TargetEntityId, which can differ from the
            // applying _entity that the wrapper is bound to.
            return CreateEffectInstance(TargetEntityId.GetEntity<TTargetType>(), wrapper);
        }

        protected abstract class SweepEffectInstanceBase : EffectInstanceBase
        {
            protected readonly SkillEffectsWrapper m_wrapper;
            protected readonly TTargetType m_entity;
            protected readonly BBList<EntityId> m_targetList = new BBList<EntityId>();
            private readonly BBList<EntityId> m_excludeList = new BBList<EntityId>();
            protected float m_progress;

            protected SweepEffectInstanceBase(IEffect _effect, TTargetType _entity, SkillEffectsWrapper _wrapper) : base(_effect)
            {
                m_entity = _entity;
                m_wrapper = _wrapper;
            }

            /// <summary>
            /// Scratch list shared by all sweep instances of a given closed generic type. It is
            /// cleared before each target's effects are applied, and the instances it collects are
            /// not kept.
            /// </summary>
            private static readonly BBList<IEffectInstance> s_effectInstances = new BBList<IEffectInstance>();
            public override bool Update(IRulesCarrier _entity)
            {
                // The update that brings progress to 1 still processes hits and returns true.
                // Completion is reported as false on the following call.
                if (m_progress >= 1.0f)
                    return false;

                var owner = Effect.Cast<SweepSkillEffectWrapperBase<T, TPayload, TTargetType>>();
                // Example: with a duration of 0.1 and a deltaTime of 0.02, progress grows by 0.2
                // per update and reaches 1 after five updates. A zero duration with positive frame
                // time produces infinity, which the Min below turns into 1.
                m_progress += Timer.Instance.deltaTime / owner.m_duration;
                m_progress = Mathf.Min(m_progress, 1.0f);

                // The target list only holds candidates from the current update. Hits from earlier
                // updates are remembered in m_excludeList.
                m_targetList.ClearIfNotEmpty();
                OnSweepUpdate();

                for (int i = 0; i < m_targetList.Count; i++)
                {
                    if (m_excludeList.Contains(m_targetList[i]))
                        continue;

                    m_excludeList.Add(m_targetList[i]);

                    // Each target becomes the wrapper's payload before ApplyEffects runs, so the
                    // wrapped effects act on that one target.
                    m_wrapper.Payload = new EntityIdSkillPayload(m_targetList[i]);
                    s_effectInstances.ClearIfNotEmpty();
                    m_wrapper.ApplyEffects(s_effectInstances);

                    OnSweepHitPostEffect(m_targetList[i]);
                }

                return true;
            }

            public override void Abort(IRulesCarrier _entity)
            {
            }

            protected abstract void OnSweepUpdate();
            protected abstract void OnSweepHitPostEffect(EntityId _targetId);
        }
    }
}
