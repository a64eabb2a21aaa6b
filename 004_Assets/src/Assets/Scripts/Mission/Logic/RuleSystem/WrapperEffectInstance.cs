/*
 * Groups several effect instances under one effect. Update and Abort are forwarded to each
 * instance in WrappedEffectInstances in list order, and Update reports true if any wrapped
 * instance did.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem
{
    public class WrapperEffectInstance : EffectInstanceBase
    {
        private readonly BBList<IEffectInstance> m_WrappedEffectInstances = new BBList<IEffectInstance>();

        #region Constructors (1) 

        public WrapperEffectInstance(IEffect _effect)
            : base(_effect)
        {
        }

        #endregion Constructors 

        #region Properties (1) 

        public BBList<IEffectInstance> WrappedEffectInstances
        {
            get { return m_WrappedEffectInstances; }
        }

        #endregion Properties 

        #region Methods (2) 

        public override bool Update(IRulesCarrier _entity)
        {
            var result = false;
            // Every instance is updated even after one returns true, because the result is only
            // recorded, not returned early. An empty list yields false.
            for (var i = 0; i < m_WrappedEffectInstances.Count; i++)
            {
                var effectInstance = m_WrappedEffectInstances[i];
                if (effectInstance.Update(_entity))
                {
                    result = true;
                }
            }
            return result;
        }

        public override void Abort(IRulesCarrier _entity)
        {
            // Abort is forwarded to each wrapped instance without removing any of them from the
            // list.
            for (var i = 0; i < m_WrappedEffectInstances.Count; i++)
            {
                var effectInstance = m_WrappedEffectInstances[i];
                effectInstance.Abort(_entity);
            }
        }
        #endregion Methods 
    }
}
