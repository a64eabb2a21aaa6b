/*
 * Places a lure at the target's position that, after a start delay, draws one enemy per turn into
 * a JackBoxed condition aimed at a zone near that enemy. Each turn, Update ranks nearby eligible
 * enemies by path length and takes the first one for which a zone is found. This repeats until the
 * throw-target budget is spent or the end turn, set by the projectile delay, arrives. Unlike the
 * greedy area, ending resets no payloads.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    /// <summary>
    /// For 'Jack in the Box' skill. 
    /// </summary>
    public class JackBoxAreaSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where TPayload : ISkillPayload
        where T : ISkillsCarrier
    {

        public JackBoxAreaSkillEffect(IRule _owner, ETargetSource _targetSource)
            : base(EEffectType.JackArea, _owner, _targetSource)
        {
        }


        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            var entity = TargetEntityId.GetEntity<IPositionEntity>();
            return new EffectInstance(this, entity, _stats);
        }


        protected class EffectInstance : EffectInstanceBase, SkillAreaHelper.IAreaInstance
        {
            private const float ZoneRadius = 0.5f;
            private const int ZoneCount = 9;
            /// <summary>
            /// Only entities of the EnemyCharacter type are scanned, although each is read as an
            /// NpcCharacter.
            /// </summary>
            private const EntityTypes.EType TargetType = EntityTypes.EType.EnemyCharacter;

            /// <summary>
            /// With a start delay of 2 and a projectile delay of 5, cast at turn 10, scanning
            /// begins at turn 12 and the instance ends after its scan at turn 15. If the start
            /// delay is not below the projectile delay, the instance runs a single scan at its
            /// start turn and then ends.
            /// </summary>
            private readonly int m_startTurn;
            private readonly int m_endTurn;
            private readonly float m_attractRadiusSqr;
            private readonly int m_maxAffectedCount;
            /// <summary>
            /// Counts enemies over the whole lifetime and is never lowered.
            /// </summary>
            private int m_affectedCount;
            private int m_lastTurnUpdate = -1;
            
            public EffectInstance(JackBoxAreaSkillEffect<T, TPayload> _effect, IPositionEntity _entity, IBuffedStatsCollectionHandle _stats)
                : base(_effect)
            {
                int jackBoxTurns = _stats.Get_int(EStatType.Rule_JackBoxStartDelay);
                int projectileTurns = _stats.Get_int(EStatType.Rule_ProjectileDelay);
                float attractionRadius = _stats.Get_float(EStatType.Rule_AttractionRange);

                m_maxAffectedCount = _stats.Get_int(EStatType.Rule_ThrowTargets);
                AreaCenter = _entity.Position;
                m_startTurn = LogicMain.CurrentTurn + jackBoxTurns;
                m_endTurn = LogicMain.CurrentTurn + projectileTurns;
                // Stored squared so Update can compare it with squared distances and squared path
                // lengths.
                m_attractRadiusSqr = attractionRadius * attractionRadius;

                AffectedCharacters = new BBList<SkillAreaHelper.AffectedNpc>();
                SkillAreaHelper.FindZones(this, ZoneCount, ZoneRadius);
                Zones[0].IsFree = false;
            }


            /// <summary>
            /// Until the start turn it returns true and does nothing; after that it scans at most
            /// once per turn, and the result always comes from ExitIfDone.
            /// </summary>
            public override bool Update(IRulesCarrier _entity)
            {
                int turn = LogicMain.CurrentTurn;
                if (turn < m_startTurn || m_lastTurnUpdate == turn)
                {
                    return true;
                }

                m_lastTurnUpdate = turn;

                // check if nothing to do
                if (m_affectedCount >= m_maxAffectedCount)
                {
                    return ExitIfDone();
                }

                // scan for affected characters
                Engine.Helpers.ClearIfNotEmpty(AffectedCharacters);

                int count = LogicMain.EntityManager.GetEntityCount(TargetType);
                for (int i = 0; i < count; ++i)
                {
                    var npc = LogicMain.EntityManager.GetEntity<NpcCharacter>(TargetType, i);
                    if (npc.Id == EntityId.InvalidId)
                    {
                        continue;
                    }

                    float distSqr = npc.Position.DistanceSquared(AreaCenter);
                    if (distSqr >= m_attractRadiusSqr)
                    {
                        continue;
                    }

                    if (!MayGetJacked(npc))
                    {
                        continue;
                    }

                    if (!SkillAreaHelper.CouldPotentiallyReachArea(this, npc))
                    {
                        continue;
                    }

                    // DummyPath is read right after CouldPotentiallyReachArea, and the path must
                    // be shorter than the attraction radius: a radius of 5 drops a 6-unit path.
                    float length = SkillAreaHelper.DummyPath.CalculateLength();
                    if (length * length >= m_attractRadiusSqr)
                    {
                        continue; // No overlap with the skill's area
                    }

                    AffectedCharacters.Add(new SkillAreaHelper.AffectedNpc(npc, length));
                }

                if (AffectedCharacters.Count <= 0)
                {
                    return ExitIfDone();
                }

                AffectedCharacters.Sort();

                // Get first entry with valid zone
                NpcCharacter npc1 = null;
                int zoneIdx = -1;
                // Walks the sorted list and stops at the first enemy for which FindClosestZoneIdx
                // returns a zone; if none gets one, nothing happens this turn.
                for (int i=0; i<AffectedCharacters.Count; ++i)
                {
                    npc1 = AffectedCharacters[i].Npc;
                    zoneIdx = SkillAreaHelper.FindClosestZoneIdx(this, npc1.Position);
                    if (zoneIdx >= 0)
                    {
                        break;
                    }
                }

                if (zoneIdx < 0)
                {
                    return ExitIfDone();
                }
                
                // At most one enemy is affected per turn, so a ThrowTargets budget of 3 takes at
                // least three scanning turns.
                ++m_affectedCount;

                CharacterCondition characterCondition = npc1.CharacterStateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;
                JackBoxConditionState.Payload payload = characterCondition.GetPayload<JackBoxConditionState.Payload>(EStateType.CharacterCondition_JackBoxed);
                // The payload gets the chosen zone's position and the area centre.
                payload.Set(Zones[zoneIdx].Position, AreaCenter);

                // The buff runs one turn longer than the distance to the end turn: at turn 12 with
                // an end turn of 15, it lasts 4 turns.
                var buff = new AdditiveNumberBuff(EBuffType.JackInTheBox, (m_endTurn - turn) + 1, 1.0f);
                npc1.Buffs.AddBuff(buff);

                // An alarmed enemy is forced back to Unaware before the condition change; other
                // awareness states stay as they are.
                if (npc1.StateMachines is ICharacterAwarenessCarrier carrier)
                {
                    EStateType currentState = carrier.CharacterAwareness.CurrentStateType;
                    if (currentState == EStateType.CharacterAwareness_Alarmed)
                    {
                        carrier.CharacterAwareness.ChangeStateForced(EStateType.CharacterAwareness_Unaware);
                    }
                }

                characterCondition.ExternalChange(EStateType.CharacterCondition_JackBoxed);

                return ExitIfDone();
            }


            public override void Abort(IRulesCarrier _entity)
            {
                // nothing to do here
            }
            


            /// <summary>
            /// Same checks as the greedy lure, except that coin-ignoring NPCs and drone robots are
            /// not excluded; only spider robots are.
            /// </summary>
            private static bool MayGetJacked(NpcCharacter _npc)
            {
                if (!(_npc.CharacterStats is ICharacterConditionStats))
                {
                    return false;
                }

                if (_npc.CharacterStats.Get_int(EStatType.Character_Condition_IsJackBoxed) > 0)
                {
                    return false;
                }

                // Check: Awareness state - Knowingly in combat
                if (_npc.GetKnowinglyInCombat())
                {
                    return false;
                }

                if (_npc.NpcDefinition.Definition.Category == AcierProtocol.ENpcCategory.Content_Enemy_Robot_Spider)
                {
                    return false;
                }

                var condition = _npc.CharacterStateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;
                return condition.IsStateChangeAllowed;
            }


            /// <summary>
            /// Only reports whether the end turn is still ahead; no payloads are reset when the
            /// instance ends.
            /// </summary>
            private bool ExitIfDone()
            {
                return m_endTurn > LogicMain.CurrentTurn;
            }



            public BBList<SkillAreaHelper.AffectedNpc> AffectedCharacters { get; set; }

            public BBList<SkillAreaHelper.Zone> Zones { get; set; }

            public bool[,] ZoneConnections { get; set; }

            public Vector3 AreaCenter { get; set; }
        }
    }
}
