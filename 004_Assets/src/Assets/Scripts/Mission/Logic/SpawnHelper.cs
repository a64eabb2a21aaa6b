/*
 * Builds scene GameObjects for the player, hirelings and NPCs from database definitions and links
 * each to its logic entity through EntityWrapperComponent. The player is built in one pass: the
 * entity is created and registered, the humanoid, weapon and helper components are added, then the
 * scene is notified. Hirelings take two steps: CreateHireling prepares a hidden, collider-less
 * object parked high above the character pool, and SpawnHireling later places it, creates and
 * registers the entity, re-enables it and fades it in, with ComputeSpawnPos searching the NavMesh
 * for a reachable spot. NPC objects come from CreateNpc for an entity that already exists, and
 * PostSetupNpc adds icons and stats afterwards.
 */
using System;
using Database;
using Humanoids;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using static Assets.Scripts.Mission.Definitions.EntityData;
using static Assets.Scripts.Mission.Definitions.NpcData;
using static Assets.Scripts.Mission.Logic.CharacterPooling.LogicAdapter;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using static Assets.Scripts.Mission.Logic.RuleSystem.RulesCollection;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using AcierProtocol;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Debug = SolraDor.Debug;

namespace Assets.Scripts.Mission.Logic
{
    public static class SpawnHelper
    {

        /// <summary>
        /// The entity is created and registered before the GameObject exists, and wrapper.Entity is
        /// set before LogicMain.InitPlayer receives the object, so the object is already linked
        /// when InitPlayer runs. The result is parented under _transform and placed at its world
        /// position and rotation.
        /// </summary>
        public static GameObject SpawnPlayer(IAvatarDefinition _definition, Transform _transform)
        {
            Debug.Profiling.Start("SpawnHelper::SpawnPlayer", float.MaxValue);

            // Create character entity
            PlayerCharacter entity = Helpers.CreateEntity<PlayerCharacter>(_definition);
            LogicMain.EntityManager.RegisterEntity(entity);

            AssassinRendering.ResetStaticPrivates();

            // Effect packages from the definition's rules are prepared before the humanoid is
            // built.
            SetupEffects(_definition);

            HumanoidDef humanoidDef = Main.Instance.GameDB.GetItem<HumanoidDef>(_definition.HumanoidGameID);

            // The appearance comes from the entity's own CharacterAppearance, so the entity must
            // exist before this call.
            GameObject go = Singleton<HumanoidFactory>.Instance.CreateHumanoidFromDefinition(humanoidDef, false, entity.CharacterAppearance, "Player", null);

            ItemDef itemDef = Main.Instance.GameDB.GetItem<ItemDef>(_definition.WeaponGameID);
            // Reuses a WeaponHandler already on the prefab instead of adding a second one.
            WeaponHandler weapon = go.AddComponentIfNotExist<WeaponHandler>();
            weapon.Initialize(itemDef);

            EntityWrapperComponent wrapper = go.AddComponent<EntityWrapperComponent>();
            // The GetEntity call further down reads the entity back through this link.
            wrapper.Entity = entity;

            LogicMain.InitPlayer(go);

            NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
            // In Unity avoidance, lower numbers take precedence; hirelings get the same 25 once
            // SpawnHireling runs.
            agent.avoidancePriority = 25;

            // A scene object named MapScenario must exist, because GetComponent is called on the
            // result directly.
            GameObject mapScenario = GameObject.Find("MapScenario");
            RenderingCharacterLightingSettings settings = mapScenario.GetComponent<RenderingCharacterLightingSettings>();
            // Without RenderingCharacterLightingSettings the renderers keep the shadow setting
            // they were created with; with it, each child renderer receives shadows only when
            // IsAnimus is true.
            if (settings != null)
            {
                Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].receiveShadows = settings.IsAnimus;
                }
            }

