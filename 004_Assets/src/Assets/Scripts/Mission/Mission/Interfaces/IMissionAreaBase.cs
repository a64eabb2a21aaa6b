/*
 * Mission element covering an area: tests whether a position lies inside it and exposes the area's
 * data.
 */
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;

namespace Assets.Scripts.Mission.Mission.Interfaces
{
    public interface IMissionAreaBase : IMissionBase
    {
        bool IsInside(Vector3 _checkPosition);

        MissionAreaBaseData AreaData { get; }
    }
}
