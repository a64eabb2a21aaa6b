/*
 * Tracks how long an escorted victim is threatened and when the escorting patrol may resume,
 * wrapping a Threatening helper built from the owning Patrol entity. Init configures that helper
 * and both timers and activates the component. Each turn update lets enemies threaten the victim,
 * then steps a small state machine over the arrived and threatening enemy counts. A survival
 * countdown starts when the first enemy arrives; once no enemy is arrived, a resume-patrol timer
 * runs, and it is restarted while enemies still threaten or combat continues. When that timer
 * finishes, or the component is deactivated, Reset clears the helper and both timers together, and
 * the remaining members forward queries and kill notifications to the helper.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Debug;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class Escort : TurnUpdateableComponent, IVictim
    {
        /// <summary>
        /// Sentinel returned by ThreatenedTimeLeft when neither an attack nor the countdown has
        /// begun; it is negative so it cannot be mistaken for a real remaining time.
        /// </summary>
        private const float TimeLeftInvalid = -1f;

        private readonly Threatening m_Threatening;

        private bool m_active;

        /// <summary>
        /// Runs for MaxSurviveDuration from the first arrival; the resume timer below is only
        /// started by the turn update after this countdown has been reset or while it is not
        /// running.
        /// </summary>
        private readonly SimpleGameTimer m_threateningCountdown = new SimpleGameTimer();
        private readonly SimpleGameTimer m_resumePatrolTimer = new SimpleGameTimer();

        public float MaxSurviveDuration { get; private set; }
        public float ResumePatrolDelay { get; private set; }

        public Escort(IEntity _entity)
            : base(_entity)
        {
            // The cast requires the owning entity to be a Patrol; any other entity type throws
            // InvalidCastException here.
            m_Threatening = new Threatening((Entities.Patrol)_entity);
        }

        public void Init(
            EntityId _escortee
            , float _collectionRadius
            , float _maxSurviveDuration
            , float _resumePatrolDelay
            , int _enemyCountCap)
        {
            m_Threatening.Init(_escortee, _collectionRadius, _enemyCountCap, true);
            MaxSurviveDuration = _maxSurviveDuration;
            ResumePatrolDelay = _resumePatrolDelay;

            // Both timers are cleared so a re-initialised escort carries no timing state over from
            // an earlier use.
            m_threateningCountdown.Reset();
            m_resumePatrolTimer.Reset();

            IsActive = true;
        }

        public EVictimType VictimType
        {
            get { return EVictimType.Escortee; }
        }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            // Returns before Profiling.Start, so the Start/Stop pair below stays balanced.
            if (m_threateningCountdown.IsFinished && m_resumePatrolTimer.IsFinished)
                return;

            Profiling.Start("Escort:DoTurnUpdate:ThreatRunning");

            m_Threatening.LetEnemiesThreatVictim();

            int arrived = m_Threatening.EnemiesArrived.Count;
            int threatening = m_Threatening.EnemiesThreatening.Count;

            // Branch order matters: a new arrival is checked first, then a running countdown, then
            // a finished resume timer, and only one branch runs per turn.
            if (!m_threateningCountdown.IsStarted && arrived > 0)
            {
                // victim is being threatened: start threatening countdown
                m_threateningCountdown.Start(MaxSurviveDuration);
                m_resumePatrolTimer.Reset();
            }
            else if (m_threateningCountdown.IsRunning)
            {
                // The countdown was running and every arrived enemy has left, so the escort waits
                // ResumePatrolDelay for a re-arrival before the finished-timer branch resets it.
                if (arrived == 0)
                {
                    // victim is not threatened anymore: reset countdown & start resume patrol timer
                    m_threateningCountdown.Reset();
                    m_resumePatrolTimer.Start(ResumePatrolDelay);
                }
            }
            else if (m_resumePatrolTimer.IsFinished)
            {
                // resume patrol timer finished: reset escort
                Reset();
            }
            else
            {
                if (threatening == 0)
                {
                    // With nobody threatening, the resume timer is only pushed back if it is
                    // already running or enemies are still fighting, and then only while combat is
                    // active or the player is assassinating; otherwise it keeps counting down.
                    if (m_resumePatrolTimer.IsRunning || m_Threatening.EnemiesFightingCount > 0)
                    {
                        if (CombatController.IsActive || LogicMain.PlayerEntity.GetIsPerformingAssassination())
                        {
                            // in combat: keep restarting the resume patrol timer
                            m_resumePatrolTimer.Start(ResumePatrolDelay);
                        }
                    }
                }
                // some enemies are still threatening: keep restarting the resume patrol timer
                else
                {
                    m_resumePatrolTimer.Start(ResumePatrolDelay);
                }
            }

            Profiling.Stop();
        }

        public override int Priority
        {
            get { return (int) LogicConstants.ComponentPriorities.Escort; }
        }

        public override bool IsActive
        {
            get { return m_active; }
            set
            {
                // Deactivating clears all escort state; setting true restarts nothing, which is
                // left to Init.
                m_active = value;
                if (!m_active)
                    Reset();
            }
        }

        public bool AreEnemiesThreatening
        {
            get { return m_Threatening.AreEnemiesThreatening; }
        }

        public bool IsVictimAttacked
        {
            get { return m_Threatening.IsVictimAttacked; }
        }

        public bool IsVictimHit
        {
            get { return m_Threatening.IsVictimHit; }
        }

        public bool RegisterArrivedEnemy(EntityId _enemyId)
        {
            return m_Threatening.RegisterArrivedEnemy(_enemyId);
        }

        public void DeregisterArrivedEnemy(EntityId _enemyId)
        {
            m_Threatening.DeregisterArrivedEnemy(_enemyId);
        }

        public bool HasArrived(EntityId _enemyId)
        {
            return m_Threatening.EnemiesArrived.Contains(_enemyId);
        }

        public EnemyCharacter GetClosestEnemyInRange()
        {
            return m_Threatening.GetClosestEnemyInRange();
        }

        public void StartKillVictim(NpcCharacter _source)
        {
            m_Threatening.StartKillVictim(_source);
        }

        public void EndKillVictim()
        {
            m_Threatening.EndKillVictim();
        }

        public bool ResumeRunning => m_resumePatrolTimer.IsRunning;
        public bool ThreateningCountdownRunning => m_threateningCountdown.IsRunning;
        public bool ThreateningOrKillRunning => m_Threatening.IsVictimAttacked || m_threateningCountdown.IsStarted;
        public bool ThreateningAndKillFinished => m_Threatening.HasVictimKillAnimEnded && ThreateningFinished;

        public bool ThreateningFinished => m_threateningCountdown.IsFinished;

        /// <summary>
        /// An attack takes precedence and yields 0; otherwise the countdown's remaining time once
        /// it has started, otherwise TimeLeftInvalid (-1).
        /// </summary>
        public float ThreatenedTimeLeft
            =>
                m_Threatening.IsVictimAttacked
                    ? 0f
                    : m_threateningCountdown.IsStarted
                        ? m_threateningCountdown.TimeToFinish
                        : TimeLeftInvalid;

        /// <summary>
        /// Resets the helper before the timers; used when the resume timer finishes and when
        /// IsActive is set to false.
        /// </summary>
        private void Reset()
        {
            m_Threatening.Reset();
            m_threateningCountdown.Reset();
            m_resumePatrolTimer.Reset();
        }
    }
}
