/*
 * Coordinates a group of enemies threatening one victim near a patrol. Init sets the victim and
 * the gathering limits. LetEnemiesThreatVictim collects eligible enemies around the patrol and
 * starts them threatening, and arriving enemies are confirmed through RegisterArrivedEnemy. The
 * kill runs through StartKillVictim, then an animator event or EndKillVictim marks the victim hit.
 * Reset removes the ThreatVictim buff from threatening enemies and clears the per-attempt state,
 * but keeps the Init values.
 */
using System.Collections.Generic;

using Assets.Scripts.Mission.Logic.Entities;
using SolraDor;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.UI;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
    public partial class Threatening : IAnimatorEventListener
    {
        public readonly BBList<EnemyCharacter> EnemiesThreatening = new BBList<EnemyCharacter>(10);
        public readonly BBList<EnemyCharacter> EnemiesInRange = new BBList<EnemyCharacter>(10);

        /// <summary>
        /// Ids of threatening enemies that reported arrival; only members of EnemiesThreatening are
        /// admitted.
        /// </summary>
        public readonly BBHashSet<EntityId> EnemiesArrived = new BBHashSet<EntityId>();

        public readonly Entities.Patrol Patrol;

        public EntityId Victim { get; private set; }
        public float CollectionRadius { get; private set; }
        public int EnemyCountCap { get; private set; }
        public bool AddOtherPatrolMembers { get; private set; }

        public EntityId Killer { get; private set; }

        /// <summary>
        /// Enemies found already in combat; they are counted here instead of being asked to
        /// threaten.
        /// </summary>
        public int EnemiesFightingCount { get; private set; }
        public bool IsVictimAttacked { get; private set; }
        public bool IsVictimHit { get; private set; }
        public bool HasVictimKillAnimEnded { get; private set; }

        public Threatening(Entities.Patrol _patrol)
        {
            Patrol = _patrol;

            Victim = EntityId.InvalidId;
            Killer = EntityId.InvalidId;
        }

        public void Init(EntityId _escortee, float _collectionRadius, int _enemyCountCap, bool _addOtherPatrolMembers)
        {
            Victim = _escortee;
            CollectionRadius = _collectionRadius;
            EnemyCountCap = _enemyCountCap;
            AddOtherPatrolMembers = _addOtherPatrolMembers;
        }

        /// <summary>
        /// Victim, radius, cap and the patrol-members flag set by Init are left unchanged here.
        /// </summary>
        public void Reset()
        {
            var enemiesThreateningCount = EnemiesThreatening.Count;
            for (var i = 0; i < enemiesThreateningCount; i++)
            {
                var enemyCharacter = EnemiesThreatening[i];
                RemoveBuffFromEnemy(enemyCharacter.Id);
            }

            Killer = EntityId.InvalidId;

            EnemiesArrived.Clear();
            EnemiesInRange.Clear();
            EnemiesThreatening.Clear();
            EnemiesFightingCount = 0;

            IsVictimAttacked = false;
            IsVictimHit = false;
            HasVictimKillAnimEnded = false;
        }

        /// <summary>
        /// Scans EnemiesThreatening, not EnemiesInRange, comparing XZ distance to the patrol's
        /// position; returns null when no enemy is threatening.
        /// </summary>
        public EnemyCharacter GetClosestEnemyInRange()
        {
            EnemyCharacter closestEnemyCharacter = null;
            var closestDistSquare = float.MaxValue;

            var enemiesThreateningCount = EnemiesThreatening.Count;
            for (var i = 0; i < enemiesThreateningCount; i++)
            {
                var enemyCharacter = EnemiesThreatening[i];
                var enemyDistSquare = enemyCharacter.Position.DistanceXZSquared(Patrol.Position);
                if (enemyDistSquare < closestDistSquare)
                {
                    closestDistSquare = enemyDistSquare;
                    closestEnemyCharacter = enemyCharacter;
                }
            }

            return closestEnemyCharacter;
        }

        /// <summary>
        /// Refuses once the victim is hit. An enemy that is not among the threateners has its
        /// ThreatVictim buff removed and is turned away.
        /// </summary>
        public bool RegisterArrivedEnemy(EntityId _enemyId)
        {
            if (IsVictimHit)
            {
                return false;
            }

            if (EnemiesThreatening.Contains(_enemyId.Entity as EnemyCharacter))
            {
                EnemiesArrived.Add(_enemyId);
                return true;
            }

            RemoveBuffFromEnemy(_enemyId);
            return false;
        }

        public void DeregisterArrivedEnemy(EntityId _enemyId)
        {
            EnemiesThreatening.Remove(_enemyId.GetEntity<EnemyCharacter>());
            EnemiesArrived.Remove(_enemyId);
            RemoveBuffFromEnemy(_enemyId);
        }

        /// <summary>
        /// When the killer has a game object, the hit waits for its StaticObjectDestroyed animator
        /// event; without one, the victim is hit at once.
        /// </summary>
        public void StartKillVictim(NpcCharacter _source)
        {
            IsVictimAttacked = true;
            Killer = _source.Id;

            if (_source.IsAttached)
            {
                _source.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);
            }
            else
            {
                HitVictim();
            }
        }

        /// <summary>
        /// Marks the kill animation as over, which also makes AreEnemiesThreatening false.
        /// </summary>
        public void EndKillVictim()
        {
            HitVictim();
            HasVictimKillAnimEnded = true;
        }

        public bool OnAnimatorEvent(AnimatorEvent _event)
        {
            if (_event.Type == AnimatorEventType.StaticObjectDestroyed)
            {
                HitVictim();
                return true;
            }

            return false;
        }

        public void LetEnemiesThreatVictim()
        {
            EnemiesInRange.Clear();
            EnemiesThreatening.Clear();
            EnemiesFightingCount = 0;

            EnemyHelper.FindEnemiesInRange(Patrol.Position, CollectionRadius, ReadyToThreat, EnemiesInRange);
            // Example: if 7 ready enemies are found and EnemyCountCap is 4, only the first 4 in
            // EnemiesInRange are tried, and any in combat use up a slot without threatening.
            // Patrol members added through AddOtherPatrolMembers are not counted against the cap.
            var count = System.Math.Min(EnemiesInRange.Count, EnemyCountCap);
            for (var i = 0; i < count; i++)
            {
                var enemy = EnemiesInRange[i];
                if (AddEnemyInRange(enemy))
                {
                    if (AddOtherPatrolMembers)
                    {
                        // Done only for enemies that actually started threatening. The enemy
                        // itself is skipped by id, and members that no longer resolve to an
                        // EnemyCharacter are ignored.
                        var members = enemy.Patrol.PatrolComponent.Formation.Entities;
                        var memberCount = members.Count;
                        for (var t = 0; t < memberCount; t++)
                        {
                            var id = members[t].m_id;
                            if (id != enemy.Id)
                            {
                                var neighbour = id.TryGetEntity<EnemyCharacter>();
                                if (neighbour != null)
                                {
                                    AddEnemyInRange(neighbour);
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool AreEnemiesThreatening { get { return EnemiesThreatening.Count > 0 && !HasVictimKillAnimEnded; } }

        /// <summary>
        /// Rejects enemies that are dead, about to die, immortal, or not in a threatening or normal
        /// state. A ray from the victim's head toward the enemy, over their full distance and
        /// against the static collider layers, must then hit nothing.
        /// </summary>
        private bool ReadyToThreat(EnemyCharacter _enemyCharacter)
        {
            if (_enemyCharacter.GetDeadOrAboutToDie() || _enemyCharacter.GetIsImmortal() || !_enemyCharacter.GetIsThreateningOrNormal())
            {
                return false;
            }

            var victim = Victim.Entity as NpcCharacter;
            var vectorToEnemy = _enemyCharacter.Position - victim.Position;

            var victimHeadPosition = victim.GetHeadPosition();
            var isEnemyBlockedByWall = Physics.Raycast(
                victimHeadPosition, vectorToEnemy, vectorToEnemy.magnitude, (int)SharedBaseLib.System.Layers.StaticCollidersLayersMaskPreset);

            return !isEnemyBlockedByWall;
        }

        /// <summary>
        /// Returns true only when threatening actually started; an enemy already in the list is not
        /// added twice.
        /// </summary>
        private bool AddEnemyInRange(EnemyCharacter _enemyCharacter)
        {
            var threateningStarted = false;
            if (_enemyCharacter.GetIsInCombat())
            {
                EnemiesFightingCount++;
            }
            else
            {
                threateningStarted = _enemyCharacter.StartThreatening(Victim);
                if (threateningStarted && !EnemiesThreatening.Contains(_enemyCharacter))
                {
                    EnemiesThreatening.Add(_enemyCharacter);
                }
            }

            return threateningStarted;
        }

        /// <summary>
        /// Also stops listening to the killer's animation events, releasing the listener registered
        /// in StartKillVictim; this is skipped if the killer is gone or detached.
        /// </summary>
        private void HitVictim()
        {
            IsVictimHit = true;

            if (Killer.GameEntity != null && Killer.GameEntity.IsAttached)
            {
                Killer.GameEntity.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
            }
        }

        /// <summary>
        /// Strips the ThreatVictim buff from the enemy, passing int.MaxValue as the second argument
        /// of RemoveBuffs.
        /// </summary>
        private static void RemoveBuffFromEnemy(EntityId _enemyId)
        {
            var enemy = _enemyId.Entity as EnemyCharacter;
            enemy.Buffs.RemoveBuffs(UI.LogicInterface.EBuffType.ThreatVictim, int.MaxValue);
        }
    }
}
