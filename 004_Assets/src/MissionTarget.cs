/*
 * Marks a mission target position and, in the editor, draws a translucent green sphere whose
 * radius is the data's Range.
 */
using System;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.AI;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using UnityEngine;

using Object = UnityEngine.Object;

public class MissionTarget : MissionBase<Assets.Scripts.Network.Missions.Mission.Data.MissionTargetData>
{
    public static void Reset()
    {
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public void OnDrawGizmos()
    {
        Color c = Color.green;
        c.a = .25f;
        Gizmos.color = c;
        Gizmos.DrawSphere(transform.position, Data.Range);
    }
}
