/*
 * Runs a mission objective about one NPC type, in one of two modes: kill a number of them, or kill
 * none of them (ForbidToKill). OnPostRead resolves the type guid to an NpcType and its
 * display-name ids, and subscribes to entity manager events. OnActivate then registers the
 * matching enemies that already exist and starts listening for NPCKillEvent. In kill mode, the
 * matching characters are kept in m_relevantEntities, get the resolved name ids written into their
 * stats, and may be added to the player's vision. FrameUpdateImpl refreshes target positions every
 * frame and ends the objective once the body count reaches KillAmount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using Database;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Messenger;
using UnityEngine;

public class ObjectiveKillEnemyType : ObjectiveBase<ObjectiveKillEnemyTypeData>, IObjectiveValue
{
	#region Public fields

	/// <summary>
	/// Holds the guid of the resolved NpcType, or the invalid guid when the lookup in OnPostRead
	/// fails.
	/// </summary>
	[NpcTypeGuid]
	public int Type;
	public event ValueChangedDelegate ValueChanged;

	#endregion
	#region Properties

	/// <summary>
	/// The setter raises ValueChanged only when the number actually differs.
	/// </summary>
	public int Value
	{
		get
		{
			return m_value;
		}
		protected set
		{
			if (m_value == value)
			{
				return;
			}

			m_value = value;
			OnValueChanged();
		}
	}

	public NpcType NpcType { get; private set; }
	/// <summary>
	/// In forbid mode the objective starts as Complete and can only turn into Fail; in kill mode it
	/// starts as None and can only turn into Complete.
	/// </summary>
	protected override Mission.EObjectiveResult InitialResult
	{
		get
		{
			return Data.ForbidToKill ? Mission.EObjectiveResult.Complete : Mission.EObjectiveResult.None;
		}
	}

	protected override bool InitialVisualSummaryState
	{
		get
		{
			return Data.ForbidToKill;
		}
	}

	protected override void ShowFailMessage()
	{
		base.ShowFailMessage();
		LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, 7745, Assets.Scripts.Mission.UI.InfoEvent.ETextAnnotationMode.MessageOpen, -1);
	}
	protected override Mission.EProgressState InitialVisualTrackerState
	{
		get
		{
			return Data.ForbidToKill
				? Mission.EProgressState.InProgress
				: Mission.EProgressState.NotStarted;
		}
	}

	#endregion

	public override void FrameUpdateImpl()
	{
		// Update Target
		UpdateTargetPositions();

		// With KillAmount 3, the third matching kill makes m_bodyCount 3, and the next frame ends
		// the objective; a KillAmount of 0 ends it on the first active frame.
		if (m_bodyCount < Data.KillAmount)
		{
			return;
		}
		// The same threshold gives opposite outcomes: reaching it fails a forbid objective and
		// fulfils a kill objective.
		VisualTrackerState = Data.ForbidToKill ? Mission.EProgressState.Failed : Mission.EProgressState.Fulfilled;
		VisualSummaryState = !Data.ForbidToKill;
		Result = Data.ForbidToKill ? Mission.EObjectiveResult.Fail : Mission.EObjectiveResult.Complete;
		Complete();
	}

	public override void OnActivate()
	{
		// Collect already existing matching entities
		for (var index = 0; index < LogicMain.EntityManager.EnemyCharacterCount; index++)
		{
			// Characters created before activation never fire OnEntityInitialized for this
			// objective, so they are picked up here.
			EnemyCharacter npcCharacter = LogicMain.EntityManager.GetEnemyCharacter(index);
			RegisterEntity(npcCharacter);
		}

		Messenger.Instance.AddListener<NPCKillEvent>(OnNPCKilled);

		base.OnActivate();
		UpdateTargetPositions();
		// The counters are reset after base.OnActivate and UpdateTargetPositions have run; m_value
		// is assigned directly, so this reset raises no ValueChanged.
		m_bodyCount = 0;
		m_value = 0;
	}

	public override void OnDeactivate()
	{
		// Unregister entities
		for (int index = m_relevantEntities.Count - 1; index >= 0; index--)
		{
			// Walks backwards because UnregisterEntity removes the entry from the list being
			// iterated.
			UnregisterEntity(m_relevantEntities[index]);
		}
		LogicMain.EntityManager.OnEntityInitialized -= OnEntityInitialized;
		LogicMain.EntityManager.OnEntityUnregistered -= OnEntityUnregistered;
		Messenger.Instance.RemoveListener<NPCKillEvent>(OnNPCKilled);

		// Clears anything UnregisterEntity left in place, because that method returns early in
		// forbid mode.
		m_relevantEntities.ClearIfNotEmpty();
		base.OnDeactivate();
	}

	public override void OnPostRead(MissionBaseData _nodeData)
	{
		base.OnPostRead(_nodeData);

		// Register events
		LogicMain.EntityManager.OnEntityInitialized += OnEntityInitialized;
		LogicMain.EntityManager.OnEntityUnregistered += OnEntityUnregistered;

		// RegisterEntity and the kill handler compare against the NpcType set here, so this method
		// is expected to run before OnActivate.
		string npcTypeGuid = Data.TypeGuid;
		GameID gameId;

		if (Main.Instance.GameDB.TryFindGameIdFromGuid(npcTypeGuid, out gameId))
		{
			// Props
			NpcType = new NpcType(gameId);
			Type = NpcType.GameID.Guid;

			// Extract the displayed actor name from the meta data.
			m_rolledNameLocaId = MissionMetaDataManager.IsAvailable && MissionMetaDataManager.Instance.MissionGoals.RolledNames.ContainsKey(npcTypeGuid)
				? MissionMetaDataManager.Instance.MissionGoals.RolledNames[npcTypeGuid]
				: CharacterHelper.GetLocalizedNameLocaId(NpcType.Definition, CharacterHelper.ECharacterNameType.Plain);
		    // A per-guid override from the mission meta data wins; otherwise the name id comes
		    // from the NPC definition, plain for the actor name and with level for the portrait.
		    m_rolledPortraitNameLocaId = MissionMetaDataManager.IsAvailable && MissionMetaDataManager.Instance.MissionGoals.RolledPortraitNames.ContainsKey(npcTypeGuid)
                ? MissionMetaDataManager.Instance.MissionGoals.RolledPortraitNames[npcTypeGuid]
                : CharacterHelper.GetLocalizedNameLocaId(NpcType.Definition, CharacterHelper.ECharacterNameType.PortraitWithLevel);
		}
		else
		{
			// An unresolved guid leaves an invalid NpcType, so ToString shows "(not set)".
			NpcType = new NpcType(GameID.Invalid);

			// Props
			Type = GameID.Invalid.Guid;
		}
	}

	/// <summary>
	/// For example, ForbidToKill with KillAmount 2 gives "Do not kill 2 " followed by the type
	/// name.
	/// </summary>
	public override string ToString()
	{
		string v = string.Empty;
		if (Data.ForbidToKill)
		{
			v = "Do not ";
		}

		string countType = "(not set)";
		if (NpcType != null && NpcType.IsValid)
		{
			countType = GameDB.ConvertGUIDToName(NpcType.GameID.Guid);
		}

		return v + string.Format("kill {0} {1}", Data.KillAmount, countType);
	}

	protected override void Complete()
	{
		// Ignores completion while inactive, so a frame update arriving after deactivation cannot
		// finish the objective.
		if (!IsActive)
		{
			return;
		}
		base.Complete();
	}

	public override StringMapper GetStringMapper()
	{
		// The same counts and name are exposed under several keys; for KillAmount 5,
		// "kill_amount-1" is 4 and "kill_amount+1" is 6.
		string nameKey = LocalizationManager.Instance.Get((StringId)m_rolledNameLocaId);
		StringMapper stringMapper = base.GetStringMapper();
		stringMapper.Add("killed", m_bodyCount);
		stringMapper.Add("kill_amount", Data.KillAmount);
		stringMapper.Add("kill_amount-1", Data.KillAmount - 1);
		stringMapper.Add("kill_amount+1", Data.KillAmount + 1);
		stringMapper.Add("type_name", nameKey);
		stringMapper.Add("Current", m_bodyCount);
		stringMapper.Add("Threshold", Data.KillAmount);
		stringMapper.Add("Type", nameKey);
		return stringMapper;
	}

	protected virtual void OnValueChanged()
	{
		ValueChangedDelegate d = ValueChanged;
		if (d == null)
		{
			return;
		}
		d();
	}

	private int m_bodyCount;
	private readonly BBList<NpcCharacter> m_relevantEntities = new BBList<NpcCharacter>();
	private int m_rolledNameLocaId;
	private int m_rolledPortraitNameLocaId;
	private int m_value;

	private void AddToVision(EntityId _entityId)
	{
		if (!Data.IsVisibleInEagleVision)
		{
			return;
		}
		LogicMain.PlayerEntity.Vision.AddEntity(_entityId);
	}

	private void OnEntityInitialized(IEntity _entity)
	{
		NpcCharacter myEntity = _entity as NpcCharacter;

		if (myEntity == null)
		{
			return;
		}

		RegisterEntity(myEntity);
	}

	/// <summary>
	/// Tracks nothing in forbid mode, and skips other NPC types and entities already in the list.
	/// </summary>
	private void RegisterEntity(NpcCharacter _entity)
	{
		if (Data.ForbidToKill)
		{
			return;
		}

		if (_entity.NpcDefinition.Definition.Type != NpcType)
		{
			return;
		}

		if (m_relevantEntities.Contains(_entity))
		{
			return;
		}

		_entity.EntityStats.Set_int(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Entity_DisplayNameLocaKey, m_rolledNameLocaId);
		_entity.EntityStats.Set_int(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Character_PortraitDisplayNameLocaKey, m_rolledPortraitNameLocaId);
		m_relevantEntities.Add(_entity);
		AddToVision(_entity.Id);
	}

	private void OnEntityUnregistered(IEntity _entity)
	{
		NpcCharacter myEntity = _entity as NpcCharacter;

		if (myEntity == null)
		{
			return;
		}

		if (myEntity.NpcDefinition.Definition.Type != NpcType)
		{
			return;
		}

		// Remove returns false for an untracked entity, so the handler stops there.
		if (!m_relevantEntities.Remove(myEntity))
		{
			return;
		}

		if (Data.ForbidToKill)
		{
			return;
		}
		UnregisterEntity(myEntity);
	}

	private void OnNPCKilled(NPCKillEvent _event)
	{
		NpcCharacter characterKilled = _event.LogicEntity;
		if (characterKilled == null)
		{
			return;
		}

		if (characterKilled.NpcDefinition.Definition.Type != NpcType)
		{
			return;
		}

		// Kills are counted in both modes; only kill mode stops tracking the dead character.
		if (!Data.ForbidToKill)
		{
			UnregisterEntity(characterKilled);
		}
		++m_bodyCount;
		UpdateDescription();
		UpdateTargetPositions();
	}

	private void RemoveFromVision(EntityId _entityId)
	{
		if (!Data.IsVisibleInEagleVision)
		{
			return;
		}
		LogicMain.PlayerEntity.Vision.RemoveEntity(_entityId);
	}

	private void UnregisterEntity(NpcCharacter _entity)
	{
		if (Data.ForbidToKill)
		{
			return;
		}
		RemoveFromVision(_entity.Id);
		m_relevantEntities.Remove(_entity);
	}

	/// <summary>
	/// Rebuilds the target list from the living, valid tracked characters. With KillAmount 5 and 3
	/// such targets, Value becomes 2. In forbid mode the list stays empty, so Value equals
	/// KillAmount.
	/// </summary>
	private void UpdateTargetPositions()
	{
		TargetPositions.ClearIfNotEmpty();

		for (int index = 0; index < m_relevantEntities.Count; index++)
		{
			// If not valid, skip it !
			if (!m_relevantEntities[index].IsValid)
			{
				continue;
			}
			// If dead, skip it !
			if (CharacterHelper.GetIsDead(m_relevantEntities[index].Id.GetEntity<NpcCharacter>()))
			{
				continue;
			}

			TargetPositions.Add(m_relevantEntities[index].Position);
		}

		// The value displayed in the status is the Count remaining
		Value = Data.KillAmount - TargetPositions.Count;
	}
}
