/*
 * Objective that asks for an interaction character to be handled while the player's alert level
 * stays below a configured maximum. Activation writes the flee flag, the flee position and a
 * numeric notoriety cap into the character's stats. Each active frame derives the result from
 * scratch: fulfilled by default, failed once the alerted character has reached within one unit of
 * its flee target, and undefined while the player's notoriety is at or above the maximum before
 * the character is triggered. The code here sets Result every frame and never calls Complete.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using AcierProtocol;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.Mission.Mission.Interfaces;

public class ObjectiveDeliverNotoriety : ObjectiveTarget<ObjectiveDeliverNotorietyData>
{
	private const float FleeTragetCloseDist = 1.0f;
	/// <summary>
	/// Squared so it can be compared with Vector3.SqrMagnitude without taking a square root.
	/// </summary>
	private const float FleeTragetCloseDistSqr = FleeTragetCloseDist * FleeTragetCloseDist;

	private EAlertLevel m_currentNotoriety = EAlertLevel.Anonymous;

	private const EStateType c_Alerted = EStateType.CharacterInteractionMain_MissionAlerted;

	private ObjectiveDeliverNotoriety()
	{
	}

	private EAlertLevel CurrentNotoriety
	{
		get { return m_currentNotoriety; }
		// Any change rebuilds the description, so the notoriety shown follows the player.
		set
		{
			if (m_currentNotoriety == value) { return; }
			m_currentNotoriety = value;
			UpdateDescription();
		}
	}

	private InteractionCharacter InteractionCharacter
	{
		// Reads the first relevant entity as an InteractionCharacter each time the property is
		// used.
		get { return RelevantEntities[0].GetEntity<InteractionCharacter>(); }
	}

	public MissionTarget FleeTarget { get; set; }

	protected override bool InitialVisualSummaryState { get { return false; } }
	protected override Mission.EObjectiveResult InitialResult { get { return Mission.EObjectiveResult.Undefined; } }
	protected override Mission.EProgressState InitialVisualTrackerState { get { return Mission.EProgressState.NotStarted; } }

	public override void OnPostRead(MissionBaseData _nodeData)
	{
		base.OnPostRead(_nodeData);

		// Only an ID other than -2 is looked up; a found object that is not a MissionTarget leaves
		// FleeTarget null.
		if (Data.FleeTargetID != -2L)
		{
			FleeTarget = GetMissionObject(Data.FleeTargetID) as MissionTarget;
		}
	}

	public override void OnActivate()
	{
		base.OnActivate();
		// Reset through the field, so no description update happens here.
		m_currentNotoriety = EAlertLevel.Anonymous;
		InteractionCharacter interactionCharacter = RelevantEntities[0].GetEntity<InteractionCharacter>();

		// Fleeing is enabled only when a flee target exists and the data asks for it.
		interactionCharacter.InteractionCharacterStats.Set_bool(EStatType.MissionCharacter_FleeOnTransgression, FleeTarget != null && Data.FleeOnTransgression);

		if (FleeTarget != null)
		{
			interactionCharacter.InteractionCharacterStats.Set_Vector3(EStatType.MissionCharacter_FleePosition, FleeTarget.transform.position);
		}
		float maxNotoriety = 0.0f;
		// Example: Alerted gives a cap of 0.5, Exposed gives 0.99, and any other level gives 0.
		switch (Data.MaxNotoriety)
		{
			case EAlertLevel.Alerted:
				maxNotoriety = 0.5f;
				break;

			case EAlertLevel.Exposed:
				maxNotoriety = 0.99f;
				break;
		}
		interactionCharacter.InteractionCharacterStats.Set_float(EStatType.MissionCharacter_MaxNotoriety, maxNotoriety);
	}

	public override void FrameUpdateImpl()
	{
		if (!IsActive)
		{
			return;
		}
		Mission.EObjectiveResult result = Mission.EObjectiveResult.Fulfilled;
		Mission.EProgressState visualProgress = Mission.EProgressState.Fulfilled;

		bool showVisualSummary = true;

		// Falls back to Anonymous when UiMain is not running.
		CurrentNotoriety = SolraDor.Utils.Singleton<UiMain>.Instance.IsRunning ? SolraDor.Utils.Singleton<UiMain>.Instance.LogicInterface.PlayerAlertLevel : EAlertLevel.Anonymous;

		InteractionCharacterMain interactionCharacterMainStateMachine = InteractionCharacter.InteractionCharacterStateMachines.InteractionCharacterMain;
		// Once the character has been triggered, the default fulfilled state stands.
		if (!InteractionCharacter.EntityStats.Get_bool(EStatType.Interaction_Triggered))
		{
			if (interactionCharacterMainStateMachine.CurrentStateType == EStateType.CharacterInteractionMain_MissionAlerted)
			{
				if (Data.FleeOnTransgression && FleeTarget != null)
				{
					// Fails only when the alerted character is within 1 unit of the flee target;
					// an alerted character still on its way leaves the result fulfilled.
					if (Vector3.SqrMagnitude(FleeTarget.transform.position - InteractionCharacter.Position) < FleeTragetCloseDistSqr)
					{
						result = Mission.EObjectiveResult.Failed;
						visualProgress = Mission.EProgressState.Failed;
						showVisualSummary = false;
					}
				}
			}
			else if (CurrentNotoriety >= Data.MaxNotoriety)
			{
				// Levels are compared by enum order; e.g. with a maximum of Alerted and the player
				// Alerted, an untriggered character that is not alerted gives Undefined, and if
				// the level drops, the next frame returns to Fulfilled.
				result = Mission.EObjectiveResult.Undefined;
				visualProgress = Mission.EProgressState.NotStarted;
				showVisualSummary = false;
			}
		}
		VisualTrackerState = visualProgress;
		VisualSummaryState = showVisualSummary;
		Result = result;
	}

	public override StringMapper GetStringMapper()
	{
		// With no relevant entities, the current level shows as Anonymous; both texts come from
		// the alert-level table indexed by the enum value.
		EAlertLevel notoriety = RelevantEntities.Count > 0 ? CurrentNotoriety : EAlertLevel.Anonymous;
		string txtMaximum = LocalizationManager.Instance.Get(SolraDor.Utils.Singleton<UIDataMapper>.Instance.AlertLevelDescriptions[(int)Data.MaxNotoriety].DescriptionId);
		string txtCurrent = LocalizationManager.Instance.Get(SolraDor.Utils.Singleton<UIDataMapper>.Instance.AlertLevelDescriptions[(int)notoriety].DescriptionId);

		StringMapper stringMapper = base.GetStringMapper();
		// Each text is added under two keys, so descriptions may use either name.
		stringMapper.Add("notoriety_current", txtCurrent);
		stringMapper.Add("notoriety_maximum", txtMaximum);
		stringMapper.Add("Current", txtCurrent);
		stringMapper.Add("Threshold", txtMaximum);
		return stringMapper;
	}

	protected override bool IsEntityToBeRegistered(GameEntity _entity, IMissionEntity _missionEntity)
	{
		// Only interaction characters are registered.
		return _entity is InteractionCharacter;
	}

	public override string ToString()
	{
		string logString = base.ToString() + "\n";
		string strThreshold = Data.FleeOnTransgression ? "Flee" : "Reject";
		logString += string.Format("{0} if notoriety at least {1}", strThreshold, Data.MaxNotoriety);

		if (Data.FleeOnTransgression)
		{
			logString += string.Format("\nFlee to: {0}", FleeTarget);
		}
		return logString;
	}
}
