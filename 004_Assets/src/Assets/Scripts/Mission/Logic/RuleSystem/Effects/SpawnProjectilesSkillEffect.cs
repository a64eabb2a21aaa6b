/*
 * Launches one projectile per enemy returned by a selector delegate, which is given the applying
 * entity and the target id. Each projectile gets its own clone of the hit wrapper, whose payload
 * is that enemy's id. On hit, the clone applies its effects with a null instance list. The effect
 * itself returns only the instance made by the base Apply.
 */
using System;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.ProjectileData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class SpawnProjectilesSkillEffect<TEntity,TPayload> : SkillEffectBase<TEntity, TPayload> where TEntity : IRulesCarrier, ISkillsCarrier, IGameEntity where TPayload : ISkillPayload
    {
        private readonly EProjectileType m_ProjectileType;
        private readonly SkillEffectsWrapper m_HitEffectsWrapper;
        /// <summary>
        /// Given the applying entity and TargetEntityId, returns the enemies to shoot at. An empty
        /// list spawns no projectiles.
        /// </summary>
        private readonly Func<TEntity,EntityId,BBList<EnemyCharacter>> m_TargetsSelector;

        public SpawnProjectilesSkillEffect(IRule _owner, ETargetSource _targetSource, EProjectileType _projectileType, SkillEffectsWrapper _hitEffectsWrapper, Func<TEntity, EntityId, BBList<EnemyCharacter>> _targetsSelector ) : base(EEffectType.SpawnProjectiles, _owner, _targetSource)
        {
            m_ProjectileType = _projectileType;
            m_HitEffectsWrapper = _hitEffectsWrapper;
            m_TargetsSelector = _targetsSelector;
        }

        protected override IEffectInstance Apply(TEntity _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance instance = base.Apply(_entity, _stats);

            // The selector's list is read in order, so the projectiles are spawned in the order
            // the selector gives.
            BBList<EnemyCharacter> enemyCharacters = m_TargetsSelector(_entity, TargetEntityId);
            
            for (int i = 0; i < enemyCharacters.Count; ++i)
            {
                EnemyCharacter enemyCharacter = enemyCharacters[i];

                Projectile projectile = ProjectileHelper.SpawnProjectile(m_ProjectileType, _entity, enemyCharacter.Id,
                    _stats);

                // The hit wrapper is used without a null check, so it must be supplied.
                m_HitEffectsWrapper.Entity = _entity;
                m_HitEffectsWrapper.StatValueCollection = _stats.StatValueCollection;
                m_HitEffectsWrapper.Payload = new EntityIdSkillPayload(enemyCharacter.Id);
                // A clone is taken for each enemy so every callback keeps its own payload. With
                // enemies A and B, the shared wrapper ends up holding B's id while A's clone still
                // holds A's.
                EffectsWrapper wrapperClone = m_HitEffectsWrapper.Clone().Cast<EffectsWrapper>();
                projectile.ProjectileStateMachines.ProjectileFlight.HitAction =
                    t => wrapperClone.ApplyEffects(null);
            }
            
            return instance;
        }
    }
}
