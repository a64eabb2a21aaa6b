/*
 * Objective for interacting with target entities, some of which may be mimics: decoy spawn objects
 * that are counted separately. Activation records every offered entity, counts the non-mimic
 * targets, pairs spawn targets with the moving areas that follow them, and enables their
 * interaction. Each active frame rebuilds the map positions of untriggered targets, then polls the
 * Interaction_Triggered stat. Triggered entities leave tracking and count as delivered or as
 * mimics. Value, MimicCount and TotalCount raise sounds or a wrong-chest message when they change,
 * and the objective completes once Value reaches the relevant entity count.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using AcierProtocol;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Helpers = Assets.Scripts.Engine.Helpers;

public class ObjectiveDeliver : ObjectiveTarget<ObjectiveDeliverData>
{
	/// <summary>
	/// Pairs a spawn target with the moving area whose target it is, or with null when no area
	/// follows it.
	/// </summary>
	private class RelevantUnitData
	{
		public RelevantUnitData(IMissionSpawnEntity _missionEntity, MissionAreaMoving _areaMoving)
		{
			MissionEntity = _missionEntity;
			AreaMoving = _areaMoving;
		}

		public IMissionSpawnEntity MissionEntity { get; private set; }
		public MissionAreaMoving AreaMoving { get; private set; }
	}

	private int m_mimicCount = 0;
	private int m_relevantTargetCount;
	private int m_totalCount = 0;

	/// <summary>
	/// Every entity offered for registration, mimics included; triggered ones are removed so that
	/// each is counted once.
	/// </summary>
	private BBList<EntityId> m_allEntities = new BBList<EntityId>();
	private readonly BBDictionary<EntityId, RelevantUnitData> m_relevantUnitData = new BBDictionary<EntityId, RelevantUnitData>();

	private ObjectiveDeliver()
	{
	}

	protected override bool InitialVisualSummaryState { get { return false; } }
	protected override Mission.EObjectiveResult InitialResult { get { return Mission.EObjectiveResult.Undefined; } }
	protected override Mission.EProgressState InitialVisualTrackerState { get { return Mission.EProgressState.NotStarted; } }

	private int MimicCount
	{
		get { return m_mimicCount; }
		// Setting the same count does nothing; any change sends one wrong-chest message, even if
		// several mimics were triggered in the same frame.
		set
		{
			if (m_mimicCount == value) { return; }
			m_mimicCount = value;
			ShowMimicMessage();
		}
	}

	public override void OnActivate()
	{
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(m_allEntities);
		// Counters are reset through their fields, so the reset raises no message or sound.
		m_mimicCount = 0;
		m_totalCount = 0;
		base.OnActivate();
		m_relevantTargetCount = 0;
		for (int i = 0; i < Targets.Count; i++)
		{
			MissionSpawnObject target = Targets[i] as MissionSpawnObject;
			// Targets that are not spawn objects always count as real; e.g. three targets
			// including one mimic spawn object give a count of two.
			if (target == null || !target.Data.IsMimic)
			{
				m_relevantTargetCount += 1;
			}
		}
		FindMovingAreas();
		UpdateDescription();
		ActivateInteraction();
	}

	/// <summary>
	/// Schedules the enabled interaction state for characters and interactable objects; other
	/// entity kinds are left as they are.
	/// </summary>
	private void ActivateInteraction()
	{
		for (int i = 0; i < m_allEntities.Count; i++)
		{
			EntityId entityId = m_allEntities[i];
			GameEntity entity = entityId.GameEntity;
			InteractionCharacter interactionCharacter = entity as InteractionCharacter;
			if (interactionCharacter != null)
			{
				interactionCharacter.InteractionCharacterStateMachines.CharacterInteraction.ScheduleStateChange(EStateType.CharacterInteraction_Enabled);
			}
			else
			{
				InteractableMissionObject mo = entity as InteractableMissionObject;
				if (mo != null)
				{
					mo.InteractableObjectStateMachines.ObjectInteraction.ScheduleStateChange(EStateType.Object_Enabled);
				}
			}
		}
	}

	public override void OnReadCompleted()
	{
		base.OnReadCompleted();
	}

	public override string ToString()
	{
		// Fakes is the number of targets not counted as real.
		return string.Format("Real: {0}, Fakes: {1}\r\n{2}",
			m_relevantTargetCount,
			(Targets.Count - m_relevantTargetCount),
			base.ToString());
	}

	private void FindMovingAreas()
	{
		BBList<IMissionAreaBase> areaBases = MissionManager.Instance.AreaManager.GetAreas();
		m_relevantUnitData.Clear();
		foreach (IMissionEntity missionEntity in Targets)
		{
			IMissionSpawnEntity spawnEntity = missionEntity as IMissionSpawnEntity;
			if (spawnEntity == null)
			{
				continue;
			}
			MissionAreaMoving areaMoving = null;
			foreach (IMissionAreaBase mission in areaBases)
			{
				// The first moving area whose target resolves to this entity is kept; entities
				// with no such area are stored with a null area.
				if (mission is MissionAreaMoving && GetMissionObject(((MissionAreaMoving)mission).Data.Target) == spawnEntity)
				{
					areaMoving = (MissionAreaMoving)mission;
					break;
				}
			}
			m_relevantUnitData[spawnEntity.EntityID] = new RelevantUnitData(spawnEntity, areaMoving);
		}
	}

	public override void FrameUpdateImpl()
	{
		if (!IsActive)
		{
			return;
		}

		// Update target counts
		UpdateTargetPositions();
		// Positions are rebuilt before results, so a triggered target drops off the map in the
		// same frame it is counted.
		UpdateDeliveredResult();

		if (Value < RelevantEntities.Count)
		{
			return;
		}

		VisualTrackerState = Mission.EProgressState.Fulfilled;
		VisualSummaryState = true;
		Result = Mission.EObjectiveResult.Fulfilled;

		Complete();
	}

	public override StringMapper GetStringMapper()
	{
		StringMapper stringMapper = base.GetStringMapper();
		stringMapper.Add("count", m_relevantTargetCount);
		return stringMapper;
	}

	/// <summary>
	/// Records every entity for trigger polling but returns false for mimic spawn objects.
	/// </summary>
	protected override bool IsEntityToBeRegistered(GameEntity _entity, IMissionEntity _missionEntity)
	{
		m_allEntities.Add(_entity.Id);
		return !(_missionEntity is MissionSpawnObject && ((MissionSpawnObject)_missionEntity).Data.IsMimic);
	}

	protected override void OnValueChanged()
	{
		base.OnValueChanged();
		if (Targets.Count > 0)
		{
			Targets[0].PlaySuccessfullInteractionSound();
		}

		UpdateDescription();
	}

	private void ShowMimicMessage()
	{
		LogicMain.LogicInterface.OnSendInfo(EInfoEventType.WrongChest, -1, 0, null);
	}



	private void UpdateDeliveredResult()
	{
		int deliveredUnits = Value;
		int deliveredMimic = MimicCount;

		// Walks backwards because triggered entries are removed during the loop.
		for (int i = m_allEntities.Count - 1; i >= 0; i--)
		{
			EntityId entityId = m_allEntities[i];
			GameEntity npc = entityId.GameEntity;
			if (npc.EntityStats.Get_bool(EStatType.Interaction_Triggered))
			{
				// Patrols always count as real deliveries; other entities need the
				// Interaction_IsRelevant stat, or else they count as mimics.
				bool isRelevant = npc is Patrol || npc.EntityStats.Get_bool(EStatType.Interaction_IsRelevant);
				if (m_allEntities.Remove(entityId))
				{
					if (isRelevant)
					{
						deliveredUnits += 1;
					}
					else
					{
						deliveredMimic += 1;
					}
					// remove highlight
					entityId.GameEntity.Highlight.Deactivate();

					// Last known position
					RelevantUnitData areaUnitData = m_relevantUnitData[entityId];
					// A non-null entry updates the last known position; only entries with a moving
					// area are also dropped, and that area is removed from the phase.
					if (areaUnitData != null)
					{
						areaUnitData.MissionEntity.SetLastKnownPosition();

						if (areaUnitData.AreaMoving != null)
						{
							m_relevantUnitData.Remove(entityId);
							MissionManager.Instance.Phase.RemoveMissionEntry(areaUnitData.AreaMoving);
						}
					}
				}
			}
		}

		// Example: with Value 1 and no mimics, one real and one mimic trigger in the same frame
		// give MimicCount 1, Value 2 and TotalCount 3; the mimic message goes out before the value
		// change is handled.
		MimicCount = deliveredMimic;
		Value = deliveredUnits;

		TotalCount = deliveredMimic + deliveredUnits;
	}

	/// <summary>
	/// Any change plays the first target's interaction sound; setting the same value does nothing.
	/// </summary>
	public int TotalCount
	{
		get { return m_totalCount; }
		set
		{
			if (m_totalCount == value) { return; }
			m_totalCount = value;
			UpdateTotalCount();
		}
	}

	private void UpdateTotalCount()
	{
		if (Targets.Count > 0)
		{
			Targets[0].PlayInteractionSound();
		}
	}

	private void UpdateTargetPositions()
	{
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(TargetPositions);
		// With no map icon configured, the list stays empty.
		if (ObjectiveData.MapIcon == EMapIconType.Invalid_EMapIconType)
		{
			return;
		}
		for (int i = 0; i < Targets.Count; i++)
		{
			GameEntity entity = Targets[i].GameEntity;
			bool hasBeenTriggered = entity.EntityStats.Get_bool(EStatType.Interaction_Triggered);
			if (hasBeenTriggered)
			{
				continue;
			}
			TargetPositions.Add(entity.Position);
		}
	}
}
