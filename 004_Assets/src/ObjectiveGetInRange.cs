/*
 * Generic range objective: subclasses supply a TargetPosition and a TargetRange, and this base
 * decides the result from a distance. The distance is measured from the player to the point when
 * there are no targets. Otherwise it is the smallest distance from any valid target entity to the
 * point. The result is re-evaluated only when the distance moves by at least 0.5 from the last
 * evaluated value. Entering range fulfils the objective, or fails it when Data.Inverse is set.
 * With ResetIfInvalidated, the objective does not complete and reverts to its initial state once
 * out of range again.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.UI.Localization;
using UnityEngine;
using Assets.Scripts.Network.Missions.Mission.Data;

public abstract class ObjectiveGetInRange<TData> : ObjectiveTarget<TData> where TData : ObjectiveGetInRangeData, new()
{

	protected abstract Vector3 TargetPosition { get; }

	protected abstract float TargetRange { get; }

	protected override Mission.EProgressState InitialVisualTrackerState
	{
		get
		{
			return Mission.EProgressState.InRange;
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

	public override void FrameUpdateImpl()
	{
		this.UpdateTargetPositions();
		float distance;
		if (this.TryComputeMinimalDistance(out distance))
		{
			// With a range of 5 and a last evaluated distance of 6.0, a new distance of 5.7 is
			// ignored (difference 0.3). A distance of 5.4 is evaluated, and it is still out of
			// range.
			if (!(Math.Abs(distance - this.m_curDistance) < ObjectiveGetInRange<TData>.c_descriptionUpdateDelta))
			{
				this.m_curDistance = distance;
				this.UpdateDescription();
				bool inRange = this.m_curDistance <= this.TargetRange;
				bool inverse = this.Data.Inverse;
				if (!inverse && inRange)
				{
					base.VisualTrackerState = Mission.EProgressState.Fulfilled;
					base.VisualSummaryState = true;
					this.Result = Mission.EObjectiveResult.Fulfilled;
					if (!this.Data.ResetIfInvalidated)
					{
						base.Complete();
					}
				}
				else if (inverse && inRange)
				{
					base.VisualTrackerState = Mission.EProgressState.Failed;
					base.VisualSummaryState = false;
					this.Result = Mission.EObjectiveResult.Failed;
					if (!this.Data.ResetIfInvalidated)
					{
						base.Complete();
					}
				}
				else
				{
					// Without ResetIfInvalidated an out-of-range reading changes nothing, which
					// keeps whatever state was set earlier.
					if (this.Data.ResetIfInvalidated)
					{
						base.VisualTrackerState = this.InitialVisualTrackerState;
						base.VisualSummaryState = this.InitialVisualSummaryState;
						this.Result = this.InitialResult;
					}
				}
			}
		}
	}

	public override StringMapper GetStringMapper()
	{
		StringMapper stringMapper = base.GetStringMapper();
		stringMapper.Add("current_distance", this.m_curDistance);
		stringMapper.Add("target_distance", this.TargetRange);
		// Unlike the escape objective, remaining is how far is still to go inward: current minus
		// range, clamped at 0.
		stringMapper.Add("remaining_distance", Math.Max(0f, this.m_curDistance - this.TargetRange));
		stringMapper.Add("Current", this.m_curDistance);
		stringMapper.Add("Threshold", this.TargetRange);
		return stringMapper;
	}

	private bool TryComputeMinimalDistance(out float _distance)
	{
		bool result;
		if (LogicMain.Player == null)
		{
			_distance = 0f;
			result = false;
		}
		else
		{
			if (base.Targets == null || base.Targets.Count == 0)
			{
				_distance = (LogicMain.Player.transform.position - this.TargetPosition).magnitude;
			}
			else
			{
				// If no target has a valid entity, the distance stays at float.MaxValue, which
				// counts as out of range while still returning true.
				_distance = float.MaxValue;
				for (int i = 0; i < base.Targets.Count; i++)
				{
					if (base.Targets[i] != null)
					{
						GameEntity gameEntity = base.Targets[i].GameEntity;
						if (!(gameEntity == null || !gameEntity.IsValid))
						{
							float distance = (gameEntity.Position - this.TargetPosition).magnitude;
							_distance = Math.Min(distance, _distance);
						}
					}
				}
			}
			result = true;
		}
		return result;
	}

	private void UpdateTargetPositions()
	{
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(base.TargetPositions);
		if (base.ObjectiveData.MapIcon != EMapIconType.Invalid_EMapIconType)
		{
			base.TargetPositions.Add(this.TargetPosition);
		}
	}

	public override string ToString()
	{
		return "Range: " + this.TargetRange;
	}

	/// <summary>
	/// Starting at -0.5 makes any first non-negative distance differ by at least 0.5, so the first
	/// measured frame is always evaluated.
	/// </summary>
	private float m_curDistance = -ObjectiveGetInRange<TData>.c_descriptionUpdateDelta;

	private const float c_descriptionUpdateDelta = 0.5f;
}
