/*
 * Sweeps a full 360-degree arc around the player over 0.1 seconds, building on
 * SweepSkillEffectWrapperBase. On each update it collects enemies that are not dead or about to
 * die, lie within the rule's effect radius, and have a bearing inside the arc covered since the
 * last update. The base class then applies the wrapped effects once per enemy, and this code
 * either knocks the enemy down or plays a hit animation, and alarms enemies that survive. Fleeing
 * is disabled when the instance is built and allowed again once the sweep reports it is done.
 * Radius, knockdown turns and knockdown chance are read from the rule's stats once, at
 * construction.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI.LogicInterface;
using UnityEngine;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class SurgeOfFurySkillEffect : SweepSkillEffectWrapperBase<PlayerCharacter, ISkillPayload, PlayerCharacter>
    {
        /// <summary>
        /// Subtracted from the signed bearing so that bearings from -180 to 180 map onto 0 to 360.
        /// An enemy straight behind (bearing 180) maps to 0, one to the right (bearing 90) maps to
        /// 90, one straight ahead maps to 180, and one to the left (bearing -90) maps to 270.
        /// </summary>
        private const float StartAngle = 180.0f;
        private const float SweepAngle = 360.0f;
        private const float SweepDuration = 0.1f;
        /// <summary>
        /// Fraction of progress by which each new arc starts before the previous progress. 0.125 ×
        /// 360 gives 45 degrees of overlap between consecutive updates. Enemies caught twice are
        /// filtered out by the base class's exclude list.
        /// </summary>
        private const float SweepExtraWidth = 0.125f;

        public SurgeOfFurySkillEffect(IRule _owner, BBList<IEffect> _effects)
            : base(_owner, ETargetSource.RuleOwner, _effects, SweepDuration)
        {
        }

        protected override IEffectInstance CreateEffectInstance(PlayerCharacter _entity, SkillEffectsWrapper _wrapper)
        {
            return new EffectInstance(this, _entity, _wrapper);
        }

        protected class EffectInstance : SweepEffectInstanceBase
        {
            /// <summary>
            /// Progress value at the previous sweep update; it marks the start of the next arc.
            /// </summary>
            private float m_lastProgress;
            /// <summary>
            /// Accumulated across all hits of this sweep by
            /// CombatHelper.IncreaseKillTokenCountMultiEnemy through a ref parameter.
            /// </summary>
            private int m_killTokenIncrease;
            private readonly float m_effectRadius;
            private readonly int m_knockdownTurns;
            private readonly float m_knockdownChance;

            public EffectInstance(IEffect _effect, PlayerCharacter _entity, SkillEffectsWrapper _wrapper)
                : base(_effect, _entity, _wrapper)
            {
                m_lastProgress = 0.0f;
                m_killTokenIncrease = 0;
                // Blocks fleeing for the whole sweep. When no CombatController instance exists,
                // this does nothing.
                TrySetFleeingAllowed(false);

                using (IBuffedStatsCollectionHandle handle = Effect.Owner.StatValueCollection.Apply(m_entity))
                {
                    m_effectRadius = handle.Get_float(StatTypes.EStatType.Rule_EffectRadius);
                    m_knockdownTurns = handle.Get_int(StatTypes.EStatType.Rule_KnockdownDuration);
                    m_knockdownChance = handle.Get_float(StatTypes.EStatType.Rule_KnockdownChance);
                }
            }

            /// <summary>
            /// Returns true while the base sweep is still running. The first time the base reports
            /// completion, fleeing is allowed again and false is returned.
            /// </summary>
            public override bool Update(IRulesCarrier _entity)
            {
                if (base.Update(_entity))
                    return true;

                TrySetFleeingAllowed(true);
                return false;
            }

            private static void TrySetFleeingAllowed(bool _allowed)
            {
                CombatController combatController = CombatController.Instance;
                if (combatController != null)
                    combatController.IsFleeingAllowed = _allowed;
            }

            protected override void OnSweepUpdate()
            {
                // Example: previous progress 0.5 and current progress 0.6 give startArc = 360 ×
                // 0.375 = 135 and endArc = 216. On the first update the Max clamps the start to 0.
                float startArc = SweepAngle * Mathf.Max(m_lastProgress - SweepExtraWidth, 0.0f);
                float endArc = SweepAngle * m_progress;

                Vector3 playerPos = m_entity.Position;
                Quaternion invPlayerRotation = Quaternion.Inverse(m_entity.Rotation);

                foreach (EnemyCharacter enemy in LogicMain.EntityManager.CollectEntitiesInRadius<EnemyCharacter>(playerPos, m_effectRadius))
                {
                    if (enemy.GetDeadOrAboutToDie())
                        continue;

                    // Rotating the offset by the inverse player rotation expresses it in the
                    // player's local frame. Atan2(x, z) then gives 0 straight ahead and +90 toward
                    // positive x.
                    Vector3 enemyPosPlayerSpace = invPlayerRotation * (enemy.Position - playerPos);
                    float angle = Mathf.Atan2(enemyPosPlayerSpace.x, enemyPosPlayerSpace.z) * Mathf.Rad2Deg;
                    angle = StartAngle - angle;
                    if (angle >= startArc && angle <= endArc)
                        m_targetList.Add(enemy.Id);
                }

                m_lastProgress = m_progress;
            }

            /// <summary>
            /// Called by the base class right after the wrapped effects have been applied to this
            /// target. The dying check therefore already sees any kill those effects caused.
            /// </summary>
            protected override void OnSweepHitPostEffect(EntityId _targetId)
            {
                EnemyCharacter target = _targetId.GetEntity<EnemyCharacter>();
                bool dying = target.GetDeadOrAboutToDie();
                // Kill tokens are counted before the attachment check, so a target that is no
                // longer attached still counts.
                CombatHelper.IncreaseKillTokenCountMultiEnemy(dying, ref m_killTokenIncrease);
                if (!target.IsAttached)
                    return;

                CharacterCondition condition = target.CharacterStateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;

                // DiceRoll is evaluated first, so the roll happens on every hit. Dying targets and
                // targets already in the knockdown state are knocked down regardless of the roll.
                if (CombatHelper.DiceRoll(m_knockdownChance) || dying || condition.CurrentStateType == EStateType.CharacterCondition_Knockdowned)
                {
                    IBuff buff = new AdditiveNumberBuff(EBuffType.Knockdowned, m_knockdownTurns, 1.0f);
                    target.Buffs.AddBuff(buff);

                    AnimationTaskKnockdowned.Parameters stateChangeParams = new AnimationTaskKnockdowned.Parameters { Source = m_entity, Target = target };
                    condition.ExternalChange(EStateType.CharacterCondition_Knockdowned, stateChangeParams);
                }
                else
                {
                    target.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskGetHit(m_entity, AttackMeleeType.WaveOfFury);
                }

                // Only surviving targets are alarmed. The forced change is scheduled only when the
                // target is not already Alarmed.
                if (!dying)
                {
                    CharacterAwareness awareness = target.EnemyCharacterStateMachines.CharacterAwareness;
                    if (awareness.CurrentStateType != EStateType.CharacterAwareness_Alarmed)
                        awareness.ScheduleStateChangeForced(EStateType.CharacterAwareness_Alarmed);
                }
            }
        }
    }
}