            go.transform.parent = _transform;
            Assets.Scripts.Mission.Helpers.SetTransformAndActivate(go, _transform.position, _transform.rotation);
            go.AddComponentIfNotExist<AnimatorIK>();

            go.AddComponentIfNotExist<AudioFootstepPlayer>();
            AnimatorSoundStart anim_sounds = go.AddComponentIfNotExist<AnimatorSoundStart>();
            anim_sounds.Attach();

            go.AddComponentIfNotExist<AlternativeCharacterMesh>();

            PlayerCharacter player = wrapper.GetEntity<PlayerCharacter>();

            player.HeadIcon.IconAttachment = new EntityIcon();

            go.AddComponent<SlowMotionEventManager>();

            GameObject main = GameObject.FindGameObjectWithTag("Main");
            // Calls OnPlayerSpawned with the player on every script of the Main-tagged object and
            // its children; DontRequireReceiver means no error when nothing handles it. A
            // Main-tagged object must exist.
            main.BroadcastMessage("OnPlayerSpawned", go, SendMessageOptions.DontRequireReceiver);

            // The critical-health effect prefab is loaded from Resources and parented under the
            // player so it follows the player's transform.
            GameObject critical = (GameObject)GameObject.Instantiate(UnityEngine.Resources.Load("Effects/Prefabs/CriticalHealthEffect") as GameObject);
            critical.transform.parent = go.transform;

            Debug.Profiling.Stop();

