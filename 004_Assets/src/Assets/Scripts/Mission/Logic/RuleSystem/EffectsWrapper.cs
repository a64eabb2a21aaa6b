/*
 * Holds a list of effects and applies them as a group to Entity, using StatValueCollection.
 * ApplyEffects opens one stat handle for the entity. For each effect in list order, it resets and
 * prepares the effect, skips it if the wrapper predicate or the effect's own predicate rejects it,
 * and otherwise applies it. Non-null instances go into an optional list. Clone creates a new
 * wrapper that shares the same effect list and predicate.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem
{
    public class EffectsWrapper : ICloneable
    {
        protected readonly Predicate<IEffect, IRulesCarrier> m_EffectsPredicate;
        protected readonly BBList<IEffect> m_Effects;

        /// <summary>
        /// When no predicate is given, the default is RulesHelper.CategoryMatchingEffectPredicate.
        /// </summary>
        public EffectsWrapper(BBList<IEffect> _effects) : this(_effects, RulesHelper.CategoryMatchingEffectPredicate)
        {
        }

        public EffectsWrapper(BBList<IEffect> _effects, Predicate<IEffect, IRulesCarrier> _predicate)
            : this(_effects, _predicate, null, null)
        {
        }

        protected EffectsWrapper(BBList<IEffect> _effects, Predicate<IEffect, IRulesCarrier> _predicate, IRulesCarrier _entity,
                                 BuffedReadonlyStatValueCollection _statValueCollection)
        {
            Entity = _entity;
            StatValueCollection = _statValueCollection;
            m_Effects = _effects;
            m_EffectsPredicate = _predicate;
        }

        public void ApplyEffects(BBList<IEffectInstance> _effectInstances = null)
        {
            // The "as" cast passes null when Entity is not an ISuperBuffsStatsCarrier. The handle
            // is disposed only after every effect has been processed.
            using (var owner = StatValueCollection.Apply(Entity as ISuperBuffsStatsCarrier))
            {
                IEffectInstance instance = null;

                for (int i = 0; i < m_Effects.Count; i++)
                {
                    // Reset and Prepare run even for effects the predicates then skip. The
                    // predicates are checked after preparation, so they can see the freshly
                    // computed state.
                    m_Effects[i].Reset();
                    PrepareEffect(m_Effects[i]);

                    if (m_EffectsPredicate != null && !m_EffectsPredicate(m_Effects[i], Entity))
                        continue;
                    if (m_Effects[i].Predicate != null && !m_Effects[i].Predicate(m_Effects[i], Entity))
                        continue;

                    instance = m_Effects[i].Apply(Entity, owner);

                    // Passing no list still applies every accepted effect. The instances are
                    // simply dropped.
                    if (_effectInstances != null && instance != null)
                        _effectInstances.Add(instance);
                }
            }
        }

        protected virtual void PrepareEffect(IEffect _effect)
        {
            _effect.Prepare(Entity);
        }

        public IRulesCarrier Entity { get; set; }
        public BuffedReadonlyStatValueCollection StatValueCollection { get; set; }

        /// <summary>
        /// The clone shares the same effect objects. Reset and Prepare on one wrapper's run
        /// therefore affect the effects seen by all clones.
        /// </summary>
        public virtual object Clone()
        {
            return new EffectsWrapper(m_Effects, m_EffectsPredicate, Entity, StatValueCollection);
        }
    }
}
