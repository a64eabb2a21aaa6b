/*
 * Tracks an escort of the first target NPC along its patrol route. Progress is the fraction of
 * path length travelled, and the objective fails if the escortee's threatening-and-kill sequence
 * finishes. OnActivate wraps the target in an EscortEntity that holds the spawn, its patrol entity
 * (found through a MissionNpcFormation on the same object) and an icon position source. It also
 * initialises the patrol's escort component with the data's radius, survival time, resume delay
 * and enemy cap. FrameUpdateImpl reads the patrol's victim component to choose between failure,
 * the threatened state and a progress update. It then deactivates the escort component once a
 * result is decided. The IObjectiveTimer members expose the remaining threatened time while a
 * threat is running.
 */
using System;
using System.Globalization;
using Assets.Scripts.Audio;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using AcierProtocol;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.UI.Localization;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Network.Missions.Mission.Data;

public class ObjectiveEscort : ObjectiveTarget<ObjectiveEscortData>, Mission.IObjectiveTimer
{

	private ObjectiveEscort()
	{
	}

	public bool HasTimer
	{
		get
		{
			// The timer is reported only while the victim component is running its threatening or
			// kill sequence.
			return this.ThreateningRunning;
		}
	}

	protected override void ShowFailMessage()
	{
		base.ShowFailMessage();
		// An annotation is sent only when the failure came from the escortee's death; other
		// failures show just the base message.
		if (this.m_failReason == ObjectiveEscort.EFailReason.TargetDead)
		{
			int id = 7740;
			StringMapper mapper = null;
			// In ESCORT_MUG missions the message switches to the alternative id only when the
			// escortee resolves to a crowd character with a non-empty localized name, which is
			// passed under the mapper key "objective_taget".
			if (Singleton<MissionManager>.Instance.MissionMain.Data.ObjectiveType == EObjectiveType.ESCORT_MUG)
			{
				EntityId entityID = this.m_escortEntity.MissionEntity.EntityID;
				CrowdCharacter crowdCharacter = entityID.TryGetEntity<CrowdCharacter>();
				if (crowdCharacter != null)
				{
					string localizedName = CharacterHelper.GetLocalizedName(crowdCharacter, CharacterHelper.ECharacterNameType.Plain);
					if (!string.IsNullOrEmpty(localizedName))
					{
						id = 8425;
						mapper = new StringMapper
						{
							{
								"objective_taget",
								localizedName
							}
						};
					}
				}
			}
			LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, id, ETextAnnotationMode.MessageOpen, -1, mapper, true);
		}
	}

	protected override Mission.EProgressState InitialVisualTrackerState
	{
		get
		{
			return Mission.EProgressState.InProgress;
		}
	}

	protected override bool InitialVisualSummaryState
	{
		get
		{
			return false;
		}
	}

	protected override Mission.EObjectiveResult InitialResult
	{
		get
		{
			return Mission.EObjectiveResult.Undefined;
		}
	}

	private bool ThreateningRunning
	{
		get
		{
			return this.m_escortEntity.Patrol.VictimComponent.ThreateningOrKillRunning;
		}
	}

	private bool ThreateningAndKillFinished
	{
		get
		{
			return this.m_escortEntity.Patrol.VictimComponent.ThreateningAndKillFinished;
		}
	}

	private float EscortProgress
	{
		get
		{
			return this.m_escortProgress;
		}
		set
		{
			// 1E-45f is below every nonzero float difference, so any real change refreshes the
			// description.
			if (!(Math.Abs(this.m_escortProgress - value) < 1E-45f))
			{
				this.m_escortProgress = value;
				this.UpdateDescription();
			}
		}
	}

	public override void FrameUpdateImpl()
	{
		if (base.IsActive)
		{
			if (LogicMain.PlayerEntity != null)
			{
				// The death check comes first, so a finished kill sequence fails the objective
				// even if progress had reached the threshold.
				if (this.ThreateningAndKillFinished)
				{
					this.EscorteeThreatened = false;
					base.VisualTrackerState = Mission.EProgressState.Failed;
					base.VisualSummaryState = false;
					this.m_failReason = ObjectiveEscort.EFailReason.TargetDead;
					this.Result = Mission.EObjectiveResult.Failed;
					this.UpdateDescription();
				}
				else
				{
					// While threatened, progress is not recomputed, so the tracker keeps the value
					// from before the threat.
					if (this.ThreateningRunning)
					{
						this.EscorteeThreatened = true;
					}
					else
					{
						this.EscortProgress = this.GetEscortProgress();
						this.EscorteeThreatened = false;
						// Progress above 0.99 is snapped to exactly 1 before the fulfilled state
						// is shown, so small rounding in path lengths cannot hold up completion.
						if (this.EscortProgress > ObjectiveEscort.EscortProgressFullfilledThreshold)
						{
							this.EscortProgress = 1f;
							base.VisualTrackerState = Mission.EProgressState.Fulfilled;
							base.VisualSummaryState = true;
							this.Result = Mission.EObjectiveResult.Fulfilled;
							this.UpdateDescription();
						}
					}
				}
				// After a result exists, the patrol's escort behaviour is switched off once. The
				// IsActive check avoids repeating the assignment every frame.
				if (this.Result != Mission.EObjectiveResult.Undefined && this.m_escortEntity.Patrol.EscortComponent.IsActive)
				{
					this.m_escortEntity.Patrol.EscortComponent.IsActive = false;
				}
				this.UpdateTargetPositions();
			}
		}
	}

	public bool EscorteeThreatened
	{
		get
		{
			return this.m_escorteeThreatened;
		}
		set
		{
			// The audio event fires only on transitions, not every frame the threat persists.
			if (this.m_escorteeThreatened != value)
			{
				this.m_escorteeThreatened = value;
				AudioManager.Instance.EventManager.OnEscorteeThreatened(this.m_escorteeThreatened);
			}
		}
	}

	public int GetTime()
	{
		// Before activation there is no escort entity, so the configured maximum is reported.
		// Otherwise the remaining threatened time is rounded up, for example 3.2 s becomes 4.
		return (this.m_escortEntity == null) ? this.Data.MaxSurviveDurationSec : ((int)Mathf.Ceil(this.m_escortEntity.Patrol.EscortComponent.ThreatenedTimeLeft));
	}

	public override void OnActivate()
	{
		base.OnActivate();
		this.m_escortProgress = 0f;
		this.m_escorteeThreatened = false;
		this.m_pathLength = 0f;
		this.m_traveledLength = 0f;
		this.m_failReason = ObjectiveEscort.EFailReason.Unknown;
		// Requires at least one target, and the first target must be a MissionNpcSpawn, otherwise
		// the cast throws.
		IMissionEntity missionEntity = base.Targets[0];
		this.m_escortEntity = new ObjectiveEscort.EscortEntity
		{
			MissionEntity = (MissionNpcSpawn)missionEntity
		};
		MissionNpcFormation formation = this.m_escortEntity.MissionEntity.gameObject.GetComponent<MissionNpcFormation>();
		this.m_escortEntity.Patrol = Assets.Scripts.Engine.Helpers.As<Assets.Scripts.Mission.Logic.Entities.Patrol>(formation.EntityID.Entity);
		MissionNpcSpawn npcSpawn = this.m_escortEntity.MissionEntity.gameObject.GetComponent<MissionNpcSpawn>();
		this.m_escortEntity.IconPosition = npcSpawn.GameEntity;
		// An existing escort component is reused, otherwise one is added, and in both cases it is
		// reinitialised with the current data.
		Assets.Scripts.Mission.Logic.Components.Escort escort = this.m_escortEntity.Patrol.EscortComponent ?? this.m_escortEntity.Patrol.AddEscorteeComponent();
		escort.Init(this.m_escortEntity.MissionEntity.EntityID, this.Data.EscortAreaRadius, this.Data.MaxSurviveDurationSec, this.Data.ResumePatrolDelaySec, this.Data.EnemyCountCap);
	}

	public override void OnDeactivate()
	{
		// Targets are cleared so a later activation starts from the target list it is given at
		// that time.
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(base.Targets);
		base.OnDeactivate();
	}

	public override string ToString()
	{
		return string.Format("{0}", this.Data.EscortAreaRadius);
	}

	private void UpdateTargetPositions()
	{
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(base.TargetPositions);
		// Target positions are published only when the objective has a map icon, and then only the
		// escortee's current position.
		if (base.ObjectiveData.MapIcon != EMapIconType.Invalid_EMapIconType)
		{
			Vector3 position = this.m_escortEntity.IconPosition.Position;
			base.TargetPositions.Add(position);
		}
	}

	public override StringMapper GetStringMapper()
	{
		StringMapper stringMapper = base.GetStringMapper();
		int time = this.GetTime();
		// A time of zero or less is shown as an empty string in both "timer" and "Seconds".
		string text = (time > 0) ? time.ToString(CultureInfo.InvariantCulture) : string.Empty;
		stringMapper.Add("timer", text);
		stringMapper.Add("progress", this.EscortProgress);
		stringMapper.Add("progress_traveled", this.m_traveledLength);
		stringMapper.Add("path_length", this.m_pathLength);
		stringMapper.Add("Seconds", text);
		stringMapper.Add("Current", this.EscortProgress);
		return stringMapper;
	}

	/// <summary>
	/// Returns 0 with no escortee, with fewer than two waypoints, or while the route is being
	/// reloaded. Otherwise it caches both lengths for the string mapper and divides them, for
	/// example 45 travelled of 50 gives 0.9.
	/// </summary>
	private float GetEscortProgress()
	{
		float result;
		if (this.m_escortEntity == null)
		{
			result = 0f;
		}
		else
		{
			Assets.Scripts.Mission.Logic.Components.Patrol patrolComponent = this.m_escortEntity.Patrol.PatrolComponent;
			if (patrolComponent.WaypointCount <= 1)
			{
				result = 0f;
			}
			else
			{
				if (patrolComponent.IsTriggerReloadRoute)
				{
					result = 0f;
				}
				else
				{
					this.m_pathLength = patrolComponent.ComputePathLength();
					this.m_traveledLength = patrolComponent.ComputeTraveledLength();
					result = this.m_traveledLength / this.m_pathLength;
				}
			}
		}
		return result;
	}

	private const float EscortProgressFullfilledThreshold = 0.99f;

	private ObjectiveEscort.EscortEntity m_escortEntity;
	private float m_escortProgress;
	private float m_pathLength;
	private float m_traveledLength;
	private bool m_escorteeThreatened;
	private ObjectiveEscort.EFailReason m_failReason;

	/// <summary>
	/// Groups the references resolved in OnActivate so each frame can reach the patrol and icon
	/// source without searching again.
	/// </summary>
	private class EscortEntity
	{

		public MissionNpcSpawn MissionEntity { get; set; }

		public Assets.Scripts.Mission.Logic.Entities.Patrol Patrol { get; set; }

		public IPositionProvider IconPosition { get; set; }
	}

	private enum EFailReason
	{

		Unknown,

		TargetDead
	}
}
