/*
 * Resolves an NPC spawn node's type and spawns and prepares its NPC character. OnPostRead turns
 * Data.TypeGuid into an NpcType, and OnDeserialized starts loading what the spawn needs ahead of
 * time: an animator override, weapon prefabs, body portraits, the humanoid precache and the
 * behavior tree. OnDeserialized returns false if the base check fails, the type is invalid or the
 * humanoid precache fails. CreateEntity builds an NpcCharacter from the type's definition.
 * PostSetupEntity applies the shared NPC setup and, for enemies, scales stats by mission level and
 * rank.
 */
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.AI.System;
using static Assets.Scripts.Mission.Definitions.EntityData;
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Missions.Mission.Data;
using Database;
using Humanoids;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using CharacterAppearance = Assets.Scripts.Mission.Logic.Components.CharacterAppearance;

public class MissionNpcSpawn : MissionSpawnEntity<MissionNpcSpawnData>
{
    [NpcTypeGuid] public int Type;

    public NpcType NpcType { get; private set; }
    public int RolledNameLocaId { get; set; }
    public int RolledPortraitNameLocaId { get; set; }
    private INpcDefinition m_npcDefinition;

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        GameID npcTypeId = Main.Instance.GameDB.FindGameIdFromGuid(Data.TypeGuid);
        NpcType = new NpcType(npcTypeId);

        // Type is overwritten only when the guid resolves to a valid NpcType; otherwise the
        // serialized value stays.
        if (NpcType.IsValid)
            Type = NpcType.GameID.Guid;
    }

    public override void OnActivate()
    {
        GameEntity e = EntityID.GameEntity;

        if(e != null)
        {
            CharacterAppearance ca = Assets.Scripts.Engine.Helpers.Cast<Character>(e).CharacterAppearance;
            var head = ca.HeadDefinition;

            if(head != null)
            {
                var headMat = ca.HeadMaterials;

                // The portrait load starts on Main's coroutine runner only if it isn't loaded yet.
                // It is not awaited, so base activation goes ahead at once.
                if(headMat != null && headMat.Portrait.WrappedObjectIsNull())
                {
                    Main.Instance.StartCoroutine(headMat.Portrait.PrepareAsync());
                }
            }
        }

        base.OnActivate();
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
    }

    protected override GameEntity CreateEntity()
    {
        // This depends on NpcType having been set by OnPostRead.
        m_npcDefinition = NpcType.Definition;
        return Assets.Scripts.Mission.Logic.Helpers.CreateEntity<NpcCharacter>(m_npcDefinition);
    }

    protected override void PostSetupEntity(GameEntity _entity)
    {
        base.PostSetupEntity(_entity);

        NpcCharacter npc = _entity as NpcCharacter;

        if (npc == null)
        {
            return;
        }

        // The second argument is true only for spawns that are not mimics.
        SpawnHelper.PostSetupNpc(npc, !Data.IsMimic, MissionData.MapIcon, RolledNameLocaId, RolledPortraitNameLocaId);

        EnemyCharacter enemyCharacter = npc as EnemyCharacter;

        if (enemyCharacter == null)
        {
            return;
        }

        // The factor is (level - 1) × ScalingMultiplier × rank multiplier, so a level 1 mission
        // gives 0. At level 5 with a multiplier of 0.5 and a rank multiplier of 2, it gives 4 ×
        // 0.5 × 2 = 4.
        enemyCharacter.EnemyNpcStats.SetIncrementFactor((Singleton<MissionManager>.Instance.MissionTargetLevel - 1)
                                                        * Data.ScalingMultiplier
                                                        * Singleton<MissionManager>.Instance.MissionTargetRankMultiplier);
    }

    public override bool OnDeserialized()
    {
        if (!base.OnDeserialized())
        {
            return false;
        }

        if (!NpcType.IsValid)
        {
            return false;
        }

        INpcDefinition npcDef = NpcType.Definition;

        GameID prefabOverride = null;

        if (GameID.IsValid(npcDef.HumanoidPrefabOverride))
        {
            prefabOverride = npcDef.HumanoidPrefabOverride;

            AnimatorDef animatorDef = Main.SafeGameDb.GetItem<AnimatorDef>(npcDef.HumanoidPrefabOverride);
            GameObject animatorPrefab;

            // An animator prefab already in the cache is reused. Otherwise it is fetched, cached,
            // and its state machine is built once here.
            if(!HumanoidFactoryHelpers.TryGetCachedGo(animatorDef.GameID, out animatorPrefab))
            { 
                animatorPrefab = animatorDef.AnimatorPrefab.GetObject<GameObject>();

                HumanoidFactoryHelpers.AddGoToCache(animatorDef.GameID, animatorPrefab);
                Singleton<AnimationMain>.Instance.GetAnimatorStateMachineStatic(animatorPrefab.GetComponent<Animator>());
            }
        }

        // Weapon ids that are invalid are skipped. Valid ones start loading without waiting.
        PrepareDBObject(npcDef.WeaponGameID);
        PrepareDBObject(npcDef.RangedWeaponGameID);

        HumanoidDef humanoidDef = Main.Instance.GameDB.GetItem<HumanoidDef>(npcDef.HumanoidGameID);

        if (humanoidDef.BodyPortrait.WrappedObjectIsNull())
        {
            Main.Instance.StartCoroutine(humanoidDef.BodyPortrait.PrepareAsync());
        }

        if(humanoidDef.BodyPortraitMask.WrappedObjectIsNull())
        {
            Main.Instance.StartCoroutine(humanoidDef.BodyPortraitMask.PrepareAsync());
        }
        
        // If the humanoid precache fails, the whole deserialization reports failure, even though
        // the asset loads started above keep running.
        if(!Singleton<HumanoidFactory>.Instance.PreCacheHumanoidFromType(NpcType, prefabOverride))
        {
            return false;
        }

        string treePath = NpcType.Definition.BehaviorTreePath;
        NpcTreeHolder holder = Singleton<BehaviorTreeService>.Instance.RequestBehaviorTreeHolder(treePath, BehaviorTreeCategory.Npc) as
            NpcTreeHolder;

        return true;
    }

    private void PrepareDBObject(GameID _id)
    {
        // Loading starts only for a valid id whose item prefab is not loaded yet, and it runs on
        // Main's coroutine runner without being awaited.
        if (GameID.IsValid(_id))
        {
            ItemDef item = Main.Instance.GameDB.GetItem<ItemDef>(_id);
            
            if (item.ItemPrefab.WrappedObjectIsNull())
            {
                Main.Instance.StartCoroutine(item.ItemPrefab.PrepareAsync());
            }
        }
    }
}
