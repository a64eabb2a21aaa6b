/*
 * Mission component that holds design-time data and adds no behaviour of its own.
 */
using Assets.Scripts.Network.Missions.Mission.Data;

public class MissionDesignTime : MissionBase<MissionDesignTimeData>
{
}
