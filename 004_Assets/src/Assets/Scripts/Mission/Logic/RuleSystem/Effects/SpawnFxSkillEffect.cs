/*
 * Spawns a visual effect in the world when applied. The position comes from a delegate, which is
 * either supplied by the caller or the default that adds a fixed offset to the target entity's
 * position. The effect asset is found by the guid stored in the Rule_FxGuid string stat of the
 * buffed stats.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class SpawnFxSkillEffect<TEntity, TPayload> : SkillEffectBase<TEntity, TPayload> where TEntity : ISkillsCarrier where TPayload : ISkillPayload
    {
        /// <summary>
        /// Gets the applying entity, the target id and the buffed stats, and returns the world
        /// position.
        /// </summary>
        public delegate Vector3 SpawnPosGetter(ISkillsCarrier _entity, EntityId _targetEntityId, IBuffedStatsCollectionHandle _stats);

        private readonly SpawnPosGetter m_SpawnPosGetter;
        
        /// <summary>
        /// The offset is a Vector3 struct, so the lambda captures its value at construction time.
        /// </summary>
        public SpawnFxSkillEffect(IRule _owner, ETargetSource _targetSource, Vector3 _positionOffset) : this(_owner, _targetSource, (_entity, _id, _stats) => OffsetSpawnPosGetter(_entity, _id, _stats, _positionOffset))
        {

        }

        public SpawnFxSkillEffect(IRule _owner, ETargetSource _targetSource, SpawnPosGetter _spawnPosGetter) : base(EEffectType.SpawnFx, _owner, _targetSource)
        {
            m_SpawnPosGetter = _spawnPosGetter;
        }

        protected override IEffectInstance Apply(TEntity _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance instance = base.Apply(_entity, _stats);

            var position = m_SpawnPosGetter(_entity, TargetEntityId, _stats);

            // The guid is read from the stats rather than from a field, so the rule's stat
            // collection decides which effect spawns.
            global::Database.GameID id = Main.Instance.GameDB.FindGameIdFromGuid(_stats.Get_String(EStatType.Rule_FxGuid));
            global::Database.EffectHelper.SpawnEffectInWorld(id, position);

            return instance;
        }

        private static Vector3 OffsetSpawnPosGetter( ISkillsCarrier _entity, EntityId _targetEntityId, IBuffedStatsCollectionHandle _stats, Vector3 _offset )
        {
            // This ignores the applying entity and the stats, and places the effect relative to
            // the target. Example: a target at (1,0,2) with offset (0,1,0) spawns at (1,1,2).
            return _targetEntityId.GetEntity<IPositionEntity>().Position + _offset;
        }
    }
}
