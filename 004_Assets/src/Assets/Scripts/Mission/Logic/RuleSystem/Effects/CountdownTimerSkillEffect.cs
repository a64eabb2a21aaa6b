/*
 * Shows a countdown on the target as a timer annotation and ends after a number of turns read from
 * a duration stat. Update does its work at most once per turn. On turns where the remaining count
 * is a multiple of TurnsPerSecond, it posts the remaining whole count. At the end turn, on abort,
 * or when the target no longer exists, it releases every annotation it still holds and reports the
 * instance finished.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.Combat;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class CountdownTimerSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        private readonly EStatType m_durationStat;

        public CountdownTimerSkillEffect( IRule _owner, ETargetSource _targetSource, EStatType _durationStat )
            : base( EEffectType.CountdownTimer, _owner, _targetSource )
        {
            m_durationStat = _durationStat;
        }

        protected override IEffectInstance Apply( T _entity, IBuffedStatsCollectionHandle _stats )
        {
            base.Apply( _entity, _stats );

            // The duration comes from the applying stats, not from the target's own stats.
            int duration = _stats.Get_int( m_durationStat );
            return new EffectInstance( this, TargetEntityId, duration );
        }

        protected class EffectInstance : EffectInstanceBase
        {
            private const int TurnsPerSecond = 10;

            private int m_lastTurnUpdate;
            private readonly int m_endTurn;

            private EntityId m_targetId = EntityId.InvalidId;
            private readonly BBList<ICombatAnnotation> m_activeAnnotations = new BBList<ICombatAnnotation>( 2 );

            public EffectInstance( IEffect _effect, EntityId _targetId, int _duration  )
                : base( _effect )
            {
                m_targetId = _targetId;
                m_lastTurnUpdate = -1;
                m_endTurn = LogicMain.CurrentTurn + _duration;
            }

            public override bool Update( IRulesCarrier _entity )
            {
                int turn = LogicMain.CurrentTurn;
                // A second call in the same turn returns early, so an annotation is never posted
                // twice for one turn.
                if (m_lastTurnUpdate == turn)
                    return true;

                m_lastTurnUpdate = turn;

                int remainingTurns = m_endTurn - turn;
                if (remainingTurns <= 0)
                    return Exit();

                // Example: a duration of 35 applied at turn 100 ends at turn 135. Updates at turns
                // 105, 115 and 125 post 3, 2 and 1, and turn 135 exits.
                if (remainingTurns % TurnsPerSecond == 0)
                {
                    IGameEntity entity = m_targetId.TryGetEntity<IGameEntity>();
                    if( null == entity )
                        return Exit();

                    AddAnnotation(CombatAnnotation.GetNumber( entity, remainingTurns / TurnsPerSecond, CombatAnnotation.Type.Timer));
                }

                return true;
            }

            public override void Abort( IRulesCarrier _entity )
            {
                Exit();
            }

            private bool Exit()
            {
                // The loop relies on Release raising OnRelease, whose handler removes the
                // annotation from the list; without that, the loop would not end.
                while (m_activeAnnotations.Count > 0)
                {
                    m_activeAnnotations[0].Release();
                }

                return false;
            }

            private void AddAnnotation( ICombatAnnotation _annotation )
            {
                // Subscribing lets the list drop an annotation however it is released, and the
                // handler unsubscribes again.
                _annotation.OnRelease += OnAnnotationRelease;
                m_activeAnnotations.Add( _annotation );
            }

            private void OnAnnotationRelease( ICombatAnnotation _o )
            {
                m_activeAnnotations.Remove( _o );
                _o.OnRelease -= OnAnnotationRelease;
            }
        }
    }
}
