/*
 * Builds the bench hotspot entities for a mission and keeps track of the crowd NPCs seated on
 * them. For each active bench GameObject, CreateObject makes a Bench entity at the object's pose.
 * It takes seat poses from named child objects and fills each NPC seat with a random crowd
 * character. It then snaps the interaction locators onto the walkable NavMesh and attaches a head
 * icon. The list of eligible NPC types is built once from the game database and reused for every
 * later bench. The remaining overrides pass player exit and kill requests to the player's
 * KillFromBench component and AssassinCharacter.ExitBench.
 */
using System.Collections.ObjectModel;
using static Assets.Scripts.Mission.Definitions.EntityData;
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Utilities;
using AcierProtocol;
using SolraDor.Messenger;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

using SharedBaseLib.Core;
using SharedBaseLib.System;


namespace Assets.Scripts.Mission.Motion.Hotspots
{
    public class BenchManager : HideoutManager<Bench>
    {
        #region enums

        /// <summary>
        /// Tells ExitBench why the player is leaving; OnExitHideout passes StandUpFromBench and
        /// KillFromBench passes KillFromBench.
        /// </summary>
        public enum ELeaveReason
        {
            KillFromBench,
            StandUpFromBench,
            None
        }

        #endregion

        #region fields

        /// <summary>
        /// Maps each NPC spawned onto a seat to that seat, so GetBenchSeatByEntityId can find a
        /// seated NPC's seat from its id.
        /// </summary>
        private BBDictionary<EntityId, Bench.Seat> m_EntitiesOnBenches = new BBDictionary<EntityId, Bench.Seat>();

        /// <summary>
        /// Cache of NPC definitions allowed to sit on benches. It is filled by
        /// CollectExistingCrowdCharacterTypes and shared by all benches this manager creates.
        /// </summary>
        private BBList<NpcDefinition> m_npcTypes = new BBList<NpcDefinition>();

        #endregion


        #region constructors

        public BenchManager()
            : base("Benches")
        {
            // Sets the base class flag LeaveHideoutAfterKill on every bench manager.
            this.LeaveHideoutAfterKill = true;
        }
        #endregion

        #region methods

        protected override void CreateObject(GameObject _go)
        {
            MissionHotspots hotspotsInMission = Singleton<MissionManager>.Instance.MissionMain.GetComponent<MissionHotspots>();
            // Inactive hotspots get no entity, seats, NPCs or icon.
            if (hotspotsInMission.HotspotIsActive(_go))
            {
                // Runs before the seats are filled so SpawnRandomNpcOnSeat has types to pick from;
                // it rescans only while the cache is still empty.
                this.CollectExistingCrowdCharacterTypes();

                Vector3 inMissionPosition = _go.transform.position;
                Quaternion inMissionRotation = _go.transform.rotation;

                EntityWrapperComponent entityWrapper = _go.AddComponentIfNotExist<EntityWrapperComponent>();

                Bench entity = global::Assets.Scripts.Mission.Logic.Helpers.CreateRegisterAttachEntity<Bench>(Singleton<Definitions.InteractableObjectData>.Instance.GetDefinitionByName("Bench"), entityWrapper);
                entity.Position = inMissionPosition;
                entity.Rotation = inMissionRotation;

                // Each seat is optional: a seat is set only when a child with that exact name
                // exists, and NPCs are spawned only for NPC seats that exist.
                GameObject seatPlayerTransform = _go.FindChildByName("PlayerSeat");
                if (seatPlayerTransform != null)
                {
                    entity.SetSeat(Bench.ESeats.Player, seatPlayerTransform.transform.position, seatPlayerTransform.transform.rotation);
                }

                seatPlayerTransform = _go.FindChildByName("LeftNPCSeat");
                if (seatPlayerTransform != null)
                {
                    entity.SetSeat(Bench.ESeats.LeftNPC, seatPlayerTransform.transform.position, seatPlayerTransform.transform.rotation);
                    SpawnRandomNpcOnSeat(entity.GetSeat(Bench.ESeats.LeftNPC));
                }

                seatPlayerTransform = _go.FindChildByName("RightNPCSeat");
                if (seatPlayerTransform != null)
                {
                    entity.SetSeat(Bench.ESeats.RightNPC, seatPlayerTransform.transform.position, seatPlayerTransform.transform.rotation);
                    SpawnRandomNpcOnSeat(entity.GetSeat(Bench.ESeats.RightNPC));
                }

                // Runs after all seats are set and their NPCs spawned.
                entity.OnActivate();

                ReadOnlyCollection<Locator> locators = entity.InteractionLocators.Locators;
                for (int i = 0; i < locators.Count; ++i)
                {
                    Locator locator = locators[i];

                    NavMeshHit navMeshHit;
                    // Locators with no walkable NavMesh point within 2 units are deactivated
                    // rather than left off the mesh.
                    if (NavMesh.SamplePosition(locator.Position.transform.position, out navMeshHit, 2, NavMeshLayers.WalkableLayerMaskPreset))
                    {
                        // Step's world position is read before Position moves and written back
                        // after, so Step ends where it started; when Step is null the value is not
                        // used.
                        Vector3 stepPosition = locator.Step != null ? locator.Step.transform.position : navMeshHit.position;

                        locator.Position.transform.position = navMeshHit.position;

                        if (locator.Step != null)
                            locator.Step.transform.position = stepPosition;
                    }
                    else
                    {
                        locator.Position.SetActive(false);
                    }
                }

                var headIconAttachment = new ApproachEntityIcon();
                entity.HeadIcon.IconAttachment = headIconAttachment;
                // Places the icon 2 units above the entity's origin.
                headIconAttachment.Offset3D = new Vector3(0.0f, 2.0f, 0.0f);
                headIconAttachment.SetIcon(IconMaterial.InteractHaystack, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.ApproachIcon);
                // Tapping the icon runs the base class InteractAction.
                headIconAttachment.SetInteractable(true, this.InteractAction);
            }
        }

