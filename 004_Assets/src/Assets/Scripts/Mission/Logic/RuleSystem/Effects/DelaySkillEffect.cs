/*
 * Defers a list of wrapped effects until a condition delegate returns true, checking it on every
 * tick. Apply clones the template wrapper and binds the entity, payload and stat values to the
 * clone, then hands it to a DelayEffectInstance. While inactive, the instance re-evaluates the
 * condition against a freshly applied stats handle; on success it applies the wrapped effects and
 * from then on defers to WrapperEffectInstance.Update. The instance is its own result, so callers
 * read AllowsSkipCooldown from it after it ends or is aborted.
 */
using SharedBaseLib.Core;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class DelaySkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier, ISuperBuffsStatsCarrier
        where TPayload : ISkillPayload
    {
        #region Nested types

        /// <summary>
        /// Called once per tick while the instance is waiting; returning true releases the wrapped
        /// effects, with _targetEntityId and _payload taken from the Apply that created the
        /// instance.
        /// </summary>
        public delegate bool DelayCondition(IEffect _effect, T _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, TPayload _payload);

        #endregion


        private readonly DelayCondition m_condition;
        /// <summary>
        /// Template holding the wrapped effects; it is never bound to an entity itself, only its
        /// clones are.
        /// </summary>
        private readonly SkillEffectsWrapper m_wrapper;
        private readonly bool m_AllowsSkipCooldown;  // true only if configured AND not used up for the current round

        // constructor
        public DelaySkillEffect(IRule _owner, ETargetSource _targetSource, DelayCondition _condition, bool _allowsSkipCooldown, BBList<IEffect> _effects)
            : base(EEffectType.WrappedDelayEffects, _owner, _targetSource)
        {
            m_condition = _condition;
            m_wrapper = new SkillEffectsWrapper(_effects);
            m_AllowsSkipCooldown = _allowsSkipCooldown;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            // Each application works on its own clone, so binding Entity, Payload and
            // StatValueCollection here does not overwrite the template shared by every application
            // of this effect.
            SkillEffectsWrapper wrapper = Engine.Helpers.Cast<SkillEffectsWrapper>(m_wrapper.Clone());
            wrapper.Entity = _entity;
            wrapper.Payload = Payload;
            wrapper.StatValueCollection = _stats.StatValueCollection;

            return new DelayEffectInstance(this, TargetEntityId, m_condition, wrapper, m_AllowsSkipCooldown);
        }


        #region Nested type: DelayEffectInstance

        protected class DelayEffectInstance : WrapperEffectInstance, IEffectInstaceResult, ISkillEffectInstanceResult
        {
            private readonly DelayCondition m_condition;
            private readonly SkillEffectsWrapper m_wrapper;
            private readonly EntityId m_targetEntityId;
            private bool m_active;
            private bool m_AllowsSkipCooldown;  // true only if configured AND not used up for the current round

            // constructor
            public DelayEffectInstance(IEffect _effect, EntityId _targetEntityId, DelayCondition _condition, SkillEffectsWrapper _wrapper, bool _allowsSkipCooldown)
                : base(_effect)
            {
                m_targetEntityId = _targetEntityId;
                m_condition = _condition;
                m_wrapper = _wrapper;
                m_active = false;
                m_AllowsSkipCooldown = _allowsSkipCooldown;
            }

            public override bool Update(IRulesCarrier _entity)
            {
                T entity = Engine.Helpers.Cast<T>(m_wrapper.Entity);

                if (!m_active)
                {
                    // The stats are re-applied on every check so the condition sees current
                    // values, and the handle is disposed before the wrapped effects run on the
                    // next tick.
                    using (IBuffedStatsCollectionHandle stats = m_wrapper.StatValueCollection.Apply(entity))
                    {
                        if (m_condition(Effect, entity, stats, m_targetEntityId, (TPayload)m_wrapper.Payload))
                        {
                            m_wrapper.ApplyEffects(WrappedEffectInstances);
                            m_active = true;
                            // On the tick the wrapped effects are applied, this returns true so the
                            // instance keeps running; the wrapped instances are updated from the next tick.
                            return true;
                        }
                    }
                }
                // While still waiting this returns true, keeping the instance alive; once active,
                // the lifetime is decided by the wrapped instances through the base update.
                return !m_active || base.Update(_entity);
            }

            public override void Abort(IRulesCarrier _entity)
            {
                // Aborting after the wrapped effects were applied clears the flag, while aborting
                // during the wait keeps it: configured true and aborted while waiting gives true,
                // aborted after activation gives false.
                m_AllowsSkipCooldown &= !m_active;
                base.Abort(_entity);
            }

            public override IEffectInstaceResult Result
            {
                // Returning itself lets callers cast the result to ISkillEffectInstanceResult and
                // read AllowsSkipCooldown.
                get { return this; }
            }
            public bool AllowsSkipCooldown
            {
                get { return m_AllowsSkipCooldown; }
            }
        }

        #endregion
    }
}
