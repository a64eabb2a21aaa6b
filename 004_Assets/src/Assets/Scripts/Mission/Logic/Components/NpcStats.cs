/*
 * Gives NPCs extra stat helpers, tracks which patrol each NPC belongs to, and sets its navigation
 * avoidance priority. Once registered, it listens for stat changes; a new patrol id stat resolves
 * to a patrol entity, and the Patrol setter calls PatrolHelper.Remove on the previous patrol.
 * Activation raises the game-wide maximum detection range, and attaching picks an avoidance
 * priority from the NPC's entity type and interaction type.
 */
using System;
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;


namespace Assets.Scripts.Mission.Logic.Components
{
    public abstract class NpcStats : CharacterStats
    {
        /// <summary>
        /// The NPC and map-generator helpers go after the base character helpers, so the base
        /// helpers keep their order at the front of the array.
        /// </summary>
        public static new readonly IStatsHelper[] StatsHelpers = new BBList<IStatsHelper>(
            CharacterStats.StatsHelpers
        ).Concat(
            new IStatsHelper[] {
                StatsHelper<NpcStatsHelper>.Instance,
                StatsHelper<MapGeneratorStatsHelper>.Instance
            }
        ).ToArray();

        private Entities.Patrol m_Patrol;

        protected NpcStats(IEntity _entity, IStatsHelper[] _statHelpers)
            : base(_entity, _statHelpers) {}


        public override void OnRegistered() {
            base.OnRegistered();

            AddListener(OnStatValueChanged);
        }

        public override void OnUnregistered() {
            base.OnUnregistered();

            RemoveListener(OnStatValueChanged);

            // Clearing Patrol here runs the setter, so PatrolHelper.Remove is called for the
            // current patrol before the NPC goes.
            Patrol = null;
        }

        public Entities.Patrol Patrol {
            get { return m_Patrol; }
            private set {
                // Setting the same patrol again does nothing; a new patrol is only stored, with no
                // matching add call here.
                if (m_Patrol != value) {
                    if (m_Patrol != null) {
                        PatrolHelper.Remove(m_Patrol, Entity.Id, false);
                    }

                    m_Patrol = value;
                }
            }
        }

        public override void OnActivate() {
            base.OnActivate();

            float preExistingMaxRange = LogicMain.GameStats.Get_float(EStatType.Game_MaxDetectionRange);
            // Uses entry 2 of DetectionDistances; the game stat only grows, e.g. it stays at 30
            // when this NPC gives 20.
            LogicMain.GameStats.Set_float(EStatType.Game_MaxDetectionRange, Math.Max(preExistingMaxRange, ((NpcDefinition)(object)(this.Entity.Definition)).Definition.DetectionDistances[2]));
        }

        protected void OnStatValueChanged(IReadonlyStatValue _statValue, IStatValueWrapper _previousValue) {
            if (_statValue.StatType == EStatType.Npc_PatrolId) {
                EntityId patrolId = _statValue.Value_EntityId;

                // An invalid id clears the patrol; any other id is looked up as a Patrol entity.
                if (patrolId == EntityId.InvalidId) {
                    Patrol = null;
                } else {
                    Patrol = patrolId.GetEntity<Entities.Patrol>();
                }
            }
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent) {
            base.Attach(_wrapperComponent);

            // Base Values: Op - 75, Enemy - 50, City - 25

            NpcCharacter npc = (NpcCharacter)Entity;

            int priority = 0;
            switch (npc.NpcDefinition.EntityType) {
                case EntityTypes.EType.EnemyCharacter:
                    priority = 50;
                    break;

                default:
                    priority = 75;
                    break;
            }

            // Merchant or mission NPCs get 25 whatever their type, e.g. an enemy merchant ends at
            // 25, not 50.
            switch (npc.NpcDefinition.Definition.InteractionType) {
                case Definitions.NpcData.NpcDefinition.ENpcInteractionType.Merchant:
                case Definitions.NpcData.NpcDefinition.ENpcInteractionType.Mission:
                    priority = 25;
                    break;
            }

            npc.UnityComponentCache.NavMeshAgent.avoidancePriority = priority;
        }
    }
}
