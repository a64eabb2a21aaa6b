/*
 * Drives a captive patrol that enemies threaten until the player frees it. Init hands the victim
 * to a Threatening helper, counts the captive in the mission info and adds it to the player's
 * vision. Liberate records the start turn and blocks player movement; each turn update then waits
 * 30 turns and either finishes the rescue if the player is near the group or cancels it.
 * StartKillVictim and EndKillVictim bracket the captive's death and adjust its map icon, pooling,
 * vision and mission counters. Changing IsActive resets the threat state, ends any liberation and
 * mirrors the flag into Patrol_Enabled.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    using Assets.Scripts.Mission.AI.Formations;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.Stats;

    using SolraDor.Utils.Extensions;

    public class Captive : TurnUpdateableComponent, IVictim
    {
        private readonly Threatening m_Threatening;

        private bool m_IsActive;

        private int m_LiberationTurn;

        public Captive(IEntity _entity)
            : base(_entity)
        {
            // The entity is cast to Patrol, so constructing this component for any other entity
            // type throws.
            m_Threatening = new Threatening((Entities.Patrol)_entity);
        }

        public void Init(EntityId _victim, float _collectionRadius, int _enemyCountCap)
        {
            this.m_Threatening.Init(_victim, _collectionRadius, _enemyCountCap, false);
            LogicMain.MissionInfo.CaptiveCount++;
            LogicMain.PlayerEntity.Vision.AddEntity(_victim);
            // Setting IsActive runs the setter below, which stops any liberation, resets the
            // Threatening helper after the Init above and writes Patrol_Enabled.
            this.IsActive = true;
        }

        public bool CanLiberate
        {
            get
            {
                // Liberation needs three things: no attack on the victim, no liberation already
                // running (a turn of 0 means none), and a valid victim.
                return !IsVictimAttacked && this.m_LiberationTurn == 0 && m_Threatening.Victim.IsValid;
            }
        }

        public bool Liberate()
        {
            if (!this.CanLiberate)
            {
                return false;
            }

            // The start turn is stored and the player stays frozen until StopLiberation clears
            // both.
            this.m_LiberationTurn = LogicMain.CurrentTurn;
            LogicMain.PlayerEntity.EntityStats.Set_bool(StatTypes.EStatType.Player_MovementPrevented, true);

            return true;
        }

        public EVictimType VictimType
        {
            get
            {
                return EVictimType.Captive;
            }
        }

        public override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.Captive; }
        }

        public bool AreEnemiesThreatening
        {
            get
            {
                return this.m_Threatening.AreEnemiesThreatening;
            }
        }

        public bool IsVictimAttacked
        {
            get
            {
                return this.m_Threatening.IsVictimAttacked;
            }
        }

        public bool IsVictimHit
        {
            get
            {
                return this.m_Threatening.IsVictimHit;
            }
        }

        public EnemyCharacter GetClosestEnemyInRange()
        {
            return this.m_Threatening.GetClosestEnemyInRange();
        }

        public bool RegisterArrivedEnemy(EntityId _enemyId)
        {
            return this.m_Threatening.RegisterArrivedEnemy(_enemyId);
        }

        public void DeregisterArrivedEnemy(EntityId _enemyId)
        {
            this.m_Threatening.DeregisterArrivedEnemy(_enemyId);
        }

        public bool HasArrived(EntityId _enemyId)
        {
            // True only for enemies registered through RegisterArrivedEnemy and not deregistered
            // since.
            return this.m_Threatening.EnemiesArrived.Contains(_enemyId);
        }

        public void StartKillVictim(NpcCharacter _source)
        {
            this.m_Threatening.StartKillVictim(_source);

            var captive = m_Threatening.Victim.GetEntity<NpcCharacter>();
            captive.Patrol.PatrolComponent.MissionData.SetMapIconType(AcierProtocol.EMapIconType.FreeCaptured_EMapIconType);
            // The captive must not be pooled while the kill runs; EndKillVictim allows pooling
            // again.
            captive.CanBePooled = false;
            LogicMain.PlayerEntity.Vision.RemoveEntity(captive.Id);
        }

        public void EndKillVictim()
        {
            this.m_Threatening.EndKillVictim();
            // Counts the lost captive and undoes the CaptiveCount increment made in Init.
            LogicMain.MissionResult.IncreaseLostCaptivesCount();
            LogicMain.MissionInfo.CaptiveCount--;

            var captive = m_Threatening.Victim.TryGetEntity<NpcCharacter>();
            captive.CanBePooled = true;
        }

        public bool ThreateningOrKillRunning
        {
            get
            {
                // Running means the victim is attacked and at least one enemy is still listed as
                // threatening.
                return this.m_Threatening.IsVictimAttacked && this.m_Threatening.EnemiesThreatening.Count > 0;
            }
        }

        public bool ThreateningAndKillFinished
        {
            get
            {
                return this.m_Threatening.HasVictimKillAnimEnded && this.ThreateningFinished;
            }
        }

        public bool ThreateningFinished
        {
            get
            {
                // Only the first threatening enemy is examined. With no enemy, or a dead one, the
                // result is false; otherwise it is true if that enemy is Alarmed or the victim is
                // attacked.
                if (this.m_Threatening.EnemiesThreatening.Count == 0)
                {
                    return false;
                }

                EnemyCharacter enemyCharacter = this.m_Threatening.EnemiesThreatening[0];

                if (enemyCharacter.GetIsDead())
                {
                    return false;
                }

                switch (enemyCharacter.EnemyCharacterStateMachines.CharacterAwareness.CurrentStateType)
                {
                    case Logic.StateMachines.EStateType.CharacterAwareness_Alarmed:
                        return true;
                }

                if (this.m_Threatening.IsVictimAttacked)
                {
                    return true;
                }

                return false;
            }
        }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            base.DoTurnUpdate(_deltaTurns);

            if (this.m_Threatening.Victim.IsValid)
            {
                Entities.Patrol captive = (Entities.Patrol) Entity;

                // Example: liberation starts at turn 100, so from turn 130 the difference reaches
                // 30 and this block runs, unless the captive's Interaction_Triggered stat is set.
                // Every branch ends the liberation, so the player must liberate again after a
                // miss.
                if (this.m_LiberationTurn > 0 && LogicMain.CurrentTurn - this.m_LiberationTurn >= 30 &&
                    !captive.PatrolStats.Get_bool(StatTypes.EStatType.Interaction_Triggered))
                {
                    var formation = captive.PatrolComponent.Formation;
                    if (formation.Entities.Count > 0)
                    {
                        UnityEngine.Vector3 groupPosition = formation.Entities[0].m_id.GameEntity.Position;

                        // The squared horizontal distance must be at most 1, meaning the player is
                        // within 1 unit of the first formation member, with height ignored.
                        if (PlayerHelper.Entity.Position.DistanceXZSquared(groupPosition) <= 1.0f)
                        {
                            PlayerHelper.Entity.FinalizeFreeCaptives(captive.Id);
                            this.IsActive = false;
                            this.StopLiberation();
                        }
                        else
                        {
                            this.StopLiberation();
                        }
                    }
                    else
                    {
                        this.StopLiberation();
                    }
                }

                NpcCharacter captiveEntity = this.m_Threatening.Victim.TryGetEntity<NpcCharacter>();
                if (this.m_Threatening.IsVictimAttacked)
                {
                    // When the death animation plays, the death script removes the prisoner (moves to pool)
                    // So we make sure we remove the prisoner if death doesn't happen
                    if (!captiveEntity.IsAttached)
                    {
                        LogicMain.EntityManager.UnregisterEntity(captiveEntity);
                    }
                }
                else if (this.m_Threatening.EnemiesThreatening.Count == 0 && !this.m_Threatening.IsVictimHit && !PlayerHelper.IsPerformingStrikingAssassination)
                {
                    // A new threat only starts when no enemy is threatening, the victim has not
                    // been hit and the player is not performing a striking assassination.
                    this.m_Threatening.LetEnemiesThreatVictim();
                }
            }
        }

        public override bool IsActive
        {
            get
            {
                return this.m_IsActive;
            }

            set
            {
                // Returning on an unchanged value keeps the reset and the stat write to real
                // transitions.
                if (this.m_IsActive == value)
                {
                    return;
                }

                this.m_IsActive = value;
                if (!this.m_IsActive)
                {
                    // Skipped while the victim is attacked; StartKillVictim removes the captive
                    // from vision itself.
                    if (this.m_Threatening.Victim.IsValid && !this.m_Threatening.IsVictimAttacked)
                    {
                        LogicMain.PlayerEntity.Vision.RemoveEntity(this.m_Threatening.Victim);
                    }
                }

                this.StopLiberation();
                this.m_Threatening.Reset();

                // Patrol_Enabled always mirrors the active flag.
                this.Entity.EntityStats.Set_bool(StatTypes.EStatType.Patrol_Enabled, this.m_IsActive);
            }
        }

        private void StopLiberation()
        {
            // Zero is the "no liberation" marker that CanLiberate and the 30-turn check in
            // DoTurnUpdate rely on.
            this.m_LiberationTurn = 0;
            LogicMain.PlayerEntity.EntityStats.Set_bool(StatTypes.EStatType.Player_MovementPrevented, false);
        }
    }
}
