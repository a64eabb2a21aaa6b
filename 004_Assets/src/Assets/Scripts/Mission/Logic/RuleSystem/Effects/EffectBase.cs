/*
 * Base types for the rule system's effects. EffectBase<T> narrows the untyped IEffect.Apply to a
 * typed Apply for subclasses and keeps shared settings: owner, an optional predicate, trigger
 * categories and abortability. EffectInstanceBase stores the effect that created an instance and
 * defaults DemandAbortAll to false and Result to null.
 */
using SharedBaseLib.Core;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public abstract class EffectBase<T> : IEffect
        where T : IRulesCarrier
    {
        protected abstract IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats);

        protected EffectBase(EEffectType _type, IRule _owner)
        {
            Type = _type;
            Owner = _owner;
            // By default an effect matches only the MainStates trigger category; callers may
            // replace Categories.
            Categories = ETriggerCategoryFlags.MainStates;
            IsAbortable = true;
        }



        #region IEffect implementation

        public EEffectType Type { get; private set; }

        /// <summary>
        /// The carrier is cast to T, so passing an entity of another type throws; when IsAbortable
        /// is false the created instance is still built but the caller receives null.
        /// </summary>
        public IEffectInstance Apply(IRulesCarrier _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance effectInstance = Apply((T)_entity, _stats);
            return IsAbortable ? effectInstance : null;
        }

        public virtual void Prepare(IRulesCarrier _entity)
        {
        }

        public virtual void Reset()
        {
        }

        public IRule Owner { get; private set; }
        public Predicate<IEffect, IRulesCarrier> Predicate { get; set; } // optional
        public ETriggerCategoryFlags Categories { get; set; }

        public virtual bool GetIsCategoryMatching(IRulesCarrier _entity)
        {
            // The effect matches when the entity's current trigger category flags are contained in
            // the set derived from Categories.
            return RulesHelper.Include(Categories).Contains(_entity.Rules.CurrentTriggerCategoryFlags);
        }

        public bool IsAbortable { get; set; }

        #endregion
    }

    public abstract class EffectInstanceBase : IEffectInstance
    {
        protected EffectInstanceBase(IEffect _effect)
        {
            Effect = _effect;
        }

        #region IEffectInstance implementation

        public IEffect Effect { get; private set; }

        public virtual bool DemandAbortAll
        {
            get { return false; }
        }

        public abstract bool Update(IRulesCarrier _entity);

        public abstract void Abort(IRulesCarrier _entity);

        public virtual IEffectInstaceResult Result
        {
            get { return null; }
        }

        #endregion
    }
}
