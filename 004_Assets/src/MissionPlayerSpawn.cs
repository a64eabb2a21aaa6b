/*
 * Mission element that puts the player in the scene. OnPreActivate spawns the player avatar under
 * this element's transform, OnActivate activates LogicMain.PlayerEntity when one exists, and
 * OnDeactivate clears effects and destroys the spawned object.
 */
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Network.Missions.Mission.Data;
using Humanoids;
using SolraDor.Utils;
using UnityEngine;

public class MissionPlayerSpawn : MissionBase<MissionPlayerSpawnData>
{
    private GameObject m_playerGO;

    public override void OnPreActivate()
    {
        AvatarData.IAvatarDefinition def = SolraDor.Utils.Singleton<AvatarData>.Instance.GetPlayerDefinition();
        m_playerGO = SpawnHelper.SpawnPlayer(def, transform);
    }

    public override void OnActivate()
    {
        base.OnActivate();
        if (LogicMain.PlayerEntity == null)
        {
            return;
        }
        LogicMain.PlayerEntity.OnActivate();
    }

    public override void OnDeactivate()
    {
        // With no player entity, nothing is destroyed and m_playerGO keeps its reference.
        if (LogicMain.PlayerEntity == null)
        {
            return;
        }

        Singleton<EffectManager>.Instance.DestroyEffects();
        SolraDor.Utils.Singleton<HumanoidFactory>.Instance.DestroyHumanoid(m_playerGO);
        m_playerGO = null;
    }
}
