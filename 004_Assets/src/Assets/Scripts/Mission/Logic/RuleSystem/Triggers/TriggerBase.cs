/*
 * Root of the trigger hierarchy. The public non-generic IsActive casts the carrier to T and calls
 * the protected virtual IsActive, which subclasses extend by calling base first and then adding
 * their own tests. The base test requires a matching frequency and matching category flags, and
 * the Categories setter adds NonInteractive to any value assigned.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public abstract class TriggerBase<T> : ITrigger where T : IRulesCarrier
    {
        protected ETriggerCategoryFlags m_Categories;

        #region Constructors (1) 

        protected TriggerBase(ETriggerType _type, IRule _owner)
        {
            // Defaults are a positive sign, TriggerCondition set to true, and no categories beyond
            // those the setter adds. IsMandatory stays false.
            Type = _type;
            Owner = _owner;
            Sign = ETriggerSign.Positive;
            TriggerCondition = true;
            Categories = ETriggerCategoryFlags.None;
        }

        #endregion Constructors 

        #region Properties (9) 

        public ETriggerFrequency Frequency { get; protected set; }

        public virtual ETriggerCategoryFlags Categories
        {
            get
            {
                return m_Categories;
            }
            protected set
            {
                m_Categories = value | ETriggerCategoryFlags.NonInteractive;
            }
        }

        public ETriggerType Type { get; private set; }

        public ETriggerSign Sign { get; set; }

        public IRule Owner { get; private set; }

        public Predicate<ITrigger, IRulesCarrier, IBuffedStatsCollectionHandle> Predicate { get; set; }

        public bool IsFrequencyMatching
        {
            get
            {
                // Turnless triggers match at any time, and every other frequency matches only
                // while LogicMain is in a turn update.
                return Frequency == ETriggerFrequency.Turnless || LogicMain.IsInTurnUpdate;
            }
        }

        public bool TriggerCondition { get; set; }

        public bool IsMandatory { get; set; }

        #endregion Properties 

        #region Methods (5) 

        public virtual ESkillAvailabilityFlags GetAvailabilityFlags(IRulesCarrier _entity)
        {
            return ESkillAvailabilityFlags.Unknown;
        }

        public virtual bool GetIsCategoryMatching(IRulesCarrier _entity)
        {
            // NonInteractive and NoBirth are always added to the trigger's own categories before
            // asking whether the result contains the carrier's current trigger category flags.
            return (Categories | ETriggerCategoryFlags.NonInteractive | ETriggerCategoryFlags.NoBirth)
                .Contains(_entity.Rules.CurrentTriggerCategoryFlags);
        }

        public bool IsActive(IRulesCarrier _entity, IBuffedStatsCollectionHandle _stats)
        {
            // The cast throws InvalidCastException when the carrier is not a T.
            return IsActive((T)_entity, _stats);
        }

        public virtual void Reset()
        {
        }

        protected virtual bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            return IsFrequencyMatching
                && GetIsCategoryMatching(_entity);
        }

        #endregion Methods 
    }
}
