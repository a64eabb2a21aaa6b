/*
 * Fulfils the objective when the player is more than Data.Distance away from an escape point. When
 * HideOutside is set, the player must also be hiding once outside. OnActivate fixes the escape
 * point: it uses the position of the most recently released target, or the player's position at
 * activation when there are no targets. It then creates a perimeter area there and registers the
 * point as the only target position. Each frame, FrameUpdateImpl compares squared distances,
 * toggling the result between Undefined inside and Fulfilled outside. OnDeactivate undoes the area
 * and the hiding-spot counter that OnActivate set up.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.UI.Localization;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Network.Missions.Mission.Data;

public class ObjectiveEscape : ObjectiveTarget<ObjectiveEscapeData>, IMonitoredHidingBehaviour
{

	private ObjectiveEscape()
	{
	}

	public override void FrameUpdateImpl()
	{
		GameObject player = LogicMain.Player;
		if (player != null)
		{
			// Squared distances avoid a square root each frame. With Distance 10, m_sqrRange is
			// 100, and a player 12 m away gives 144, which counts as outside.
			this.CurSqrDistance = (player.transform.position - this.m_escapeFromPosition).sqrMagnitude;
			this.m_isInside = (this.CurSqrDistance <= this.m_sqrRange);
			if (this.m_isInside)
			{
				base.VisualTrackerState = Mission.EProgressState.InProgress;
				base.VisualSummaryState = false;
				this.Result = Mission.EObjectiveResult.Undefined;
			}
			else
			{
				// When the player is outside with HideOutside set but not hiding, nothing is
				// changed, so the previous state and result remain.
				if (!(this.Data.HideOutside && !Assets.Scripts.Mission.Logic.PlayerHelper.IsHiding))
				{
					base.VisualTrackerState = Mission.EProgressState.InProgress;
					base.VisualSummaryState = true;
					this.Result = Mission.EObjectiveResult.Fulfilled;
				}
			}
		}
	}

	/// <summary>
	/// Only an in-progress tracker is promoted to Fulfilled, so another state set earlier is left
	/// untouched when completing.
	/// </summary>
	protected override void Complete()
	{
		if (base.VisualTrackerState == Mission.EProgressState.InProgress)
		{
			base.VisualTrackerState = Mission.EProgressState.Fulfilled;
		}
		base.Complete();
	}

	/// <summary>
	/// Fallback order: no targets, then the latest released unit's last known position, then its
	/// live entity position, then m_fallbackPosition.
	/// </summary>
	private void ComputeEscapeFromPosition()
	{
		if (base.Targets.Count <= 0)
		{
			this.m_escapeFromPosition = this.m_fallbackPosition;
		}
		else
		{
			IMissionEntity lastReleasedUnit = this.GetLastReleasedUnit();
			if (lastReleasedUnit.LastKnownPosition.HasValue)
			{
				this.m_escapeFromPosition = lastReleasedUnit.LastKnownPosition.Value;
			}
			else
			{
				EntityId entityID = lastReleasedUnit.EntityID;
				if (entityID.IsValid)
				{
					this.m_escapeFromPosition = Assets.Scripts.Engine.Helpers.As<GameEntity>(entityID.Entity).Position;
				}
				else
				{
					this.m_escapeFromPosition = this.m_fallbackPosition;
				}
			}
		}
	}

	private float CurSqrDistance
	{
		get
		{
			return this.m_curSqrDistance;
		}
		set
		{
			// 1E-45f is below every nonzero float difference, so only an exactly equal value skips
			// the description refresh.
			if (!(Math.Abs(this.m_curSqrDistance - value) < 1E-45f))
			{
				this.m_curSqrDistance = value;
				this.UpdateDescription();
			}
		}
	}

	/// <summary>
	/// Keeps the candidate with the highest ReleaseTime. Because of &gt;=, a tie goes to the later
	/// target in the list, and a candidate whose ReleaseTime is below 0 is never chosen.
	/// </summary>
	private IMissionEntity GetLastReleasedUnit()
	{
		IMissionEntity lastReleased = null;
		double latestReleaseTime = 0.0;
		foreach (IMissionEntity targetEntity in base.Targets)
		{
			IMissionEntity candidate = Assets.Scripts.Engine.Helpers.As<IMissionEntity>(targetEntity);
			if (candidate != null)
			{
				if (candidate.ReleaseTime >= latestReleaseTime)
				{
					latestReleaseTime = candidate.ReleaseTime;
					lastReleased = candidate;
				}
			}
		}
		return lastReleased;
	}

	public override void OnDeactivate()
	{
		if (this.Data.HideOutside)
		{
			// Pairs with the increment in OnActivate. Both use the same HideOutside check, which
			// keeps the manager's count balanced.
			Singleton<MissionManager>.Instance.ObjectivesRelyingOnHidingSpotsCount--;
		}
		this.RemoveArea();
		base.OnDeactivate();
	}

	private void RemoveArea()
	{
		Singleton<MissionManager>.Instance.AreaManager.DestroyPerimeter(this.m_escapeArea);
		this.m_escapeArea = null;
	}

	public override void OnActivate()
	{
		base.OnActivate();
		// The fallback must be captured before ComputeEscapeFromPosition, which reads it when
		// there are no targets. The perimeter is created after the escape point is known.
		this.m_sqrRange = this.Data.Distance * this.Data.Distance;
		this.m_curSqrDistance = 0f;
		this.m_fallbackPosition = default(Vector3);
		this.m_isInside = false;
		if (base.Targets.Count == 0)
		{
			this.m_fallbackPosition = LogicMain.Player.transform.position;
		}
		if (this.Data.HideOutside)
		{
			Singleton<MissionManager>.Instance.ObjectivesRelyingOnHidingSpotsCount++;
		}
		this.ComputeEscapeFromPosition();
		this.m_escapeArea = Singleton<MissionManager>.Instance.AreaManager.CreatePerimeter(base.gameObject.transform, this.m_escapeFromPosition, this.Data.Distance, this.Data.ActivateAtId, this.Data.RemoveAtId);
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(base.TargetPositions);
		base.TargetPositions.Add(this.m_escapeFromPosition);
	}

	public override StringMapper GetStringMapper()
	{
		StringMapper stringMapper = base.GetStringMapper();
		// The reported distance is the square root of the cached squared value. With Distance 20
		// and the player 5 m away, remaining_distance is 15, clamped at 0 once the player is
		// beyond the range.
		float distance = Mathf.Sqrt(this.CurSqrDistance);
		stringMapper.Add("current_distance", distance);
		stringMapper.Add("target_distance", this.Data.Distance);
		stringMapper.Add("remaining_distance", Mathf.Max(0f, this.Data.Distance - distance));
		stringMapper.Add("Current", distance);
		stringMapper.Add("Threshold", this.Data.Distance);
		return stringMapper;
	}

	public override string ToString()
	{
		return string.Format("Escape: {0}m", this.Data.Distance);
	}

	/// <summary>
	/// The answer ignores the limit type and depends only on whether the player was inside the
	/// range on the last update.
	/// </summary>
	public bool MonitorsLimitType(ELimitType _limitType)
	{
		return this.m_isInside;
	}

	/// <summary>
	/// Always returns false after sending a text annotation, which matches PreventFailingOnIncrease
	/// returning true.
	/// </summary>
	public bool WillFailOnIncrease(int _increase)
	{
		LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, 7765, ETextAnnotationMode.MessageOpen, -1, null, false);
		return false;
	}

	public bool PreventFailingOnIncrease
	{
		get
		{
			return true;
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

	protected override Mission.EProgressState InitialVisualTrackerState
	{
		get
		{
			return Mission.EProgressState.InProgress;
		}
	}

	private float m_curSqrDistance;

	private Vector3 m_escapeFromPosition;

	private bool m_isInside;

	private float m_sqrRange;

	private Vector3 m_fallbackPosition;

	private MissionArea m_escapeArea;
}
