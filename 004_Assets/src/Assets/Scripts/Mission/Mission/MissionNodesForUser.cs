/*
 * Defines two attribute markers and two template mission nodes. TemplateSpawnPoint creates no
 * entity and takes its spawn kind from the serialized data after reading. In the editor it draws
 * its waypoint path, and with exactly one waypoint it also draws an icon for a few kinds.
 * TemplateTarget copies its target kind and subcategory flags from its data after reading.
 */
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.Network.Missions.Math;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using UnityEngine;
using Assets.Scripts.Engine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Mission.Mission
{
    public class SkillAttribute : PropertyAttribute
    { }

    public class StaticObjectTypeGuidAttribute : PropertyAttribute
    { }
}


public class TemplateSpawnPoint : MissionSpawnEntity<TemplateSpawnPointData>
{
    public TemplateSpawnPoint()
    {
    }
    [EnumFlags]
    public ESpawnPointKind SpawnPointKinds = ESpawnPointKind.EnemyGround;

    public override void OnPreActivate()
    {
    }

    protected override GameEntity CreateEntity()
    {
        // Returning null means this spawn point produces no game entity of its own.
        return null;
    }

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        // Replaces the inspector default with the kind stored in the node data.
        SpawnPointKinds = Data.SpawnPointKind;
    }

    protected override void PostSetupEntity(GameEntity _entity)
    {
        base.PostSetupEntity(_entity);
    }

    private MissionWaypoint[] m_waypoints;
    private int m_lastChildCount;

    public void OnDrawGizmos()
    {
        // Nothing is drawn when there are no waypoints.
        if (this.m_waypoints == null || this.m_waypoints.Length == 0)
        {
            return;
        }

        Gizmos.color = Color.white;
        // Draws a line between each consecutive pair and a small sphere at every waypoint except
        // the last, so three waypoints give two lines and two spheres.
        for (int i = 0; i < this.m_waypoints.Length - 1; i++)
        {
            Gizmos.DrawLine(this.m_waypoints[i].transform.position, this.m_waypoints[i + 1].transform.position);
            Gizmos.DrawWireSphere(this.m_waypoints[i].transform.position, 0.2f);
        }

        // The icon appears only with exactly one waypoint, because zero returns above and two or
        // more return here.
        if (this.m_waypoints.Length > 1)
        {
            return;
        }

        // Cases compare the whole flags value, so a combination of kinds matches no case and draws
        // no icon. Only Player, EnemyGround and Captives have icons.
        switch (SpawnPointKinds)
        {
            case ESpawnPointKind.Player:
                Gizmos.DrawIcon(this.transform.position, "player.png", false);
                break;
            case ESpawnPointKind.EnemyGround:
                Gizmos.DrawIcon(this.transform.position, "guard.png", false);
                break;
            case ESpawnPointKind.Thieves:
                break;
            case ESpawnPointKind.EnemyRoof:
                break;
            case ESpawnPointKind.Cover:
                break;
            case ESpawnPointKind.CivMale:
                break;
            case ESpawnPointKind.CivFemale:
                break;
            case ESpawnPointKind.Assassin:
                break;
            case ESpawnPointKind.CivOld:
                break;
            case ESpawnPointKind.Captives:
                Gizmos.DrawIcon(this.transform.position, "captive.png", false);
                break;
            case ESpawnPointKind.SubMeleePlayer:
                break;
        }
    }
}

public class TemplateTarget : MissionBase<TemplateTargetData>
{
    public TemplateTarget()
    {
    }

    [EnumFlags]
    public ETemplateTargetKind TargetKinds = ETemplateTargetKind.Mission_ETemplateTargetKind;
    [EnumFlags]
    public EObjectSubCategory SubCategories = EObjectSubCategory.Chest | EObjectSubCategory.StaticBeacon;

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        // Casts the stored values straight to the flag enums, replacing the defaults declared
        // above.
        TargetKinds = (ETemplateTargetKind)Data.TargetKind;
        SubCategories = (EObjectSubCategory)Data.SubCategories;
    }
}
