/*
 * Launches one projectile from the applying entity toward TargetEntityId and delays follow-up
 * effects until the projectile hits or explodes. The optional hit and explode wrappers are loaded
 * with the entity, the stat collection and a payload that combines the original payload with the
 * projectile. Each wrapper is then cloned, so the flight callbacks keep their own copy. The
 * returned instance collects what those wrappers produce and stays active until the explode
 * callback runs.
 */
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.ProjectileData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class SpawnProjectileSkillEffect<TEntity, TPayload> : SkillEffectBase<TEntity, TPayload> where TEntity : IRulesCarrier, ISkillsCarrier, IGameEntity where TPayload : ISkillPayload
    {
        private readonly EProjectileType m_projectileType;
        /// <summary>
        /// May be null, in which case a hit triggers no follow-up effects.
        /// </summary>
        private readonly SkillEffectsWrapper m_hitEffectsWrapper;
        /// <summary>
        /// Optional. When it is null, the explosion only ends the returned instance.
        /// </summary>
        private readonly SkillEffectsWrapper m_explodeEffectsWrapper;
        
        public SpawnProjectileSkillEffect(IRule _owner, ETargetSource _targetSource, EProjectileType _projectileType, SkillEffectsWrapper _hitEffectsWrapper, SkillEffectsWrapper _explodeEffectsWrapper = null) : base(EEffectType.SpawnProjectile, _owner, _targetSource)
        {
            m_projectileType = _projectileType;
            m_hitEffectsWrapper = _hitEffectsWrapper;
            m_explodeEffectsWrapper = _explodeEffectsWrapper;
        }

        protected override IEffectInstance Apply(TEntity _entity, IBuffedStatsCollectionHandle _stats )
        {
            base.Apply(_entity, _stats);

            Projectile projectile = ProjectileHelper.SpawnProjectile(m_projectileType, _entity, TargetEntityId, _stats);
            
            StateMachines.ProjectileFlight flightState = projectile.ProjectileStateMachines.ProjectileFlight;
            // This direct cast requires Payload to be an EntityIdSkillPayload and throws
            // otherwise.
            var entityIdProjectileSkillPayload = new EntityIdProjectileSkillPayload(((EntityIdSkillPayload)Payload), projectile);
            var effectInstance = new EffectInstance(this);

            if (m_hitEffectsWrapper != null)
            {
                m_hitEffectsWrapper.Entity = _entity;
                m_hitEffectsWrapper.StatValueCollection = _stats.StatValueCollection;
                m_hitEffectsWrapper.Payload = entityIdProjectileSkillPayload;
                // The clone is taken after the fields are set, so it holds this projectile's
                // state. Later Apply calls overwrite the shared wrapper without affecting it.
                EffectsWrapper hitWrapperClone = m_hitEffectsWrapper.Clone().Cast<EffectsWrapper>();
                // Instances produced by the hit are added to the returned instance's wrapped list,
                // so they take part in its updates.
                flightState.HitAction = t => hitWrapperClone.ApplyEffects(effectInstance.WrappedEffectInstances);
            }

            if (m_explodeEffectsWrapper != null)
            {
                m_explodeEffectsWrapper.Entity = _entity;
                m_explodeEffectsWrapper.StatValueCollection = _stats.StatValueCollection;
                m_explodeEffectsWrapper.Payload = entityIdProjectileSkillPayload;
                EffectsWrapper explodeWrapperClone = m_explodeEffectsWrapper.Clone().Cast<EffectsWrapper>();
                // The explode effects are applied before Done is called, so their instances join
                // the wrapped list before waiting ends.
                flightState.ExplodeAction = t =>
                    {
                        explodeWrapperClone.ApplyEffects(effectInstance.WrappedEffectInstances);
                        effectInstance.Done();
                    };
            }
            else
            {
                // With no explode wrapper, the explosion simply ends the wait.
                flightState.ExplodeAction = t => effectInstance.Done();
            }
            
            return effectInstance;
        }

        private class EffectInstance : WrapperEffectInstance
        {
            /// <summary>
            /// Stays true until the projectile explodes. Until then, Update keeps the instance
            /// active even when it has no wrapped instances.
            /// </summary>
            private bool m_waiting;

            public EffectInstance(IEffect _effect) : base(_effect)
            {
                m_waiting = true;
            }

            public override bool Update(IRulesCarrier _entity)
            {
                // base.Update sits on the left of the OR, so wrapped instances keep being updated
                // even while the instance is waiting.
                return base.Update(_entity) || m_waiting;
            }

            public void Done()
            {
                m_waiting = false;
            }
        }
    }
}