        protected override bool IsIdlingInHideout()
        {
            // True only while the player's Base animation layer is running the BenchIdle task.
            return LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.BenchIdle;
        }

        protected override bool OnExitHideout(Logic.Entities.AssassinCharacter _assassin, Vector3 _destination)
        {
            // The KillFromBench component is notified before the player stands up, which is also
            // the order KillFromBench uses.
            LogicMain.PlayerEntity.KillFromBench.OnExitHideout();
            return _assassin.ExitBench(_destination, ELeaveReason.StandUpFromBench);
        }

        protected override bool OnKill(EntityId _id)
        {
            return LogicMain.PlayerEntity.KillFromBench.OnKill(_id);
        }

        public bool KillFromBench(AssassinCharacter _assassin)
        {
            LogicMain.PlayerEntity.KillFromBench.OnExitHideout();
            // Vector3.zero is passed as the destination because leaving with the KillFromBench
            // reason uses no stand-up target here.
            return _assassin.ExitBench(Vector3.zero, ELeaveReason.KillFromBench);
        }

        private void SpawnRandomNpcOnSeat(Bench.Seat _seat)
        {
            // Does nothing when no eligible NPC type was found, which leaves the seat empty.
            if (m_npcTypes.Count > 0)
            {
                var newEntity = global::Assets.Scripts.Mission.Logic.Helpers.CreateEntity<CrowdCharacter>(GetRandomCrowdCharacterType());
                LogicMain.EntityManager.RegisterEntity(newEntity);

                var crowdEntity = (CrowdCharacter) newEntity;

                CharacterCondition characterCondition = Assets.Scripts.Engine.Helpers.Cast<ICharacterConditionCarrier>(crowdEntity.CharacterStateMachines).CharacterCondition;
                // Puts the NPC into the OnBench condition before it is placed and activated.
                characterCondition.ExternalChange(EStateType.CharacterCondition_OnBench);

                newEntity.Position = _seat.Position;
                newEntity.Rotation = _seat.Orientation;

                // The seat and the dictionary both record the occupant; Add is given the new
                // entity's id as the key.
                _seat.EntityId = newEntity.Id;
                m_EntitiesOnBenches.Add(newEntity.Id, _seat);

                // Activation comes last, after condition, position and rotation are set.
                crowdEntity.OnActivate();
            }
        }

        public Bench.Seat GetBenchSeatByEntityId(EntityId _id)
        {
            Bench.Seat seat = null;
            // When the id was not seated by this manager, seat keeps its null start value.
            m_EntitiesOnBenches.TryGetValue(_id, out seat);
            return seat;
        }

        private NpcDefinition GetRandomCrowdCharacterType()
        {
            // The bounds passed are 0 and Count - 1; with 3 cached types the call is Rand(0, 2).
            int randomIndex = LogicMain.Random.Rand(0, m_npcTypes.Count - 1);
            return m_npcTypes[randomIndex];
        }

        private void CollectExistingCrowdCharacterTypes()
        {
            // The scan runs only while the cache is empty, so its result is reused across benches.
            // If nothing matched, the next bench scans again.
            if (m_npcTypes.Count == 0)
            {
                var safeGameDb = Main.SafeGameDb;
                EEra age = Main.Instance.SceneLoader.CurrentMissionDescription.Age.Fix();
                var data = safeGameDb.GetSubDB(typeof(NpcDefinition)).Data;
                foreach (var gameId in data.Keys)
                {
                    var definition = data[gameId] as NpcDefinition;
                    var humanoidDef = safeGameDb.GetItem<global::Database.HumanoidDef>(definition.HumanoidGameID);

                    if (humanoidDef != null)
                    {
                        // A definition is kept only if all of these hold: its humanoid exists, has
                        // a non-zero AtlasPage, belongs to the current mission's era and may sit
                        // on a bench. Its CharType must also be Male or Female, and its entity
                        // type must be CrowdCharacter.
                        if (humanoidDef.AtlasPage != 0 &&
                            Era.Contains(humanoidDef.Age, age) &&
                            humanoidDef.MaySitOnBench)
                        {
                            if (humanoidDef.CharType == global::Database.HumanoidDef.ECharType.Male ||
                                humanoidDef.CharType == global::Database.HumanoidDef.ECharType.Female)
                            {
                                if (definition.EntityType == EntityTypes.EType.CrowdCharacter)
                                {
                                    m_npcTypes.Add(definition);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
