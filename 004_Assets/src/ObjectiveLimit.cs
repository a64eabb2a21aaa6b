/*
 * Fails, or with InvertedResult completes, a mission objective once a run counter picked by
 * LimitType crosses Limit. The counters come from LogicMain.MissionResult: movement, hiding,
 * combat, notoriety, kills, skills and hotspot uses, plus a health percentage. OnActivate stores
 * the counter's current reading as a baseline, so only events after activation count toward the
 * limit. Each frame, FrameUpdateImpl copies the counts into Value and DisplayValue and then
 * evaluates the limit. Hiding objectives raise a shared MissionManager counter on activation and
 * lower it on deactivation, and other code can query MonitorsLimitType and WillFailOnIncrease to
 * anticipate a failure.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Definitions;
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using SolraDor;
using SolraDor.Messenger;

public class ObjectiveLimit : ObjectiveBase<ObjectiveLimitData>, IObjectiveValue, IMonitoredHidingBehaviour
{
	/// <summary>
	/// An exact type match counts; a Hiding objective also claims every type accepted by
	/// IsHidingLimitType, so it reports true for HotspotBench but false for HotspotChests.
	/// </summary>
	public bool MonitorsLimitType(AcierProtocol.ELimitType _limitType)
	{
		return _limitType == Data.LimitType
			// Hiding Special Case : Monitors all Hiding Types
			|| (Data.LimitType == AcierProtocol.ELimitType.Hiding && IsHidingLimitType(_limitType));
	}

	#region Public fields

	public event ValueChangedDelegate ValueChanged;

	#endregion

	#region Properties

	/// <summary>
	/// Both setters refresh the description and raise ValueChanged only when the number changes.
	/// </summary>
	public int DisplayValue
	{
		get
		{
			return m_displayValue;
		}
		protected set
		{
			if (m_displayValue == value)
			{
				return;
			}

			m_displayValue = value;
			UpdateDescription();
			OnValueChanged();
		}
	}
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
			UpdateDescription();
			OnValueChanged();
		}
	}
	/// <summary>
	/// Normally the objective starts as Complete and flips to Fail when the limit trips; with
	/// InvertedResult it starts as None and flips to Complete.
	/// </summary>
	protected override Mission.EObjectiveResult InitialResult
	{
		get
		{
			return Data.InvertedResult ? Mission.EObjectiveResult.None : Mission.EObjectiveResult.Complete;
		}
	}

	protected override bool InitialVisualSummaryState
	{
		get
		{
			return !Data.InvertedResult;
		}
	}

	protected override void ShowFailMessage()
	{
		base.ShowFailMessage();

		// Both notoriety types share one annotation; limit types not listed get the default
		// annotation.
		switch (Data.LimitType)
		{
		case AcierProtocol.ELimitType.Combat:
			LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.TextAnnotation, 7736, Assets.Scripts.Mission.UI.InfoEvent.ETextAnnotationMode.MessageOpen, -1);
			break;
		case AcierProtocol.ELimitType.NotorietyExposed:
		case AcierProtocol.ELimitType.NotorietyAlterted:
			LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.TextAnnotation, 7737, Assets.Scripts.Mission.UI.InfoEvent.ETextAnnotationMode.MessageOpen, -1);
			break;
		case AcierProtocol.ELimitType.LowestBaseHealthPercent:
			LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.TextAnnotation, 7748, Assets.Scripts.Mission.UI.InfoEvent.ETextAnnotationMode.MessageOpen, -1);
			break;
		default:
			LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.TextAnnotation, 7744, Assets.Scripts.Mission.UI.InfoEvent.ETextAnnotationMode.MessageOpen, -1);
			break;
		}
	}

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get
        {
            return Data.InvertedResult 
				? Mission.EProgressState.InProgress
                : Mission.EProgressState.Fulfilled;
        }
    }
	#endregion

	/// <summary>
	/// Counter baseline captured in OnActivate and subtracted in CurrentCount.
	/// </summary>
	private int m_initialCount;

	private int m_value;
	private int m_displayValue;

	private ObjectiveLimit()
	{
	}

	private int CurrentCount
	{
		get
		{
			// Starting from the negated baseline yields the events since activation; a CombatCount
			// of 4 at activation and 7 now gives 3.
			var count = -m_initialCount;
			switch (Data.LimitType)
			{
			case AcierProtocol.ELimitType.Roof:
				count += LogicMain.MissionResult.EnterRoofCount;
				break;

			case AcierProtocol.ELimitType.Ground:
				count += LogicMain.MissionResult.EnterGroundCount;
				break;

			case AcierProtocol.ELimitType.Hiding:
				count += LogicMain.MissionResult.UsedHidingSpotCount;
				break;

			case AcierProtocol.ELimitType.Combat:
				count += LogicMain.MissionResult.CombatCount;
				break;

			case AcierProtocol.ELimitType.NotorietyExposed:
				count += LogicMain.MissionResult.GetNotoriety(AcierProtocol.EAlertLevel.Exposed);
				break;

			case AcierProtocol.ELimitType.LostCaptives:
				count += LogicMain.MissionResult.LostCaptivesCount;
				break;

			case AcierProtocol.ELimitType.NotorietyAlterted:
				count += LogicMain.MissionResult.GetNotoriety(AcierProtocol.EAlertLevel.Alerted);
				break;

			case AcierProtocol.ELimitType.NotorietyAnonymous:
				count += LogicMain.MissionResult.GetNotoriety(AcierProtocol.EAlertLevel.Anonymous);
				break;

			case AcierProtocol.ELimitType.KilledUnitsInCombat:
				count += LogicMain.MissionResult.EnemiesKilledInCombatCount;
				break;

			case AcierProtocol.ELimitType.KilledUnitsTotal:
				count += LogicMain.MissionResult.EnemiesKilledCount;
				break;

			case AcierProtocol.ELimitType.KilledUnitsByAssassination:
				count += LogicMain.MissionResult.AssassinationCount;
				break;

			case AcierProtocol.ELimitType.Fleeing:
				count += LogicMain.MissionResult.FledCount;
				break;

			case AcierProtocol.ELimitType.Skills:
				count += LogicMain.MissionResult.UsedSkillsCount;
				break;

			case AcierProtocol.ELimitType.SuccessfullyParried:
				count += LogicMain.MissionResult.SuccessfullyParried;
				break;

			case AcierProtocol.ELimitType.SwitchedTarget:
				count += LogicMain.MissionResult.SwitchedTarget;
				break;

			case AcierProtocol.ELimitType.ExecutedKillMoves:
				count += LogicMain.MissionResult.EnemiesKilledWithCombo;
				break;

			case AcierProtocol.ELimitType.SuccessfullHirelingAttacks:
				count += LogicMain.MissionResult.SuccessfullHirelingAttacks;
				break;

			case AcierProtocol.ELimitType.HotspotCourtesans:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_Courtesans);
				break;

			case AcierProtocol.ELimitType.HotspotCivilianCover:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_CivilianCover);
				break;

			case AcierProtocol.ELimitType.HotspotRooftopGarden:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_RooftopGarden);
				break;

			case AcierProtocol.ELimitType.HotspotBench:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_Bench);
				break;

			case AcierProtocol.ELimitType.HotspotChests:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_Chests);
				break;

			case AcierProtocol.ELimitType.HotspotCaptives:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_Captives);
				break;

			case AcierProtocol.ELimitType.HotspotPigeonCoup:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_PigeonCoup);
				break;

			case AcierProtocol.ELimitType.HotspotThieves:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_Thieves);
				break;

			case AcierProtocol.ELimitType.HotspotDoctor:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_Doctor);
				break;

			case AcierProtocol.ELimitType.HotspotHaystack:
				count += LogicMain.MissionResult.GetUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_Haystack);
				break;
            
			// This case overwrites count rather than adding to it, so the baseline is ignored: it
			// yields the lowest health as a percentage of its maximum, or 100 when the maximum is
			// not positive.
			case AcierProtocol.ELimitType.LowestBaseHealthPercent:
				count = (int)((LogicMain.MissionResult.LowestBaseHealthMax > 0)
					? ((LogicMain.MissionResult.LowestBaseHealth / LogicMain.MissionResult.LowestBaseHealthMax) * 100f)
					: 100);
				break;
			}

			return count;
		}
	}


	/// <summary>
	/// For the health-percent type, this shows the player's current health against the recorded
	/// maximum, and reads 100 until turn 2 or when the maximum is not positive; every other type
	/// shows CurrentCount.
	/// </summary>
	public int CurrentDisplayedCount
	{
		get
		{
			switch (Data.LimitType)
			{
			case AcierProtocol.ELimitType.LowestBaseHealthPercent:
				return ((LogicMain.CurrentTurn <= 1)
					? 100
					: (int)((LogicMain.MissionResult.LowestBaseHealthMax > 0)
					? ((LogicMain.PlayerEntity.EntityStats.Get_float(EStatType.Character_Conflict_Health) / LogicMain.MissionResult.LowestBaseHealthMax) * 100f)
					: 100));
			default:
				return CurrentCount;
			}
		}
	}
	public override void FrameUpdateImpl()
	{
		// Nothing is evaluated while the objective is inactive or before the player entity exists.
		if (!IsActive)
		{
			return;
		}

		if (LogicMain.PlayerEntity == null)
		{
			return;
		}

		// Do the test
		Value = CurrentCount;
		DisplayValue = CurrentDisplayedCount;

		if (EvaluateResult())
		{
			Complete();
		}
	}

	private bool EvaluateResult()
	{
		// By default the limit trips once the count reaches Limit, so with Limit 2 a count of 2
		// trips it; with FlipComparer it trips while the count is below Limit, so a count of 1
		// trips it.
		var result = Data.FlipComparer ? (CurrentCount < Data.Limit) : (CurrentCount >= Data.Limit);

		if (!result)
		{
			return false;
		}

		// A tripped limit means Fail, unless InvertedResult turns it into a success.
		VisualTrackerState = Data.InvertedResult ? Mission.EProgressState.Fulfilled : Mission.EProgressState.Failed;
		VisualSummaryState = Data.InvertedResult;
		Result = Data.InvertedResult ? Mission.EObjectiveResult.Complete : Mission.EObjectiveResult.Fail;

		return true;
	}

	public override void OnActivate()
	{
		// Reads CurrentCount while m_initialCount still holds its previous value, which is zero on
		// the first activation, so the baseline is the raw counter.
		m_initialCount = CurrentCount;
		m_value = 0;
		switch (Data.LimitType)
		{
			case AcierProtocol.ELimitType.LowestBaseHealthPercent:
				// The health statistics are reset so the lowest health is measured from activation
				// onward.
				LogicMain.MissionResult.ResetHealthStats();
				break;
			case AcierProtocol.ELimitType.Hiding:
				// OnDeactivate decrements this shared counter, so each activation must be paired
				// with a deactivation.
				MissionManager.Instance.ObjectivesRelyingOnHidingSpotsCount += 1;
				break;

		}
		base.OnActivate();
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();
		switch (Data.LimitType)
		{
			case AcierProtocol.ELimitType.Hiding:
				MissionManager.Instance.ObjectivesRelyingOnHidingSpotsCount -= 1;
				break;

		}
	}	

	public override string ToString()
	{
		// For example, FlipComparer with Combat and Limit 3 gives "Not Combat less 3".
		return string.Format("{0}{1} less {2}", Data.FlipComparer ? "Not " : string.Empty, Data.LimitType.ToString(), Data.Limit);
	}
	/// <summary>
	/// Uses the default comparison whatever FlipComparer and InvertedResult say; with a count of 1,
	/// Limit 3 and an increase of 2, it returns true.
	/// </summary>
	public bool WillFailOnIncrease(int _increase)
	{
		return (CurrentCount + _increase) >= Data.Limit;
	}

	public bool PreventFailingOnIncrease
	{
		get
		{
			return Data.PreventFailingOnIncrease;
		}
	}

	public override StringMapper GetStringMapper()
	{
		StringMapper stringMapper = base.GetStringMapper();
		stringMapper.Add("current", CurrentDisplayedCount);
		stringMapper.Add("limit", Data.Limit);
		// These two keys are stored as floats, unlike the integer limit.
		stringMapper.Add("limit+1", Data.Limit + 1f);
		stringMapper.Add("limit-1", Data.Limit - 1f);
		stringMapper.Add("available", Available);
		stringMapper.Add("Count", Data.Limit);

		return stringMapper;
	}

	/// <summary>
	/// Only the captive limit types report the mission's captive count; every other type reports 0.
	/// </summary>
	public int Available
	{
		get
		{
			switch (Data.LimitType)
			{
				case AcierProtocol.ELimitType.HotspotCaptives:
				case AcierProtocol.ELimitType.LostCaptives:
					return LogicMain.MissionInfo.CaptiveCount;

				default:
					return 0;
			}
		}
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

	/// <summary>
	/// Accepts Hiding plus six hotspot types; the chest, captive, thief and doctor hotspots are
	/// excluded.
	/// </summary>
	private static bool IsHidingLimitType(AcierProtocol.ELimitType _limitType)
	{
		return _limitType == AcierProtocol.ELimitType.Hiding
			|| _limitType == AcierProtocol.ELimitType.HotspotCourtesans
			|| _limitType == AcierProtocol.ELimitType.HotspotCivilianCover
			|| _limitType == AcierProtocol.ELimitType.HotspotRooftopGarden
			|| _limitType == AcierProtocol.ELimitType.HotspotBench
			|| _limitType == AcierProtocol.ELimitType.HotspotPigeonCoup
			|| _limitType == AcierProtocol.ELimitType.HotspotHaystack;
	}
}
