/*
 * Range objective whose centre follows a mission object chosen by Data.TargetID, with the radius
 * taken from Data.Range.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using UnityEngine;
using Assets.Scripts.Network.Missions.Mission.Data;

public sealed class ObjectiveGetInRangeMobile : ObjectiveGetInRange<ObjectiveGetInRangeMobileData>
{

	private ObjectiveGetInRangeMobile()
	{
	}

	protected override Vector3 TargetPosition
	{
		get
		{
			// With no resolved target, the centre falls back to the world origin.
			return (!(this.Target != null)) ? Vector3.zero : this.Target.transform.position;
		}
	}

	protected override float TargetRange
	{
		get
		{
			return this.Data.Range;
		}
	}

	public override void OnReadCompleted()
	{
		base.OnReadCompleted();
		// Target is assigned only when the resolved object implements IMissionSpawnEntity,
		// otherwise it stays unset.
		IMissionBase missionObject = GetMissionObject(this.Data.TargetID);
		this.m_entity = (missionObject as IMissionSpawnEntity);
		if (this.m_entity != null)
		{
			this.Target = (MissionMonoBehaviour)missionObject;
		}
	}

	public override string ToString()
	{
		string text = ObjectiveTarget<ObjectiveGetInRangeMobileData>.FormatEntity(this.Target, 0);
		// Prefixes the formatted target to the base "Range: …" text, on a separate line.
		return text + "\n" + base.ToString();
	}

	public MissionMonoBehaviour Target;

	private IMissionSpawnEntity m_entity;
}
