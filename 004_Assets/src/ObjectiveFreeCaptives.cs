/*
 * Tracks freeing the mission's captives. Each frame, the count of used captive hotspots is copied
 * into Value and the mission's captive count into CaptiveCount, and map markers are placed on
 * captives still held. The objective fails and completes as soon as lost captives exceed
 * Data.MaximumCasualties. Otherwise it is fulfilled and completed when Value equals the mission's
 * captive count. Changes to Value raise ValueChanged and refresh the description. The static
 * GetAllCaptivesDeadOrAlive collects escorted crowd characters for the fail message.
 */
using System;
using System.Globalization;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.UI.Localization;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Network.Missions.Mission.Data;
using MissionInfo = Assets.Scripts.Mission.MissionInfo;

public class ObjectiveFreeCaptives : ObjectiveBase<ObjectiveFreeCaptivesData>, Assets.Scripts.Mission.Mission.Interfaces.IObjectiveValue
{

	private ObjectiveFreeCaptives()
	{
	}

	public int Value
	{
		get
		{
			return this.m_value;
		}
		protected set
		{
			// On a real change, subscribers are notified before the description is refreshed.
			if (this.m_value != value)
			{
				this.m_value = value;
				this.OnValueChanged();
				this.UpdateDescription();
			}
		}
	}

	public event ValueChangedDelegate ValueChanged;

	public override void OnActivate()
	{
		base.OnActivate();
		// The backing fields are reset directly, so activation raises no ValueChanged event and no
		// description refresh.
		this.m_value = 0;
		this.m_captiveCount = 0;
	}

	private object CaptiveCount
	{
		get
		{
			return this.m_captiveCount;
		}
		set
		{
			// The count is stored boxed, so object.Equals compares the contained values. Storing
			// the same count again does not trigger a refresh.
			if (!object.Equals(value, this.m_captiveCount))
			{
				this.m_captiveCount = value;
				this.UpdateDescription();
			}
		}
	}

	protected override Mission.EObjectiveResult InitialResult
	{
		get
		{
			return Mission.EObjectiveResult.Undefined;
		}
	}

	protected override bool InitialVisualSummaryState
	{
		get
		{
			return false;
		}
	}

	protected override void ShowFailMessage()
	{
		base.ShowFailMessage();
		int id = 7741;
		StringMapper mapper = null;
		// Only in ESCORT_MUG missions with exactly one escorted character, alive or dead, does the
		// message name that character under the mapper key "objective_taget". Otherwise the
		// default id is sent with no mapper.
		if (Singleton<MissionManager>.Instance.MissionMain.Data.ObjectiveType == EObjectiveType.ESCORT_MUG)
		{
			BBList<Character> allCaptivesDeadOrAlive = ObjectiveFreeCaptives.GetAllCaptivesDeadOrAlive();
			if (allCaptivesDeadOrAlive.Count == 1)
			{
				id = 8425;
				mapper = new StringMapper
				{
					{
						"objective_taget",
						CharacterHelper.GetLocalizedName(allCaptivesDeadOrAlive[0], CharacterHelper.ECharacterNameType.Plain)
					}
				};
			}
		}
		LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, id, ETextAnnotationMode.MessageOpen, -1, mapper, true);
	}

	protected override Mission.EProgressState InitialVisualTrackerState
	{
		get
		{
			return Mission.EProgressState.InProgress;
		}
	}

	public override void FrameUpdateImpl()
	{
		if (base.IsActive)
		{
			if (LogicMain.PlayerEntity != null)
			{
				this.Value = LogicMain.MissionResult.GetUsedHotspotCount(EHotspot.EHotspot_Captives);
				this.CaptiveCount = LogicMain.MissionInfo.CaptiveCount;
				this.UpdateTargetPositions();
				// The casualty check runs before the success check, so a frame that meets both
				// conditions fails. The limit is a float, so for example 2 lost against a limit of
				// 1.5 fails.
				if ((float)LogicMain.MissionResult.LostCaptivesCount > this.Data.MaximumCasualties)
				{
					base.VisualTrackerState = Mission.EProgressState.Failed;
					base.VisualSummaryState = false;
					this.Result = Mission.EObjectiveResult.Failed;
					base.Complete();
				}
				else
				{
					// Equality against the mission count means a mission with zero captives is
					// fulfilled on the first active frame.
					if (this.Value == LogicMain.MissionInfo.CaptiveCount)
					{
						base.VisualTrackerState = Mission.EProgressState.Fulfilled;
						base.VisualSummaryState = true;
						this.Result = Mission.EObjectiveResult.Fulfilled;
						base.Complete();
					}
				}
			}
		}
	}

	private void UpdateTargetPositions()
	{
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(base.TargetPositions);
		if (base.ObjectiveData.MapIcon != EMapIconType.Invalid_EMapIconType)
		{
			for (int i = 0; i < LogicMain.EntityManager.CrowdCharacterCount; i++)
			{
				CrowdCharacter crowdCharacter = LogicMain.EntityManager.GetCrowdCharacter(i);
				// A marker is placed only for characters that have a patrol with a captive
				// component, have not been hit, and are currently captured.
				if (!(crowdCharacter.Patrol == null || crowdCharacter.Patrol.CaptiveComponent == null || crowdCharacter.Patrol.CaptiveComponent.IsVictimHit || !CharacterHelper.GetIsCaptured(crowdCharacter)))
				{
					base.TargetPositions.Add(crowdCharacter.Position);
				}
			}
		}
	}

	/// <summary>
	/// Selects crowd characters whose patrol data type is Escorted, without checking whether they
	/// are alive or captured.
	/// </summary>
	public static SharedBaseLib.Core.BBList<Assets.Scripts.Mission.Logic.Entities.Character> GetAllCaptivesDeadOrAlive()
	{
		SharedBaseLib.Core.BBList<Assets.Scripts.Mission.Logic.Entities.Character> bblist = new SharedBaseLib.Core.BBList<Assets.Scripts.Mission.Logic.Entities.Character>();
		for (int i = 0; i < LogicMain.EntityManager.CrowdCharacterCount; i++)
		{
			CrowdCharacter crowdCharacter = LogicMain.EntityManager.GetCrowdCharacter(i);
			if (!(crowdCharacter.Patrol == null || crowdCharacter.Patrol.PatrolComponent.MissionData.Data.Type != EPatrolType.Escorted))
			{
				bblist.Add(crowdCharacter);
			}
		}
		return bblist;
	}

	public override string ToString()
	{
		MissionInfo missionInfo = LogicMain.MissionInfo;
		// Shows, for example, "3 of 5", or "???" for the total when no mission info is available.
		return string.Format("{0} of {1}", this.Value, (missionInfo != null) ? missionInfo.CaptiveCount.ToString(CultureInfo.InvariantCulture) : "???");
	}

	public override StringMapper GetStringMapper()
	{
		StringMapper stringMapper = base.GetStringMapper();
		stringMapper.Add("current", this.Value);
		stringMapper.Add("count", this.CaptiveCount);
		stringMapper.Add("maximum_casualties", this.Data.MaximumCasualties);
		stringMapper.Add("current_casualties", LogicMain.MissionResult.LostCaptivesCount);
		return stringMapper;
	}

	protected virtual void OnValueChanged()
	{
		// The delegate is copied to a local first, so an unsubscribe between the null check and
		// the call cannot clear it.
		ValueChangedDelegate valueChanged = this.ValueChanged;
		if (valueChanged != null)
		{
			valueChanged();
		}
	}

	private int m_value;

	private object m_captiveCount;
}