            return go;
        }

        /// <summary>
        /// Builds a pooled hireling object with no entity: weapon hidden, body renderer, IK and
        /// collider disabled, avoidance lowered, and the object parked under the pool node.
        /// SpawnHireling undoes each of these steps.
        /// </summary>
        public static GameObject CreateHireling(IAvatarDefinition _definition)
        {
            Debug.Profiling.Start("SpawnHelper::CreateHireling", float.MaxValue);

            SetupEffects(_definition);

            // Built from the definition because no entity exists yet, unlike SpawnPlayer, which
            // uses the entity's component.
            Assets.Scripts.Database.CharacterAppearance appearance = new Assets.Scripts.Database.CharacterAppearance(_definition);

            GameObject hireling = Singleton<HumanoidFactory>.Instance.CreateHumanoidFromDB(
                _definition.HumanoidGameID,
                false,
                appearance,
                "Player",
                null);
            hireling.transform.parent = LogicMain.CharacterManager.CharacterPoolNode.transform;
            // World point (0, 10000, 0), well away from the play area.
            hireling.transform.position = Vector3.up * 10000f;

            ItemDef itemDef = Main.Instance.GameDB.GetItem<ItemDef>(_definition.WeaponGameID);
            // A missing weapon item only logs, and the hireling is kept without a WeaponHandler.
            if (itemDef != null)
            {
                WeaponHandler weapon = hireling.AddComponentIfNotExist<WeaponHandler>();
                weapon.Initialize(itemDef);
                weapon.ShowWeapon(false);
            }
            else
            {
                Log.Debug("SpawnHelper->CreateHireling: Hireling Spawned without weapon", Debug.EDebugCategory.NPC);
            }

            hireling.AddComponent<EntityWrapperComponent>();
            NavMeshAgent agent = hireling.GetComponent<NavMeshAgent>();
            // While parked: priority 100 and no obstacle avoidance; SpawnHireling restores 25 and
            // high-quality avoidance.
            agent.avoidancePriority = 100;
            agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

            // Only the Body_LOD0 renderer is hidden; other child renderers keep their state.
            Transform bodyTransform = hireling.transform.FindChild("Body_LOD0");
            if (bodyTransform != null)
            {
                bodyTransform.gameObject.GetComponent<Renderer>().enabled = false;
                bodyTransform.gameObject.GetComponent<Renderer>().receiveShadows = false;
            }

            AnimatorIK animatorIk = hireling.AddComponentIfNotExist<AnimatorIK>();
            animatorIk.enabled = false;
            
            // Disables the first Collider on the root; SpawnHireling re-enables that same one.
            hireling.GetComponent<Collider>().enabled = false;

            Debug.Profiling.Stop();
            return hireling;
        }

        /// <summary>
        /// Places the hireling behind the target: the search direction is the target's rotation
        /// turned 180 degrees about Y, with distances from 10 down to 5 and a complete path
        /// required from the candidate to the target. For a target facing +Z, the first candidate
        /// is 10 units toward -Z.
        /// </summary>
        public static HirelingCharacter SpawnHireling(IAvatarDefinition _definition, GameObject _go, EntityId _targetEntityId)
        {
            GameEntity targetEntity = _targetEntityId.GameEntity;

            NavMeshPath path;
            Vector3 position = ComputeSpawnPos(targetEntity.Position,
                targetEntity.Rotation * Quaternion.Euler(0, 180, 0), 10, 5,
                LogicConstants.AutoPassableNavMeshLayerMask, true, out path);

            Quaternion rotation = Quaternion.identity;
            // ComputeSpawnPos still returns its last candidate when no path was found, so in that
            // case both position and rotation are replaced with the target's own pose.
            if (path == null)
            {
                position = targetEntity.Position;
                rotation = targetEntity.Rotation;
            } else
            {
                // Turns the hireling to face the target from the chosen spot.
                rotation = Quaternion.LookRotation(targetEntity.Position - position);
            }


            return SpawnHireling(_definition, _go, _targetEntityId, position, rotation);
        }

        /// <summary>
        /// Activates an object from CreateHireling at the given pose. The body and weapon are shown
        /// and the object placed before the entity exists; TargetEntityId is set before
        /// RegisterEntity, and wrapper.Entity is set before OnActivate, so the entity is linked
        /// when it activates.
        /// </summary>
        public static HirelingCharacter SpawnHireling(IAvatarDefinition _definition, GameObject _go, EntityId _targetEntityId, Vector3 _position, Quaternion _rotation)
        {
            Debug.Profiling.Start("SpawnHelper::SpawnHireling", float.MaxValue);

            Transform bodyTransform = _go.transform.FindChild("Body_LOD0");
            if(bodyTransform != null)
                bodyTransform.gameObject.GetComponent<Renderer>().enabled = true;

            WeaponHandler weaponHandler = _go.GetComponent<WeaponHandler>();
            if (weaponHandler != null)
                weaponHandler.ShowWeapon(true);

            Assets.Scripts.Mission.Helpers.SetTransformAndActivate(_go, _position, _rotation);

            HirelingCharacter entity = Helpers.CreateEntity<HirelingCharacter>(_definition);
            entity.HirelingCharacterStateMachines.HirelingMain.TargetEntityId = _targetEntityId;
            LogicMain.EntityManager.RegisterEntity(entity);
            entity.Position = _position;
            entity.Rotation = _rotation;

            NavMeshAgent agent = _go.GetComponent<NavMeshAgent>();
            agent.avoidancePriority = 25;
            agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

            EntityWrapperComponent wrapper = _go.GetComponent<EntityWrapperComponent>();
            wrapper.Entity = entity;

            entity.OnActivate();

            // Relies on the Collider and AnimatorIK that CreateHireling disabled still being on
            // the object.
            _go.GetComponent<Collider>().enabled = true;
            _go.GetComponent<AnimatorIK>().enabled = true;

            // Every child renderer, the body included, is set not to receive shadows.
            Renderer[] renders = _go.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].receiveShadows = false;
            }

            // Fades the hireling in over 1.5 seconds through an ObjectFade, which is reused if one
            // is already present.
            ObjectFade fader = _go.AddComponentIfNotExist<ObjectFade>();
            fader.FadeMode = EFadeMode.FadeIn;
            fader.FadeDuration = 1.5f;
            fader.OnFadeDoneCallback = (ObjectFadeCallbacks.OnFadeFinishedDestroySelf);
            fader.FadeIn();

            Debug.Profiling.Stop();
            return entity;
        }

        /// <summary>
        /// Hides the weapon first, then hands the entity to CharacterHelper.Despawn.
        /// </summary>
        public static void DespawnHireling(HirelingCharacter _entity)
        {
            GameObject go = _entity.GameObject;
            go.GetComponent<WeaponHandler>().ShowWeapon(false);
            CharacterHelper.Despawn(_entity);
        }

        /// <summary>
        /// Builds the object for the entity already held in _ed. Only EnemyCharacter objects get
        /// the Enemy tag; every other type is passed a null tag. HumanoidPrefabOverride is used
        /// only when it is a valid GameID.
        /// </summary>
        public static GameObject CreateNpc(EntityData _ed)
        {
            Debug.Profiling.Start("SpawnHelper::CreateNpc", float.MaxValue);

            INpcDefinition npcDefinition = Singleton<Definitions.NpcData>.Instance.GetDefinition(_ed.NpcType);
            EType entityType = npcDefinition.EntityType;

            bool isEnemy = entityType == EType.EnemyCharacter;
            string tag = (isEnemy ? "Enemy" : null);

            HumanoidDef humanoidDef = Main.Instance.GameDB.GetItem<HumanoidDef>(npcDefinition.HumanoidGameID);

            ICharacterAppearance appearance = _ed.Entity.FindComponent<Assets.Scripts.Mission.Logic.Components.CharacterAppearance>();

            GameObject go = Singleton<HumanoidFactory>.Instance.CreateHumanoidFromDefinition(humanoidDef, true, appearance, tag, GameID.IsValid(npcDefinition.HumanoidPrefabOverride) ? npcDefinition.HumanoidPrefabOverride : null);

            EntityWrapperComponent wrapper = go.AddComponent<EntityWrapperComponent>();

            AnimatorSoundStart anim_sounds = go.AddComponentIfNotExist<AnimatorSoundStart>();

            GameObject selectionCollider = null;

            // Verify gates the handler on the humanoid allowing every bit of the weapon type. With
            // WeaponFlags 0b0110 and type 0b0010, the AND gives 0b0010, which matches, so the
            // handler is added; with type 0b1000 the AND gives 0 and no handler is added.
            if (GameID.IsValid(npcDefinition.WeaponGameID)) 
            {
                ItemDef itemDef = Main.Instance.GameDB.GetItem<ItemDef>(npcDefinition.WeaponGameID);
                if (Assets.Scripts.Engine.Helpers.Verify((humanoidDef.WeaponFlags & (uint)itemDef.WeaponType) == (uint)itemDef.WeaponType, "{0} is not able to hold weapon type {1}", new object[] { humanoidDef.Name, itemDef.WeaponType }))
                {
                    WeaponHandler weapon = go.AddComponentIfNotExist<WeaponHandler>();
                    weapon.Initialize(itemDef);
                }
            }

            // The ranged weapon gets the same flag check, but through AddComponent, so an NPC with
            // both weapons carries two WeaponHandler components.
            if (GameID.IsValid(npcDefinition.RangedWeaponGameID)) 
            {
                ItemDef itemDef = Main.Instance.GameDB.GetItem<ItemDef>(npcDefinition.RangedWeaponGameID);

                if (Assets.Scripts.Engine.Helpers.Verify((humanoidDef.WeaponFlags & (uint)itemDef.WeaponType) == (uint)itemDef.WeaponType, "{0} is not able to hold ranged weapon type {1}", new object[] { humanoidDef.Name, itemDef.WeaponType }))
                {
                    //enemies do not unsheathe their throwing weapons, so do not use AddComponentIfNotExist
                    WeaponHandler weapon = go.AddComponent<WeaponHandler>();
                    weapon.Initialize(itemDef);
                }
            }

            // Enemies and the two interaction types look up a child named SelectionCollider; every
            // other type gets none.
            if (isEnemy)
            {
                selectionCollider = go.FindChildByName("SelectionCollider");
            }
            else if(entityType == EType.InteractionCharacter ||
                    entityType == EType.AwareInteractionCharacter)
            {
                selectionCollider = go.FindChildByName("SelectionCollider");
            }

            go.AddComponentIfNotExist<AnimatorIK>();

            go.transform.parent = LogicMain.CharacterManager.CharacterPoolNode.transform;

            // Unity's bool conversion is false for a missing or destroyed object, so NPCs without
            // that child are left untouched.
            if(selectionCollider)
            {
                selectionCollider.tag = "Interactable";
                selectionCollider.layer = Layers.InteractorsLayer;
            }

            Renderer[] renders = go.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].receiveShadows = false;
            }

            GameObject main = GameObject.FindGameObjectWithTag("Main");
            // Same broadcast as for the player, with OnNPCSpawned and the NPC object.
            main.BroadcastMessage("OnNPCSpawned", go, SendMessageOptions.DontRequireReceiver);

            Debug.Profiling.Stop();
            // Runs after Profiling.Stop, so its cost falls outside the measured span; it changes
            // nothing unless the NPC is currently in the OnBench condition.
            FixupLightProbeAnchor(go, _ed, EStateType.CharacterCondition_OnBench, "Head");

            return go;
        }

        /// <summary>
        /// Returns unchanged unless the entity is an NpcCharacter whose state machines implement
        /// ICharacterConditionCarrier and whose current condition equals _state. Then every child
        /// renderer takes the named child's transform as its light-probe anchor; if the child is
        /// missing, the anchor is null, and Unity then uses the renderer's bounds center.
        /// </summary>
        private static void FixupLightProbeAnchor(GameObject _rootGo, EntityData _ed, EStateType _state, string _nodeName)
        {
            GameObject go = _rootGo;
            var npc = _ed.Entity as NpcCharacter;
            if (npc == null)
            {
                return;
            }
            var cc = npc.CharacterStateMachines as ICharacterConditionCarrier;
            if (cc == null)
            {
                return;
            }

            if (go != null && cc.CharacterCondition.CurrentStateType == _state)
            {
                var r = go.GetComponentsInChildren<Renderer>();
                var rLen = r.Length;
                if (rLen > 0)
                {
                    var gHead = go.FindChildByName(_nodeName);
                    var anchorHead = gHead != null ? gHead.transform : null;
                    for (int i = 0; i < rLen; ++i)
                    {
                        r[i].probeAnchor = anchorHead;
                    }
                }
            }
        }

        /// <summary>
        /// Interaction characters get a visible approach icon and their relevance stat set. Every
        /// NPC's head icon becomes tappable and sends its entity id to
        /// AssassinInteraction.TapEntity. Map icon, display name and portrait name stats are
        /// written only for a valid map icon type, so the rolled loca ids are dropped otherwise.
        /// </summary>
        public static void PostSetupNpc(NpcCharacter _entity, bool _isRelevant, EMapIconType _mapIconType, int _rolledNameLocaId, int _rolledPortraitNameLocaId)
        {
            Debug.Profiling.Start("SpawnHelper::PostSetupNpc", float.MaxValue);

            // Setup entity ingredients
            InteractionCharacter interactionEntity = _entity as InteractionCharacter;
            if (interactionEntity != null)
            {
                var approachIcon = new ApproachEntityIcon();
                interactionEntity.HeadIcon.IconAttachment = approachIcon;
                approachIcon.Visible = true;
                approachIcon.SetIcon(interactionEntity.NpcDefinition.Definition.InteractionIcon, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.ApproachIcon);
                interactionEntity.InteractionCharacterStats.Set_bool(EStatType.Interaction_IsRelevant, _isRelevant);
            }

            _entity.HeadIcon.SetInteractable(_headIcon => PlayerHelper.AssassinInteraction.TapEntity(_headIcon.Entity.Id));

            if (_mapIconType != EMapIconType.Invalid_EMapIconType)
            {
                _entity.EntityStats.Set_int(EStatType.Entity_MapIconType, (int)_mapIconType);
                _entity.EntityStats.Set_int(EStatType.Entity_DisplayNameLocaKey, _rolledNameLocaId);
                _entity.EntityStats.Set_int(EStatType.Character_PortraitDisplayNameLocaKey, _rolledPortraitNameLocaId);
            }

            Debug.Profiling.Stop();
        }

        /// <summary>
        /// Distance runs from _maxDistance down to _minDistance in 0.5 steps, farthest first (10
        /// down to 5 gives 11 rings), and for each distance yaw offsets around _centerRotation's
        /// forward are tried in 10-degree steps up to 180. Each candidate is snapped to the
        /// walkable NavMesh within 50 units, and a path is computed toward the center when
        /// _centerIsTarget is true, or from it otherwise, with _layerMask; all loops stop at the
        /// first complete path. If _minDistance exceeds _maxDistance, nothing is tried and the zero
        /// vector comes back.
        /// </summary>
        public static Vector3 ComputeSpawnPos(Vector3 _centerPosition, Quaternion _centerRotation, float _maxDistance, float _minDistance, int _layerMask, bool _centerIsTarget, out NavMeshPath _path)
        {
            Vector3 position = new Vector3();
            NavMeshPath path = new NavMeshPath();
            for (float d = _maxDistance; d >= _minDistance && path.status != NavMeshPathStatus.PathComplete ; d -= .5f)
            {
                for (float a = 0; a <= 180 && path.status != NavMeshPathStatus.PathComplete; a += 10)
                {
                    int k = 0;
                    for (float j = 1; j >= -1 && k < 2 && (path.status != NavMeshPathStatus.PathComplete); j *= 2, k++)
                    {
                        Vector3 forwardDir = Quaternion.AngleAxis(a * j, Vector3.up) * _centerRotation * Vector3.forward * d;
                        position = _centerPosition + forwardDir;
                        NavMeshHit destination;
                        // A candidate that fails to snap keeps its raw position and computes no
                        // path.
                        if (NavMesh.SamplePosition(position, out destination, 50, NavMeshLayers.WalkableLayerMaskPreset))
                        {
                            position = destination.position;
                            if (_centerIsTarget)
                            {
                                NavMesh.CalculatePath(position, _centerPosition, _layerMask, path);
                            } else
                            {
                                NavMesh.CalculatePath(_centerPosition, position, _layerMask, path);
                            }
                        }
                    }
                }
            }

            // _path is null when no candidate produced a complete path; the returned position is
            // then only the last candidate tried, so callers must check _path before using it.
            _path = path.status == NavMeshPathStatus.PathComplete ? path : null;

            return position;
        }

        /// <summary>
        /// Gathers each distinct EffectPackageGameID from the definition's complemented rules in
        /// first-seen order, so two rules sharing a package give one entry. All of them go to the
        /// EffectManager in one PrepareEffects call, followed by setupEffectPackages.
        /// </summary>
        private static void SetupEffects(IAvatarDefinition _definition)
        {
            BBList<GameID> packages = new BBList<GameID>();
            foreach (RuleParamPair pair in _definition.ComplementedRuleDefinitions)
            {
                GameID effectPackage = pair.RuleDefinition.EffectPackageGameID;

                if (!packages.Contains(effectPackage))
                {
                    packages.Add(effectPackage);
                }
            }

            Singleton<EffectManager>.Instance.PrepareEffects(Main.Instance.GameDB, packages.ToArray());
            Singleton<EffectManager>.Instance.setupEffectPackages();
        }
    }
}
