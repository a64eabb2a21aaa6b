/*
 * Adds target resolution to triggers. Each activity check first runs the frequency and category
 * test, then computes TargetEntityId from the target source given at construction, so that
 * subclasses can read it afterwards.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public abstract class TargetTriggerBase<T> : TriggerBase<T>, ITargetCarrier, ITargetTrigger where T : IRulesCarrier
    {
        #region Fields (1) 

        protected readonly ETargetSource m_targetSource;

        #endregion Fields 

        #region Constructors (1) 

        protected TargetTriggerBase(ETriggerType _type, IRule _owner, ETargetSource _targetSource)
            : base(_type, _owner)
        {
            m_targetSource = _targetSource;
        }

        #endregion Constructors 

        #region Properties (2) 

        public EntityId TargetEntityId { get; set; }

        public ETargetSource TargetSource { get { return m_targetSource; } }

        #endregion Properties 

        #region Methods (2) 

        /// <summary>
        /// RuleOwner uses the checked entity's id and Player uses the player entity's id. Any other
        /// source leaves TargetEntityId as it was, for example as set through the public setter or
        /// by an override. This base version always returns true.
        /// </summary>
        protected virtual bool ComputeTargetEntityId(T _entity)
        {
            switch (m_targetSource)
            {
                case ETargetSource.RuleOwner:
                    TargetEntityId = _entity.Id;
                    break;
                case ETargetSource.Player:
                    TargetEntityId = LogicMain.PlayerEntity.Id;
                    break;
            }
            return true;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            // This runs only after the base test, so the target is not computed when frequency or
            // category already fail.
            if (!ComputeTargetEntityId(_entity))
            {
                return false;
            }
            return true;
        }
        #endregion Methods 
    }
}
