/*
 * Raises a target's rank in one skill type by a fixed value for a number of turns. Apply adds the
 * rank buff to the target found through TargetEntityId and returns an instance that remembers the
 * end turn. The instance's Update removes the same buff and value once that turn is reached, and
 * Abort removes it at once.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class ChangeSkillRankEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        private readonly Enum<SkillTypes> m_SkillType;
        private readonly int m_Value;
        private readonly int m_TurnDuration;

        public ChangeSkillRankEffect( IRule _owner, ETargetSource _targetSource, Enum<SkillTypes> _skillType,
            int _value, int _turnDuration )
            : base( EEffectType.ChangeSkillRank, _owner, _targetSource )
        {
            m_SkillType = _skillType;
            m_Value = _value;
            m_TurnDuration = _turnDuration;
        }

        protected override IEffectInstance Apply( T _entity, IBuffedStatsCollectionHandle _stats )
        {
            base.Apply( _entity, _stats );

            ISkillsCarrier skillsCarrier = TargetEntityId.GetEntity<ISkillsCarrier>();
            skillsCarrier.Skills.AddRankBuff(m_SkillType, m_Value);

            // The end turn is the current turn plus the duration; for example, turn 40 with a
            // duration of 5 ends at turn 45.
            return new EffectInstance( this, skillsCarrier, m_SkillType, m_Value, LogicMain.CurrentTurn + m_TurnDuration );
        }

        private class EffectInstance : EffectInstanceBase
        {
            private readonly ISkillsCarrier m_Entity;
            private readonly Enum<SkillTypes> m_SkillType;
            private readonly int m_Value;
            private readonly int m_EndTurn;

            public EffectInstance( IEffect _effect, ISkillsCarrier _entity, Enum<SkillTypes> _skillType, int _value, int _endTurn )
                : base( _effect )
            {
                m_Entity = _entity;
                m_SkillType = _skillType;
                m_Value = _value;
                m_EndTurn = _endTurn;
            }

            public override bool Update( IRulesCarrier _entity )
            {
                // A negative end turn never finishes here, so the buff lasts until Abort.
                // Otherwise, with an end turn of 45, Update at turn 44 returns false, and at turn
                // 45 it removes the buff and returns true.
                bool isFinished = m_EndTurn >= 0 && LogicMain.CurrentTurn >= m_EndTurn;
                if (isFinished )
                {
                    Abort( _entity );
                }

                return isFinished;
            }

            public override void Abort( IRulesCarrier _entity )
            {
                m_Entity.Skills.RemoveRankBuff(m_SkillType, m_Value);
            }
        }
    }
}
