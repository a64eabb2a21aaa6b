/*
 * Waypoint node that passes its data to an optional NPC formation on activation and deactivation,
 * before the base handling runs.
 */
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;

public class MissionWaypoint : MissionBase<MissionWaypointData>
{
	public MissionWaypoint()
	{
	}

	public IMissionFormationBase MissionNpcFormation { get; set; }

	public override void OnActivate()
	{
		if (MissionNpcFormation != null)
		{
			MissionNpcFormation.OnWaypointLoaded(Data);
		}
		base.OnActivate();
	}

	public override void OnDeactivate()
	{
		if (MissionNpcFormation != null)
		{
			MissionNpcFormation.OnWaypointUnload(Data);
		}
		base.OnDeactivate();
	}
}
